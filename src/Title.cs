/*
 * Runs the title scene in three phases. First a prologue slides the camera from its start position
 * down to y 0 on unscaled time. Then it waits for the player to walk into this trigger. Last, a
 * camera climb follows an animation curve and ends by sending the player through a door to
 * nextScene. Throughout, a flicker routine swaps the background between two sprites and toggles
 * all SpritePika objects together. Static isTextUpdate lets other scripts, such as Tutorial.On,
 * request a reload of the localized texts on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル
/// </summary>
public class Title : MonoBehaviour
{
    public Text textWalk;
    public Text textBattle;
    public Text textJump;
    public Text textMenu;
    public Text textSuperCool;
    public Text textInfo;
    public Text textCtrl;
    public Text textPrologue;
    public InfoMessage textKanban;
    public static bool isTextUpdate;

    [SerializeField]
    private AnimationCurve curve;

    public GameObject cam;
    public GameObject back;
    public NextSceneVer2 nextScene;
    public Sprite backSprite1;

    public Sprite backSprite2;
    public BackButtonChange change;
    public SpriteRain rain;
    public GameObject[] hideUI;
    bool camUpFlag;
    bool prologueFlag = true;
    float pikaNextCnt;
    float pikaCnt;
    float time;
    bool menuFlag;
    bool menuOld;
    float deltaTimeOld = -1f;
    public GameObject prologue;
    public GameObject startTutorial;
    float prologueCnt;
    public float prologueTime = 35;
    public SpritePika[] pikas;
    Vector3 prologueCamPos;
    Vector3 prologueCamPos2;
    float prologueCnt2;
    private float textSP = 17;
    public float upTime = 16;
    bool pikaFlag;
    public LetterSpacing yokohaba;
    // Use this for initialization
    void Start()
    {
        TextUpdate();
        // Language type 0 disables the LetterSpacing component; every other language enables it.
        if (Info.languageType == 0)
        {
            yokohaba.enabled = false;
        }
        else
        {
            yokohaba.enabled = true;
        }
        if (Info.isLoadTutorial)
        {
            NewTitle.autoStartFlag = true;

        }

        //スーパークール強制解除
        print("強制でスーパークール解除");
        Info.main.superCool.isOn = false;
        Info.main.rectMoveFlag = false;
        Info.main.SetWait(0);

        // All three tutorial flags start true here; the Tutorial triggers clear them when shown or
        // closed.
        Info.main.isTutorial1 = true;
        Info.main.isTutorial2 = true;
        Info.main.isTutorial3 = true;

        if (prologueFlag)
        {
            Info.main.IsMovie = true;
            Info.main.SetCameraSize(false);
        }



        prologueCamPos = cam.transform.localPosition;
        // Target of the prologue slide: same x and z as the start, with y at 0.
        prologueCamPos2 = new Vector3(prologueCamPos.x, 0, prologueCamPos.z);
        Info.main.pc.GetComponent<OneAnime>().waitOneFrame = true;

    }
    void TextUpdate()
    {
        textWalk.text = DataBase.dataText[1500].text.GetText();
        textBattle.text = DataBase.dataText[1506].text.GetText();
        textJump.text = DataBase.dataText[1501].text.GetText();
        textMenu.text = DataBase.dataText[1502].text.GetText();
        textSuperCool.text = DataBase.dataText[1503].text.GetText();
        textInfo.text = DataBase.dataText[1504].text.GetText();
        textCtrl.text = DataBase.dataText[1505].text.GetText();
        textPrologue.text = DataBase.dataText[1550].text.GetText();
        textKanban.mes = DataBase.dataText[1520].text;
    }

    private void Awake()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (isTextUpdate)
        {
            TextUpdate();
            isTextUpdate = false;
        }


        float delta;
        // The prologue runs on unscaled time, so it plays whatever the time scale is; afterwards
        // game time is used, so a zero time scale freezes the flicker.
        if (prologueFlag)
        {
            delta = Time.unscaledDeltaTime;
        }
        else
        {
            delta = Time.deltaTime;
        }
        // Only before the climb starts, and only when delta changes, the Recovery sound is paused
        // while delta is zero and resumed otherwise.
        if (time == 0)
        {
            if (deltaTimeOld != delta)
            {
                if (delta == 0)
                {
                    Sound.SetPause((int)Sound.ID.Recovery, true);
                }
                else
                {
                    Sound.SetPause((int)Sound.ID.Recovery, false);
                }

            }
        }

        deltaTimeOld = delta;







        prologueCnt += delta;
        if (prologueFlag && prologueCnt > 0)
        {
            //スロー弾け中
            prologueCnt2 += delta * 7;
            cam.transform.localPosition = Vector3.Lerp(
                prologueCamPos,
                prologueCamPos2,
                prologueCnt2 / prologueTime
            );


            if (prologueCnt2 > prologueTime + 1)
            {
                prologueFlag = false;
                // The player's one-shot animation starts now, and SetWait is given that
                // animation's length.
                float limitTime = Info.main.pc.GetComponent<OneAnime>().animeTime;
                Info.main.pc.GetComponent<OneAnime>().play = true;
                Info.main.SetWait(limitTime);

                Info.main.IsMovie = false;
                Info.main.SetCameraSize(false);

                //プロローグ停止
                print("プロローグ完");

                startTutorial.SetActive(true);

                // The tutorial sign appears and hideUI is hidden until the player reaches the
                // trigger, which shows them again.
                foreach (var a in hideUI)
                {
                    a.SetActive(false);
                }
            }

            pikaFlag = true;
        }

        if (Info.main.pc.GetComponent<OneAnime>().finish)
        {
            Info.main.pc.GetComponent<OneAnime>().enabled = false;
        }
        // Set when the climb ends and handled in one frame. After a tutorial load, lives are
        // refilled and player data and ID are saved before the door to nextScene is used.
        if (menuFlag)
        {
            if (Info.isLoadTutorial)
            {
                Debug.LogWarning("チュートリアル終わった保存キャラ情報");
                Info.left = Info.leftMax;
                Info.main.SavePlayerData();
                Info.main.SavePlayerID();

                SoundStart.isStopSlotSkip = true;
            }
            else
            {
                Info.main.IsMovie = false;
            }


            Info.main.DoorTouch(true, nextScene);

            Info.main.DoorEnter(false);
            menuFlag = false;
        }
        // Compared with last frame's value, so startTutorial changes only on the frame the menu
        // opens or closes; it stays hidden while the menu is open.
        if (Info.main.IsMenu != menuOld)
        {
            if (Info.main.IsMenu)
            {
                startTutorial.SetActive(false);
            }
            else
            {
                startTutorial.SetActive(true);
            }

        }
        menuOld = Info.main.IsMenu;
        if (camUpFlag)
        {
            Frame.SetFrameState(Frame.FrameState.cool, true);

            // time is unscaled and keeps rising, so k runs from curve(0) to curve(1) over upTime
            // (16 by default) and the camera y is lerped from 0 to 2332. The scene advances one
            // second later, at 17 seconds.
            float k = curve.Evaluate(time / upTime);
            cam.transform.localPosition = new Vector3
                (
                cam.transform.localPosition.x,
                Mathf.Lerp(0, 2332, k),
                cam.transform.localPosition.z
                );

            time += Time.unscaledDeltaTime;
            if (time > upTime + 1f)
            {
                menuFlag = true;

                print("プレイシーンに進む");
                camUpFlag = false;
            }
        }
        if (pikaFlag)
        {
            // pikaNextCnt starts at 0, so the first frame with pikaFlag set fires a flash at once.
            pikaNextCnt -= delta;
            if (pikaNextCnt < 0)
            {
                Pika();
            }
            pikaCnt += delta;
            // Flash pattern by pikaCnt in seconds after each Pika call: lit until 0.2, dark to
            // 0.4, lit to 0.5, dark to 0.6, lit to 0.7, then dark. The deepest branch reached sets
            // the final state.
            if (pikaCnt > 0.2)
            {
                back.GetComponent<SpriteRenderer>().sprite = backSprite1;
                SetPika(false);
                if (pikaCnt > 0.4)
                {
                    back.GetComponent<SpriteRenderer>().sprite = backSprite2;
                    SetPika(true);
                    if (pikaCnt > 0.5)
                    {
                        back.GetComponent<SpriteRenderer>().sprite = backSprite1;
                        SetPika(false);
                        if (pikaCnt > 0.6)
                        {
                            back.GetComponent<SpriteRenderer>().sprite = backSprite2;
                            SetPika(true);
                            if (pikaCnt > 0.7)
                            {
                                back.GetComponent<SpriteRenderer>().sprite = backSprite1;
                                SetPika(false);
                            }
                        }
                    }
                }
            }
        }
    }
    public void SetPika(bool flag)
    {
        foreach (var a in pikas)
        {
            a.SetPika(flag);
        }
    }
    void FixedUpdate()
    {
    }
    void Pika()
    {
        back.GetComponent<SpriteRenderer>().sprite = backSprite2;
        SetPika(true);
        pikaCnt = 0;
        Sound.Play((int)Sound.ID.bun, 2);
        if (camUpFlag)
        {
            // Random.Range with ints excludes the maximum, so flashes come every 1 to 3 seconds
            // during the climb and every 7 to 9 seconds otherwise.
            pikaNextCnt = 1 + Random.Range(0, 3);
        }
        else
        {
            pikaNextCnt = 1 + Random.Range(6, 9);
        }
    }
    /// <summary>
    /// Only a Player-tagged collider starts the climb. Its object is deactivated, the climb and a
    /// flash begin at once, and the hidden UI is shown again.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player") return;
        other.gameObject.SetActive(false);
        Sound.Play((int)Sound.ID.on, 0);
        camUpFlag = true;
        Pika();
        Info.main.IsMovie = true;
        Info.main.SetCameraSize(false);


        foreach (var a in hideUI)
        {
            a.SetActive(true);
        }

        Player.debugSPRate = false;
        Frame.SetFrameState(Frame.FrameState.cool, true);

    }
}
