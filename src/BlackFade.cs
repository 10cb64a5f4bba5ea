/*
 * Fades a full-screen panel between clear and black across scene loads, driven by the shared
 * NextSceneVer2.fadeStatus: 0 darkens and sets 1 once opaque, 2 lightens and then destroys the
 * fader and unloads the scene named in SceneCtrl.loadSceneName. Nothing animates until the splash
 * screen is done and 0.5 real seconds have passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[DefaultExecutionOrder(1000)]
public class BlackFade:MonoBehaviour
{	
		
	public Image panel;
	float elapsed;
	float alpha;
	public float fadeSP = 100;
	string sceneName;
	float startTime = 0;

	// Use this for initialization
	void Awake()
	{
    print("BlackFade Awake");
    Sound.Stop(0);
  }

	void Start ()
	{
    sceneName = SceneCtrl.loadSceneName;
    print("読みこんだシーン" + sceneName);
        
    DontDestroyOnLoad(this);

    //起動時にフェードインしておく
		if(NextSceneVer2.fadeStatus == 2)
		{
			// Starting in status 2 begins fully opaque so the fade-out starts from black.
			alpha = 255;
		}

    startTime = Time.realtimeSinceStartup;
  
    SetColor();

  }
	
	// Update is called once per frame
	void Update ()
	{
    if (!UnityEngine.Rendering.SplashScreen.isFinished)
    {
      print("UnityLogo");
      return;
    }
    elapsed =  Time.realtimeSinceStartup - startTime;
    
    if (elapsed < 0.5f)
    {
      return;
    }
    

    if (NextSceneVer2.fadeStatus == 0)
		{
			SetColor();
			if(alpha>=255)
			{
				// The check comes before the increment, so status 1 is set the frame after alpha
				// hits 255; at fadeSP 100 that takes about 2.55 seconds.
				NextSceneVer2.fadeStatus=1;
			}
			alpha += Time.unscaledDeltaTime * fadeSP;
			if (alpha > 255)
			{
				alpha = 255;
			}
		}

		if (NextSceneVer2.fadeStatus == 2)
		{
			SetColor();
			if (alpha <= 0)
			{
            print("フェード破棄");
            Destroy(gameObject);

            //フェードインしたら古いシーンを破棄
            if (SceneManager.GetSceneByName(sceneName).IsValid())
            {
                print("★解放 UnloadSceneAsync " + sceneName);
                SceneManager.UnloadSceneAsync(sceneName);
            }
        }
			alpha -= Time.unscaledDeltaTime * fadeSP;
			if (alpha < 0)
			{
				alpha = 0;
			}
		}
	}

	void SetColor()
	{
		// Keeps the panel's RGB, turning 0 to 1 floats into bytes, and truncates alpha into the 0
		// to 255 byte.
		panel.color = new Color32((byte)(255f*panel.color.r), (byte)(255f * panel.color.g), (byte)(255f * panel.color.b), (byte)alpha);
	}	
}
