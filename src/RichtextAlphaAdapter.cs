/*
 * Lets rich-text colour tags fade with their Text. A <color=#rrggbb> tag draws at full alpha even
 * while the Text's colour fades out, so SetUpdate keeps the text as set, and LateUpdate writes the
 * Text's alpha into each tag whenever that alpha changes: at alpha 0.5, <color=#ffff00> becomes
 * <color=#ffff0080>.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class RichtextAlphaAdapter : MonoBehaviour
{
	private Text text;
	private string source;
	private float alpha;

	public void SetUpdate()
	{
		text = GetComponent<Text>();
		source = text.text;
		Apply();
	}

	void LateUpdate()
	{
		if (text != null && text.color.a != alpha)
		{
			Apply();
		}
	}

	private void Apply()
	{
		alpha = text.color.a;
		string aa = ((int)(Mathf.Clamp(alpha, 0f, 1f) * 255)).ToString("x2");
		text.text = Regex.Replace(source, "<color=#([0-9a-fA-F]{6})[0-9a-fA-F]{0,2}>", m => "<color=#" + m.Groups[1].Value + aa + ">");
	}
}
