/*
 * Placed in scenes to bootstrap shared scenes: it adds the black fade scene when it is missing,
 * and adds the SceneCtrl and Sound scenes once per run, all additively.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
[DefaultExecutionOrder(1000)]
public class SceneCtrlLoad : MonoBehaviour
{
    public bool blackFadeOut = true;
    /// <summary>
    /// Statics survive scene changes, so these flags stop repeat loads for the whole run.
    /// </summary>
    static bool soundLoaded;
    static bool sceneCtrlLoaded;

    void Awake()
    {
        if (blackFadeOut)
        {
            // Loads the fade scene only if no scene named BlackFade is already loaded.
            if (!SceneManager.GetSceneByName("BlackFade").IsValid())
            {
                SceneCtrl.loadSceneName = "BlackFade";
                SceneManager.LoadScene("Scenes/Fade/BlackFade", LoadSceneMode.Additive);
            }
            NextSceneVer2.fadeStatus = 2;
        }
        if (!sceneCtrlLoaded)
        {
            SceneManager.LoadScene("Scenes/Others/SceneCtrl", LoadSceneMode.Additive);
            sceneCtrlLoaded = true;
        }
        if (!soundLoaded)
        {
            SceneManager.LoadScene("Scenes/Others/Sound", LoadSceneMode.Additive);
            soundLoaded = true;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
