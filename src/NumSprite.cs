/*
 * Shows a number or a short string as a row of sprites, one child SpriteRenderer per character.
 * A character is drawn with the sprite at its index in characters, e.g. '7' with sprites[7];
 * one not in characters stays blank. Setting Value or CharacterString lays the row out at once,
 * so the row stays on screen even if this component is disabled; "" clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class NumSprite : MonoBehaviour
{
	public string characters = "0123456789";
	public Sprite[] sprites;
	public float width = 8;     // distance between two characters
	public float pivot = 0.5f;  // 0 starts the row at this object, 1 ends it here, 0.5 centres it

	private readonly List<SpriteRenderer> renderers = new List<SpriteRenderer>();

	public int Value
	{
		set { CharacterString = value.ToString(); }
	}

	public string CharacterString
	{
		set
		{
			// E.g. "123" with width 8 and pivot 0.5 puts the characters at x -8, 0 and 8.
			float x0 = -width * (value.Length - 1) * pivot;
			for (int i = 0; i < value.Length; i++)
			{
				if (i == renderers.Count)
				{
					GameObject obj = new GameObject("char" + i);
					obj.transform.SetParent(transform, false);
					renderers.Add(obj.AddComponent<SpriteRenderer>());
				}
				int index = characters.IndexOf(value[i]);
				renderers[i].sprite = index >= 0 && index < sprites.Length ? sprites[index] : null;
				renderers[i].transform.localPosition = new Vector3(x0 + width * i, 0, 0);
				renderers[i].enabled = true;
			}
			for (int i = value.Length; i < renderers.Count; i++)
			{
				renderers[i].enabled = false;
			}
		}
	}
}
