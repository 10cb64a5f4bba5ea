/*
 * Shows localized labels for a share prompt when enabled, and on OnTweet builds a message from the
 * text ID last set through TextUpdate. The message goes through Info.main.ReplaceText and is
 * handed to Android's share sheet as an ACTION_SEND intent, after which selection returns to the
 * parent Menu. TextUpdate has to be called before OnTweet, or tweetid stays at its default of 0.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Networking;

public class MenuSNS : MonoBehaviour
{
	public Menu parent;
	public Roll2 main;

	public Text tweetMain;
	public Text tweetButton;

	private int tweetid;

	void Start()
	{

	}

	void OnEnable()
	{
		tweetMain.text = DataBase.dataText[1210].text.GetText();
		tweetButton.text = DataBase.dataText[1211].text.GetText();
		Key2.InitKey();

	}

	//ツイートに使用するテキストのIDを代入
	public void TextUpdate(int id)
	{
		tweetid = id;
	}

	void Update()
	{
		if(Key2.isKeyUpMoment[0]&&GetComponent<Key2>().enabled) {
		}
	}

	public void OnTweet()
	{
		string text = Info.main.ReplaceText(DataBase.dataText[tweetid].text.GetText());
		//ツイートを出します
		ShareForAndroid(text);
		//メニューの選択を解除して、本来の選択状態にしておきます
		parent.ButtonSelect();


	}

	/// <summary>
	/// Wraps the text in a plain-text SEND intent and starts it from Unity's current activity. The
	/// three Java proxies are released with Dispose once startActivity has been called.
	/// </summary>
	public static void ShareForAndroid(string text)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction","android.intent.action.SEND");
		intentObject.Call<AndroidJavaObject>("setType","text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra","android.intent.extra.TEXT",string.Empty+text);

		currentActivity.Call("startActivity",new object[] { intentObject });
		intentObject.Dispose();
		currentActivity.Dispose();
		unityPlayer.Dispose();
	}
}
