/*
 * Serves only as an inspector holder for a StringLocalize; it runs no code.
 */
using UnityEngine;

public class StringLocalizeText : MonoBehaviour
{
	public StringLocalize text;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
