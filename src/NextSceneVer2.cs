/*
 * Runs a scene change for the object it sits on. Start turns the nextScene and fadeType enum names
 * into resource paths. Each Update then passes a chain of gates: the splash screen has finished,
 * noReactionTime has passed, an optional CanvasGroup fade-out is done, any pending fade handshake
 * is done, the shared SceneCtrl.dontFrame lock is clear, and nextFlag is set when isNextFlag is
 * on. Once waitingTime of unscaled time has built up, it calls SetScene. SetScene then opens a
 * share post, unloads the scene holding this object, adds a scene, loads a fade scene and waits on
 * the static fadeStatus, or loads the target directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Order 1000 makes this Update run after components with a lower execution order in the same
/// frame.
/// </summary>
[DefaultExecutionOrder(1000)]	//NextSceneの値が変わっているのでこれで変更しようね
public class NextSceneVer2 : MonoBehaviour
{
//----------

	private bool unity1weekTweet;

	public float waitingTime;				//最初のトリガーから次のシーンに居移行するまでの実質的にディレイと化す待ち時間
	public float noReactionTime;             //この時間の間は全く反応しない、この間の処理を認めない

	public bool isNextFlag;				//次のシーンに進むかどうかのフラグが必要か否か

	public enum ChangeMethod
	{
		NextSceneSingleLoadFadeIn,			//戦闘シーンなどで使うフェードインを挟んだシングルシーン移行
		NextSceneAddLoad,                   //ホームシーンで使うシーンを加える遷移
		ThisSceneDelete,					//シーンの削除
		NextSceneSingleLoad,				//マルチフェードなし直接移行
	}
	public bool tweetWindow;
	public ChangeMethod changeMethod;       //シーンの移行方法
	public SceneCtrl.SceneType nextScene;   //次のシーン
	public bool timeScaleDefault;            //移行開始と同時に　タイムスケールが１かどうか
	public CanvasGroup canvasGroup;
	public SceneCtrl.FadeType fadeType;		//フェード時の画像
	public float canvasFadeRateSP = 2.0F;
	private float canvasGroupAlpha   = 1.0F;
	private bool TitleEndFlag;              //タイトル画面でのスタートボタン押し切ったか
	private bool NameEntryEndFlag;          //名前入力の決定ボタン押し切ったか
	private bool PlayEndFlag;               //戦場全滅か　司令官死か　全滅か
	private bool nextFlag = false;           //次のシーンに進むスイッチ
	private int sceneID;                    //遷移した場合にシーンローダーが勝手に持つ引数、全員が同じ物を持つのではなく継承した人に付け加わる
//----------

	private float time = 0.0f;
	private float elapsed = 0.0f;
	private bool canvasFadeOut = false;

	private string nextSceneName;
//----------

	public void SetNextFlag()
	{
		nextFlag = true;
		print("nextFlag=true " + this.name);
	}

	public void SetNextSceneName(string text)
	{
		nextSceneName = text;
	}

	/// <summary>
	/// Without a canvasGroup the flag is set at once. Otherwise Update lowers the group's alpha
	/// from 1 by canvasFadeRateSP per second (2.0 takes 0.5 s) while dontFrame holds other
	/// transitions back, and it sets the flag when alpha reaches 0.
	/// </summary>
	public void SetNextFlagCanvasGroupFadeOut()
	{
		if(canvasGroup == null) SetNextFlag();
		else
		{
			canvasFadeOut = true;
			SceneCtrl.dontFrame = true;
		}

	}

	private float startTime;
	private void Start ()
	{
		startTime = Time.realtimeSinceStartup;
		elapsed = 0.1f;
		SetNextScene();
	}

	string fadeSceneName;

	/// <summary>
	/// Paths use the enum member names, so a member named X gives Scenes/X. A name given to
	/// SetNextSceneName before Start is overwritten here.
	/// </summary>
	public void SetNextScene()
	{
		nextSceneName = "Scenes/" + nextScene;
		fadeSceneName = "Scenes/Fade/" + fadeType;
	}



	private bool fadeing;

	private void Update()
	{
		if (!SplashScreen.isFinished)
		{
			return;
		}

		elapsed = Time.realtimeSinceStartup - startTime;
		if(elapsed <= noReactionTime)
		{
			return;
		}

		if (canvasFadeOut)
		{
			if(canvasGroupAlpha > 0)
			{
				canvasGroupAlpha -= Time.deltaTime   * canvasFadeRateSP;
				if(canvasGroupAlpha < 0)
				{
					canvasGroupAlpha = 0;
				}
				canvasGroup.alpha = canvasGroupAlpha;
			}
			else
			{
				SetNextFlag();
				canvasFadeOut = false;
				SceneCtrl.dontFrame = false;
				canvasGroup.alpha = -1;			//来なくていいイベントを排除
			}
		}

		if (fadeing)
		{
			// While a fade is pending nothing else runs until fadeStatus reaches 1. The target is
			// then loaded as a single scene, and fadeStatus 2 lets later frames fall through.
			if (fadeStatus == 0 || fadeStatus == 1)
			{
				if(fadeStatus == 1)
				{
					print("シーン移行フェードイン完了" + nextSceneName + " " + nextScene + " " + this.name);
					SceneManager.LoadScene("" + nextSceneName, LoadSceneMode.Single);
					SceneCtrl.dontFrame = false;
					fadeStatus = 2;
				}
				return;
			}
		}

		if (SceneCtrl.dontFrame)
		{
			return;
		}

		if (isNextFlag && !nextFlag)
		{
			return;
		}

		time += Time.unscaledDeltaTime;
		if (time >= waitingTime)
		{
			print("シーン移行処理開始");
			SceneCtrl.dontFrame = true;
			SetScene();

			// Clearing nextFlag means an object with isNextFlag set needs another SetNextFlag
			// before it can move on again; an object that stays waits waitingTime once more.
			nextFlag = false;
			time = 0f;
			print("nextFlag=false " + this.name);
		}

	}


	/// <summary>
	/// Compares this object's root with the root objects of every loaded scene and returns the
	/// matching scene's name, or null when none matches.
	/// </summary>
	private string GetSceneContainObject(GameObject i_object)
	{
		GameObject root = i_object.transform.root.gameObject;
		for (int i = 0; i < SceneManager.sceneCount; ++i)
		{
			Scene scene = SceneManager.GetSceneAt(i);
			foreach (var rootGameObject in scene.GetRootGameObjects())
			{
				if (rootGameObject == root)
				{
					return scene.name;
				}
			}
		}
		return null;
	}



	/// <summary>
	/// Shared by all instances: SetScene resets it to 0 when a fade starts, and Update loads the
	/// target only once it reads 1.
	/// </summary>
	public static int fadeStatus = 0;

	public void SetScene()
	{
		if (tweetWindow)
		{
			Twitter twitter = GetComponent<Twitter>();
			if(twitter != null)
			{
				// GetTags may replace this one-slot array; each tag is then appended with a
				// newline after it.
				string[] tags = new string[1];
				twitter.GetTags(ref tags);
				if(unity1weekTweet){
					naichilab.UnityRoomTweet.Tweet(twitter.GetID(), twitter.GetText(), tags);
				}
				else
				{
					string tagText = "";
					foreach (string tag in tags)
					{
						tagText = tagText + tag + "\n";
					}
					Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL("" + twitter.GetText() + "\n" + tagText));
				}
			}

			// The share path releases the lock and returns without changing scenes.
			SceneCtrl.dontFrame = false;
			return;
		}

		//削除であればシーン内にある者を全部消すだけでよくやっぱあやりたくない
		if (changeMethod == ChangeMethod.ThisSceneDelete)
		{
			SceneCtrl.dontFrame = false;
			string sceneName = GetSceneContainObject(gameObject);
			// When no loaded scene holds this object nothing is unloaded, and none of the load
			// branches below match this method.
			if (sceneName != null)
			{
				SceneManager.UnloadSceneAsync("" + sceneName);
				return;
			}

		}


		if (changeMethod == ChangeMethod.NextSceneAddLoad)
		{
			SceneCtrl.dontFrame = false;
			// Scene names have no folder part, so GetSceneByName is given the file name, and an
			// already loaded scene is not added twice.
			string nextSceneFile = Path.GetFileName(nextSceneName);
			if (!SceneManager.GetSceneByName("" + nextSceneFile).IsValid()){
				SceneManager.LoadScene("" + nextSceneName, LoadSceneMode.Additive);
			}
		}
		else if (changeMethod == ChangeMethod.NextSceneSingleLoadFadeIn)
		{
			string fadeSceneFile = Path.GetFileName(fadeSceneName);

			// An already loaded fade scene is reused. dontFrame stays set until Update does the
			// final load.
			if (!SceneManager.GetSceneByName(fadeSceneFile).IsValid())
			{
				SceneCtrl.loadSceneName = fadeSceneFile;
				SceneManager.LoadScene(fadeSceneName, LoadSceneMode.Additive);
			}
			fadeing = true;
			fadeStatus = 0;
		}
		else if (changeMethod == ChangeMethod.NextSceneSingleLoad)
		{
			SceneManager.LoadScene("" + nextSceneName, LoadSceneMode.Single);
			SceneCtrl.dontFrame = false;
		}

		if (timeScaleDefault)
		{
			Debug.LogWarning("Warning これをしようしないように");
			Time.timeScale = 1.0f;			//これ使いたくない。
		}
	}
}
