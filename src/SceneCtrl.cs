/*
 * Persistent controller that caps the frame rate at 30 and turns on Info.debug from the inspector;
 * its statics carry scene-loading state between scenes.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Runs before default-order scripts, so Info.debug is set before their Awake.
/// </summary>
[DefaultExecutionOrder(-1)]
public class SceneCtrl : MonoBehaviour
{
    public enum SceneType //シーンの列挙型
    {
        Logo,
        Title,
        Play,
        Result,
        End,
        Manual,
        GameOver,
        NameEntry,
        Twitter,
        Result2,
        CharSelect,
        INN,
        Shop,
        NewTitle,
        Fall,
        Boss,
        Fall_MOVIE,
    }
    public bool isDebug;
    public static string loadSceneName;
    public static bool PlayControl;
    public enum FadeType
    {
        BlackFade,
    }
    public static bool dontFrame;

    void Awake()
    {
        if (isDebug)
        {
            Info.debug = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 30;
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
