/*
 * Back-to-title screen: OnEnable fills its texts and resets key state, and OnBack saves, resets
 * the game data and sends the player to the NewTitle scene through the door transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBack : MonoBehaviour
{
    public Roll2 main;
    public Text textMain;
    public Text textButton;
    void Start()
    {

    }

    private void OnEnable()
    {
        // Random.Range on ints excludes the upper bound, so one of the ten texts 1260 to 1269 is
        // shown.
        textMain.text = DataBase.dataText[1260 + Random.Range(0, 10)].text.GetText();
        textButton.text = DataBase.dataText[1255].text.GetText();
        Key2.InitKey();
    }

    void Update()
    {
        if (Key2.isKeyUpMoment[0])
        {
            if (GetComponent<Key2>().enabled)
            {
            }
        }
    }

    public void OnBack()
    {
        NewTitle.autoStartFlag = false;
        Info.main.SavePoint();
        Info.main.DataInit();
        GetComponent<NextSceneVer2>().nextScene = SceneCtrl.SceneType.NewTitle;
        GetComponent<NextSceneVer2>().SetNextScene();
        Info.main.DoorTouch(true, GetComponent<NextSceneVer2>());
        Info.main.DoorEnter(false);
    }
}
