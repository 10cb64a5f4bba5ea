/*
 * Sets the Text and Twitter components on the same object from per-language entries that match the
 * device language.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextLocalize : MonoBehaviour
{
	[Serializable]
	public class SettingLanguage
	{
		public SystemLanguage systemLanguage = SystemLanguage.Japanese;

		[Multiline]
		public string text;
	}

	public StringLocalize text;

	private string[] language = new string[]
	{
		"Japanese"
	};

	//写っている文字列
	public TextLocalize.SettingLanguage[] settingLanguage = new TextLocalize.SettingLanguage[1];

	//Awake OK
	private void Awake()
	{
		Text component = base.gameObject.GetComponent<Text>();
		Twitter component2 = base.gameObject.GetComponent<Twitter>();
		// The outer loop runs once for each supported language name; a component is written only
		// when the device language equals that name and an entry is tagged with it, and the last
		// matching entry wins.
		string[] array = this.language;
		for (int i = 0; i < array.Length; i++)
		{
			string b = array[i];
			if (component)
			{
				if (UnityEngine.Application.systemLanguage.ToString() == b)
				{
					foreach (TextLocalize.SettingLanguage sl in this.settingLanguage)
					{
						if (sl.systemLanguage.ToString() == UnityEngine.Application.systemLanguage.ToString())
						{
							component.text = sl.text;
						}
					}
				}
			}
			if (component2)
			{
				if (UnityEngine.Application.systemLanguage.ToString() == b)
				{
					foreach (TextLocalize.SettingLanguage sl in this.settingLanguage)
					{
						if (sl.systemLanguage.ToString() == UnityEngine.Application.systemLanguage.ToString())
						{
							component2.txt = sl.text;
						}
					}
				}
			}
		}
	}

	//OnEnable OK
	private void OnEnable()
	{
		// OnEnable runs after Awake, so the Text value set in Awake is replaced here by the
		// StringLocalize result; only the Twitter txt keeps the Awake value.
		Text component = base.gameObject.GetComponent<Text>();
		if (component) component.text = this.text.GetText();
	}

	//Start OK
	//Text Only
	private void Start()
	{
		Text component = base.gameObject.GetComponent<Text>();
		if (component) component.text = this.text.GetText();
	}
}
