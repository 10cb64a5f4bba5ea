/*
 * Logs an error with its GameObject's name on Start; the text field is not read here.
 */
using UnityEngine;

public class StringLocalize2 : MonoBehaviour
{
	public StringLocalize text;

	//廃止

	private void Start()
	{
		Debug.LogError("StringLocalize2は使用禁止　廃止されました " + base.name);
	}

	private void Update()
	{
	}
}
