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

	private void Awake()
	{
		Text textComponent = base.gameObject.GetComponent<Text>();
		Twitter twitter = base.gameObject.GetComponent<Twitter>();
		// The outer loop runs once for each supported language name; a component is written only
		// when the device language equals that name and an entry is tagged with it, and the last
		// matching entry wins.
		for (int i = 0; i < this.language.Length; i++)
		{
			string languageName = this.language[i];
			if (textComponent)
			{
				if (UnityEngine.Application.systemLanguage.ToString() == languageName)
				{
					foreach (TextLocalize.SettingLanguage sl in this.settingLanguage)
					{
						if (sl.systemLanguage.ToString() == UnityEngine.Application.systemLanguage.ToString())
						{
							textComponent.text = sl.text;
						}
					}
				}
			}
			if (twitter)
			{
				if (UnityEngine.Application.systemLanguage.ToString() == languageName)
				{
					foreach (TextLocalize.SettingLanguage sl in this.settingLanguage)
					{
						if (sl.systemLanguage.ToString() == UnityEngine.Application.systemLanguage.ToString())
						{
							twitter.txt = sl.text;
						}
					}
				}
			}
		}
	}

	private void OnEnable()
	{
		// OnEnable runs after Awake, so the Text value set in Awake is replaced here by the
		// StringLocalize result; only the Twitter txt keeps the Awake value.
		Text component = base.gameObject.GetComponent<Text>();
		if (component) component.text = this.text.GetText();
	}

	//Text Only
	private void Start()
	{
		Text component = base.gameObject.GetComponent<Text>();
		if (component) component.text = this.text.GetText();
	}
}
