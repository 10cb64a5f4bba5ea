/*
 * Holds share settings set in the Inspector: game ID, hashtags and message text, read through the
 * getters.
 */
using UnityEngine;

public class Twitter : MonoBehaviour
{
	public string gameId = "YOUR-GAMEID-HERE";
	public string [] hashtag = new string [] { "unityroom", "unity1week" };
	[Multiline]
	public string txt = "ツイートサンプルです。";

	public float point;
	private int num;

	public string GetText()
	{
		return txt;
	}
	public string GetID()
	{
		return gameId;
	}
	public void GetTags(ref string [] tags)
	{
		// Hands back the same array, not a copy.
		tags = hashtag;
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
