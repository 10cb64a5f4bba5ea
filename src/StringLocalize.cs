/*
 * Holds one text with per-language variants; GetText returns mainText unless the static `none`
 * switch is set.
 */
using System;
using UnityEngine;

[Serializable]
public class StringLocalize
{
	[Serializable]
	public class SettingLanguage
	{
		public SystemLanguage systemLanguage = SystemLanguage.Japanese;

		[TextArea(3, 10)]
		public string text;
	}

	public static bool none;

	private string[] language = new string[]
	{
		"Japanese"
	};

	[TextArea(3, 10)]
	public string mainText;

	public StringLocalize.SettingLanguage[] settingLanguage = new StringLocalize.SettingLanguage[1];

	public StringLocalize()
	{
		this.settingLanguage = new StringLocalize.SettingLanguage[1];
		this.settingLanguage[0] = new StringLocalize.SettingLanguage();
	}

	public string GetText()
	{
		string result = this.mainText;
		// With `none` set, the last entry tagged Japanese supplies the text; with no such entry,
		// mainText is returned.
		if (!StringLocalize.none)
		{
			return result;
		}
		for (int i = 0; i < this.settingLanguage.Length; i++)
		{
			StringLocalize.SettingLanguage setting = this.settingLanguage[i];
			if (setting.systemLanguage.ToString() == "Japanese")
			{
				result = setting.text;
			}
		}
		return result;
	}
}
