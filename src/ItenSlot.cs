/*
 * An empty component with no behavior.
 */
using UnityEngine;

public class ItenSlot : MonoBehaviour
{
	//OK
	private void Start()
	{
	}

	//OK
	private void Update()
	{
	}
}
