/*
 * Runs Google Mobile Ads for the game: one banner, two interstitials and two rewarded videos, kept
 * in static fields so they outlive any single component. Awake builds a request for each instance,
 * registering test devices. Only on the first run in the process does it also start the SDK, wire
 * the ad events and begin loading. A failed load arms a 3-second unscaled countdown that Update
 * turns into a reload, and closed ads reload themselves. DisplayInterstitial and LoadedWaitReward
 * show a waiting window until the chosen ad loads or the timeout flag is set, then show the ad;
 * houshu runs only after a rewarded run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour
{
  public AdPosition adPosition;
  static InterstitialAd interstitial;
  static InterstitialAd interstitial2;
  static BannerView bannerView;
  static RewardBasedVideoAd rewardBasedVideo;
  static RewardBasedVideoAd rewardBasedVideo2;
  /// <summary>
  /// Static guard: SDK start-up, ad creation and event wiring happen only in the first Awake of the
  /// process; later instances only build their own request.
  /// </summary>
  static bool isLoaded;
  /// <summary>
  /// Set by OnAdRewarded and reset by OnAdStarted or by a failed show, so it tells whether the
  /// current rewarded run earned a reward.
  /// </summary>
  static bool isPlayRewardLook;
  /// <summary>
  /// True while a rewarded ad is showing; the WaitWhile from RequestRewardBasedVideo keeps waiting
  /// until a close or load failure clears it.
  /// </summary>
  static bool isPlayReward;
  AdRequest request;

  public GameObject timeoutButton;
  public Text nowloading;
  public Text buttonText;
  /// <summary>
  /// Seconds until a retry load for each ad; zero or below means no retry is pending.
  /// </summary>
  static float failedCntBaner1, failedCntInterstitial1, failedCntInterstitial2, failedCntReward1, failedCntReward2; // リワード失敗

  public delegate void Delegate();
  /// <summary>
  /// Called by LoadedWaitReward after a rewarded run that earned a reward, with no null check, so
  /// it must be assigned beforehand.
  /// </summary>
  public Delegate houshu;

  /// <summary>
  /// Reads android_id from Settings.Secure through JNI and returns its MD5 as 32 uppercase hex
  /// characters, the form TestDevice registers.
  /// </summary>
  public static string GetAndroidAdMobID()
  {
    // 端末のIDを取得する Androidの端末IDは最大で64bit
    AndroidJavaClass uPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = uPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
    AndroidJavaObject secure = new AndroidJavaObject("android.provider.Settings$Secure");
    string deviceId = secure.CallStatic<string>("getString", contentResolver, "android_id");
    print("test6");
    return Md5Sum(deviceId).ToUpper();
  }

  /// <summary>
	/// 文字列をMD5でハッシュ化する
	/// </summary>
	/// <param name="strToEncrypt">文字列</param>
	/// <returns>ハッシュ化された文字列</returns>
	public static string Md5Sum(string strToEncrypt)
  {
    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
    byte[] bytes = encoding.GetBytes(strToEncrypt);
    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
    byte[] hashBytes = md5.ComputeHash(bytes);
    string hashString = "";

    for (int i = 0; i < hashBytes.Length; i++)
    {
      // Each byte becomes two hex digits, so 10 gives "a" padded to "0a", and the 16 MD5 bytes
      // give exactly 32 lowercase characters.
      hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
    }

    print("デバイスID = " + hashString.PadLeft(32, '0'));
    return hashString.PadLeft(32, '0');
  }

  //テストデバイス登録
  static string deviceid;
  /// <summary>
  /// Adds test device IDs to the builder and keeps this device's hashed ID in deviceid for the
  /// debug button in OnGUI.
  /// </summary>
  private void TestDevice(AdRequest.Builder adRequestBuilder)
  {
    string[] testDeviceIds = new string[] {
                "EB32D0062E282793E2E7E03C3EA4DDAF", //グーグルNexus7
				"DFEA32F7D8ABBF1DE30F0BA83B72ABDA", // ファーウェイ
			 	"5FAC672128A230AD7B98184BD788889C", //arrowsID
				"6928279F1146A80483CC2CD6FD468A7A" //LG v30
			};

    deviceid = GetAndroidAdMobID();

    if (DataBase.baseAdsFlag == 1)
    {
      // When baseAdsFlag is 1 the fixed list is replaced, so only the current device is
      // registered.
      testDeviceIds = new string[] { deviceid };//テスト用開発機のIDを入力する
    }

    foreach (string id in testDeviceIds)
    {
      adRequestBuilder.AddTestDevice(id);
    }
    print("デバイス登録完了");
  }

  void Awake()
  {
    print("Admob Awake");
    // 広告のリクエストを作成します。
    AdRequest.Builder builder = new AdRequest.Builder();
    print("デバイス登録");
    TestDevice(builder);
    print("Build()");
    // Built before the isLoaded check, so every instance has a request for its own later loads.
    request = builder.Build();

    //初期化済み
    if (isLoaded)
    {
      return;
    }

    MobileAds.SetiOSAppPauseOnBackground(true);

    string appId = DataBase.baseAppID_and;

    // AdMob広告の初期化(管理IDを介して、プラグインの初期化をする)
    print("MobileAds.Initialize(appId) " + appId);
    MobileAds.Initialize(appId);
    print("MobileAds.Initialize(appId) 完了");

    //公開リワード実装
    rewardBasedVideo = RewardBasedVideoAd.Instance;
    CreateRewardBasedVideo(rewardBasedVideo, 0);

    rewardBasedVideo2 = RewardBasedVideoAd.Instance;
    CreateRewardBasedVideo(rewardBasedVideo2, 1);

    print("リワード広告　Instance作成完了");
    string adUnitId;
    adUnitId = DataBase.baseAdsInterstitial1;
    // インスタンス作成
    interstitial = new InterstitialAd(adUnitId);
    CreateInterstitial(interstitial, 0);
    adUnitId = DataBase.baseAdsInterstitial2;
    // インスタンス作成
    interstitial2 = new InterstitialAd(adUnitId);
    CreateInterstitial(interstitial2, 1);

    isLoaded = true;
  }

  /// <summary>
  /// Wires the rewarded-video events and starts the first load; type 0 uses the first reward unit
  /// ID and failedCntReward1, any other type uses the second ID and failedCntReward2.
  /// </summary>
  private void CreateRewardBasedVideo(RewardBasedVideoAd rewardBasedVideo, int type)
  {
    //成功 リワード再生しながら(フレームレートが0なのでprocessが実行されないからリワードを再生していると判定)
    rewardBasedVideo.OnAdStarted += (sender, args) =>
    {
      isPlayRewardLook = false;
    };

    //おそらく不成功
    rewardBasedVideo.OnAdFailedToLoad += (sender, args) =>
    {
      Debug.Log("err!" + args.Message);
      Debug.Log("3秒後動画広告再読み込み");

      if (type == 0)
      {
        // A retry is armed only when none is pending, so repeated failures during a countdown do
        // not push it back.
        if (failedCntReward1 <= 0f)
        {
          failedCntReward1 = 3f;
        }
      }
      else
      {
        if (failedCntReward2 <= 0f)
        {
          failedCntReward2 = 3f;
        }
      }
      isPlayReward = false;
    };

    //リワードビデオ　ディスプレイを閉じた
    rewardBasedVideo.OnAdClosed += (sender, args) =>
    {
      // Starts loading the next ad as soon as this one closes; clearing isPlayReward then lets
      // LoadedWaitReward move past its wait.
      RequestRewardLoadAd(rewardBasedVideo, type);
      isPlayReward = false;
      Key2.InitKey();
    };

    //リワードビデオを見終わったときのイベント
    rewardBasedVideo.OnAdRewarded += (sender, args) =>
    {
      isPlayRewardLook = true;
    };

    RequestRewardLoadAd(rewardBasedVideo, type);
  }


  private void CreateInterstitial(InterstitialAd interstitial, int type)
  {
    //インタースティシャル後処理

    RequestInterstitial(interstitial);
    // On close the interstitial is destroyed and a new load starts with the same request, ready
    // for a later DisplayInterstitial.
    interstitial.OnAdClosed += (sender, args) =>
        {
          interstitial.Destroy();
          RequestInterstitial(interstitial);
          Key2.InitKey();
        };

    //失敗したとき
    interstitial.OnAdFailedToLoad += (sender, args) =>
       {
         interstitial.Destroy();
         if (type == 0)
         {
           if (failedCntInterstitial1 <= 0f)
           {
             failedCntInterstitial1 = 3f;
           }
         }
         else
         {
           if (failedCntInterstitial2 <= 0f)
           {
             failedCntInterstitial2 = 3f;
           }
         }

       };
  }

  /// <summary>
  /// Picks the rewarded ad by type (0 first, any other value second), shows the waiting window
  /// until it loads or the timeout flag is set, then shows it and waits for it to close before
  /// deciding on the reward.
  /// </summary>
  public IEnumerator LoadedWaitReward(int type)
  {
    RewardBasedVideoAd shownVideo;

    if (type == 0)
    {
      shownVideo = rewardBasedVideo;
    }
    else
    {
      shownVideo = rewardBasedVideo2;
    }

    Info.main.adsWindow.SetActive(true);
    timeoutButton.SetActive(false);
    bool isButtonShown = false;

    isTimeOut = false;
    float timeoutCnt = 0;

    while (true)
    {
      timeoutCnt += Time.unscaledDeltaTime;
      // Once timeoutCnt passes timeout the button is shown once; from then on isTimeOut, set by
      // OnTimeOut, ends the wait.
      if (timeoutCnt > timeout)
      {
        if (!isButtonShown)
        {
          timeoutButton.SetActive(true);
          isButtonShown = true;
        }

        if (isTimeOut)
        {
          break;
        }

      }

      buttonText.text = DataBase.dataText[1401].text.GetText();
      // Text 1400 gets "[timer]" replaced by whole elapsed seconds, so 2.7 seconds shows as 2.
      nowloading.text = DataBase.dataText[1400].text.GetText().Replace("[timer]", "" + (int)timeoutCnt);

      if (shownVideo.IsLoaded()) break;
      yield return null;
    }
    Info.main.adsWindow.SetActive(false);

    // If the ad has still not loaded, RequestRewardBasedVideo clears both flags and the wait ends
    // at once with no reward.
    yield return RequestRewardBasedVideo(shownVideo);
    if (isPlayRewardLook)
    {
      houshu();
    }
  }

  public CustomYieldInstruction RequestRewardBasedVideo(RewardBasedVideoAd rewardBasedVideo)
  {
    isPlayReward = true;
    if (rewardBasedVideo.IsLoaded())
    {
      rewardBasedVideo.Show();
    }
    else
    {
      isPlayReward = false;
      isPlayRewardLook = false;
    }
    return new WaitWhile(() => isPlayReward);
  }


  private void RequestRewardLoadAd(RewardBasedVideoAd rewardBasedVideo, int type)
  {
    string id = DataBase.baseAdsReward1;
    if (type != 0)
    {
      id = DataBase.baseAdsReward2;
    }

    rewardBasedVideo.LoadAd(request, id);
  }

  /// <summary>
  /// Debug-only: draws an 800 by 200 pixel button, centred horizontally on the bottom edge, that
  /// shows the hashed device ID and copies it to the clipboard when pressed.
  /// </summary>
  private void OnGUI()
  {
    if (DataBase.baseDebugOther == 0) return;
    // do something for the test

    if (GUI.Button(new Rect((Screen.width / 2) - 400, (Screen.height) - 200, 800, 200), "デバイスID=" + deviceid))
    {
      print("デバイスID=" + deviceid);
      ClipBoardSet(deviceid);
    }
  }

  /// <summary>
  /// Counts down each armed retry in unscaled seconds and reloads that ad once, on the frame its
  /// counter reaches zero or below; at 60 frames per second a 3-second wait takes about 180 frames.
  /// </summary>
  private void Update()
  {
    if (failedCntBaner1 > 0)
    {
      failedCntBaner1 -= Time.unscaledDeltaTime;
      if (failedCntBaner1 <= 0f)
      {
        bannerView.LoadAd(request);
      }
    }

    if (failedCntReward1 > 0)
    {
      failedCntReward1 -= Time.unscaledDeltaTime;
      if (failedCntReward1 <= 0f)
      {
        RequestRewardLoadAd(rewardBasedVideo, 0);
      }
    }

    if (failedCntReward2 > 0)
    {
      failedCntReward2 -= Time.unscaledDeltaTime;
      if (failedCntReward2 <= 0f)
      {
        RequestRewardLoadAd(rewardBasedVideo2, 1);
      }
    }

    if (failedCntInterstitial1 > 0)
    {
      failedCntInterstitial1 -= Time.unscaledDeltaTime;
      if (failedCntInterstitial1 <= 0f)
      {
        RequestInterstitial(interstitial);
      }
    }

    if (failedCntInterstitial2 > 0)
    {
      failedCntInterstitial2 -= Time.unscaledDeltaTime;
      if (failedCntInterstitial2 <= 0f)
      {
        RequestInterstitial(interstitial2);
      }
    }

  }


  /// <summary>
  /// The first call creates and loads the banner with a 3-second retry on failure; later calls only
  /// show the existing banner. The coroutine ends without waiting a frame.
  /// </summary>
  public IEnumerator RequestBanner()
  {
    print("RequestBanner");
    if (bannerView == null)
    {
      string bannerId = DataBase.baseAdsBanner;
      bannerView = new BannerView(bannerId, AdSize.Banner, adPosition);

      // 広告を読み込みます。
      bannerView.OnAdFailedToLoad += (sender, args) => { if (failedCntBaner1 <= 0) failedCntBaner1 = 3f; };

      bannerView.LoadAd(request);
    }
    else
    {
      bannerView.Show(); //ShowBannerメソッドが呼ばれたらバナーを表示
    }

    timer = 1;
    yield break;
  }
  public void RequestInterstitial(InterstitialAd interstitial)
  {
    print("RequestInterstitial");
    print("RequestInterstitial LoadAd");
    interstitial.LoadAd(request);
  }

  bool isTimeOut;
  const float timeout = 0f;
  float timer;
  /// <summary>
  /// Sets the flag that the wait loops in LoadedWaitReward and DisplayInterstitial check once their
  /// count has passed timeout.
  /// </summary>
  public void OnTimeOut()
  {
    isTimeOut = true;
  }

  /// <summary>
  /// Same wait loop as LoadedWaitReward for an interstitial chosen by type, with Info.main.IsWait
  /// held true while waiting.
  /// </summary>
  public IEnumerator DisplayInterstitial(int type)
  {
    var shownInterstitial = interstitial;
    if (type != 0)
    {
      shownInterstitial = interstitial2;
    }

    Info.main.IsWait = true;

    Info.main.adsWindow.SetActive(true);
    timeoutButton.SetActive(false);
    bool isButtonShown = false;

    isTimeOut = false;
    float timeoutCnt = 0;

    while (true)
    {
      timeoutCnt += Time.unscaledDeltaTime;
      if (timeoutCnt > timeout)
      {
        if (!isButtonShown)
        {
          timeoutButton.SetActive(true);
          isButtonShown = true;
        }

        if (isTimeOut)
        {
          break;
        }

      }

      buttonText.text = DataBase.dataText[1401].text.GetText();
      nowloading.text = DataBase.dataText[1400].text.GetText().Replace("[timer]", "" + (int)timeoutCnt);

      if (shownInterstitial.IsLoaded()) break;
      yield return null;
    }
    Info.main.adsWindow.SetActive(false);
    Info.main.IsWait = false;

    // The loop can also end by timeout, so the loaded state is checked again before showing.
    if (shownInterstitial.IsLoaded())
    {
      shownInterstitial.Show();
    }
    else
    {
      Debug.Log("Interstitial is not ready yet.");
    }
  }

  //バナーを納める
  public void HideBanner()
  {
    if (bannerView == null)
    {
      return;
    }
    bannerView.Hide();
    timer = 0;
  }

  /// <summary>
  /// Copies text to the Android clipboard as plain-text ClipData, posting the work to the current
  /// activity's UI thread.
  /// </summary>
  public static void ClipBoardSet(string exportData)
  {
    AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
    //UIスレッド上で実行する処理
    activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
    {

      //使用するAndroidクラス　ClipboardとData
      AndroidJavaObject clipboard = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
      AndroidJavaClass data = new AndroidJavaClass("android.content.ClipData");

      // クリップボードに文字列を設定
      AndroidJavaObject clip = data.CallStatic<AndroidJavaObject>("newPlainText", "simple text", exportData);
      clipboard.Call("setPrimaryClip", clip);

    }));

  }
}
