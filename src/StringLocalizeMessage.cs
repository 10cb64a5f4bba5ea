/*
 * Extends a localized text with an importance flag and a time value.
 */
using System;

[Serializable]
public class StringLocalizeMessage : StringLocalize
{
	public bool important = true;

	public int time = 2;
}
