/*
 * An empty component with no behavior.
 */
using UnityEngine;

public class ItenSlot : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
