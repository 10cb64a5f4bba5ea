/*
 * Drives a horizontally scrolled menu of sub-screens. Awake builds the parallel prefabs and rolls
 * arrays, putting optional tweet and review entries in front and a debug entry at the end, and
 * StartIcon makes one icon per roll. Each frame Update moves index with key input, opens the
 * selected roll through the OpenRoll coroutine, and closes it again on back input according to the
 * component type the roll carries. Opening disables the main key and button, and the close paths
 * and Back turn them on again and reshow rollReverse. StartMenu, ForceQuit and the D key open and
 * close the whole menu, and a key sequence is checked in the Combo coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(0)]
public class Menu : MonoBehaviour
{
    /// <summary>
    /// When false, the D key in Update does not close the main menu.
    /// </summary>
    public bool isClose = true;
    /// <summary>
    /// While true, Update tries to start the Combo key sequence every frame.
    /// </summary>
    public bool isUrawaza;
    public Roll2 roll;
    public GameObject icon;
    public RectTransform iconPos;
    public Text text;
    public bool isItemsMove;
    public GameObject button;
    public GameObject buttonSelect;
    /// <summary>
    /// Position of the selected entry in rolls; Awake raises it by one for each entry it puts in
    /// front.
    /// </summary>
    public int index;

    public UIBag bag;
    /// <summary>
    /// Optional roll shown next to the main list; it is hidden while a sub-screen opens and shown
    /// again when one closes.
    /// </summary>
    public Roll2 rollReverse;

    public Key2 key;

    /// <summary>
    /// Default index recorded in Awake after the shifts, restored by StartMenu unless keepIndex is
    /// set.
    /// </summary>
    int index0;
    List<GameObject> icons = new List<GameObject>();

    /// <summary>
    /// Strip position captured by the first StartIcon call; IconUpdate offsets from it.
    /// </summary>
    Vector3 iconPos0;

    public Transform instantParent;

    /// <summary>
    /// prefabs and rolls are parallel: when prefabs[i] is set and rolls[i] is empty, Awake
    /// instantiates it into that slot.
    /// </summary>
    public GameObject[] prefabs;
    public GameObject[] rolls;

    public GameObject tweet;
    public GameObject review;

    /// <summary>
    /// Passed to MenuSNS.TextUpdate the first time an SNS entry is selected.
    /// </summary>
    public int snsTextID;

    public bool keepIndex;

    //追加メニューの初期位置
    Vector3 iconsAdd;

    /// <summary>
    /// Starting height of iconPos taken in Awake; the slide in Update is measured from it.
    /// </summary>
    Vector3 iconsFirst;

    //追加のメニュー項目
    bool isIconMove;

    /// <summary>
    /// Set by ButtonSelect and used by the next Update: isNextButton opens the selected entry,
    /// isBackButton closes the open sub-screen.
    /// </summary>
    bool isNextButton;
    bool isBackButton;

    /// <summary>
    /// True while a Combo coroutine runs, so the per-frame starts from Update do not stack.
    /// </summary>
    bool isComboTry;

	//追加メニュー処理時
    public void MoveStartIcons()
    {
        // Resetting the offset to zero restarts the upward slide in Update from the base height.
        iconsAdd = new Vector3(0, 0, 0);
        isIconMove = true;
    }

    private void Awake()
    {
        // A tweet entry goes in front; prefabs gets a null at the same place so both arrays stay
        // aligned, and index moves up one so the same entry stays selected.
        if (tweet)
        {
            List<GameObject> list = new List<GameObject>();
            list.AddRange(prefabs);
            list.Insert(0, null);
            prefabs = list.ToArray();

            list = new List<GameObject>();
            list.AddRange(rolls);
            list.Insert(0, Instantiate(tweet, instantParent));
            rolls = list.ToArray();
            index++;
        }
        // The review entry is added only once Info.main.best reaches 9 and also goes to position
        // 0, so a non-negative index is shifted again. Example: index 2 with both tweet and review
        // gives index 4, with rolls[0] the review and rolls[1] the tweet.
        if (review && Info.main.best>=9)
        {
            int insertID = 0;
            List<GameObject> list = new List<GameObject>();
            list.AddRange(prefabs);
            list.Insert(insertID, null);
            prefabs = list.ToArray();

            list = new List<GameObject>();
            list.AddRange(rolls);
            list.Insert(insertID, Instantiate(review, instantParent));
            rolls = list.ToArray();
            if (insertID<=index)
            {
                index++;
            }
        }
        // In debug mode the debug prefab is appended and rolls grows by one empty slot, which the
        // loop below fills.
        if( DataBase.baseDebugMenu == 1 )
        {
            GameObject[] newPrefabs = new GameObject[prefabs.Length + 1];
            GameObject[] newRolls = new GameObject[rolls.Length + 1];
            for (int i = 0; i < prefabs.Length; i++)
            {
                newPrefabs[i] = prefabs[i];
            }
            for (int i = 0; i < rolls.Length; i++)
            {
                newRolls[i] = rolls[i];
            }
            newPrefabs[prefabs.Length] = Info.main.roolDebug;
            prefabs = newPrefabs;
            rolls = newRolls;
        }

        // Recorded after the shifts above so StartMenu returns to the same entry.
        index0 = index;
        for (int i = 0; i < prefabs.Length; i++)
        {
            // Only empty slots are filled, so rolls set in the inspector or inserted above are
            // kept.
            if (prefabs[i] && rolls[i] == null)
            {
                rolls[i] = Instantiate(prefabs[i], instantParent);
            }
        }

        print("NEW");

        // Base height for the slide in Update.
        iconsFirst = iconPos.anchoredPosition3D;
    }

    public void StartIcon()
    {
        // Icons are built once per component and later calls only reposition the strip. Each icon
        // copies the animation frames of its roll's ImageAnime, so every roll needs that
        // component.
        if (icons.Count < 1)
        {
            iconPos0 = iconPos.anchoredPosition3D;
            foreach (GameObject item in rolls)
            {
                GameObject clone = Instantiate(icon, iconPos.gameObject.transform, false);
                clone.GetComponent<ImageAnime>().animeSP = item.GetComponent<ImageAnime>().animeSP;
                clone.GetComponent<ImageAnime>().anime = item.GetComponent<ImageAnime>().anime;
                icons.Add(clone);
            }
        }

        IconUpdate();
    }

    private void FixedUpdate()
    {
    }

    public void ButtonIndexAdd(int step)
    {
        // step may be negative; key.IndexMinMax gets index by reference together with rolls.Length
        // to keep it in range before the strip moves with a sound.
        index += step;
        key.IndexMinMax(ref index, rolls.Length);
        IconUpdate(true);
    }

    public void ButtonSelect()
    {
        // While the main key is active a press means open; while a sub-screen has disabled it, the
        // same press means back.
        if (key.enabled)
        {
            isNextButton = true;
        }
        else
        {
            isBackButton = true;
        }
        print("ButtonSelect");
    }

    void GameStart()
    {

    }

    IEnumerator Combo(int[] combo)
    {
        // No attempt runs once a sequence has succeeded, which sets Info.isLeftUP, or while
        // another attempt is running.
        if (Info.isLeftUP)
        {
            yield break;
        }
        if (isComboTry)
        {
            yield break;
        }
        // Local count of matched steps; it hides the field index.
        int index = 0;
        bool isFailed = false;

        isComboTry = true;

        // Each step waits up to one second of unscaled time for a key. Code 2 needs left, 3 needs
        // right; any other key, or the timeout, ends the attempt. A match breaks out and waits one
        // more frame before the next step.
        for (int i = 0; i < combo.Length; i++)
        {
            float cnt = 0;
            while (true)
            {
                cnt +=  Time.unscaledDeltaTime;
                if (cnt > 1f)
                {
                    // The timeout is logged only after at least one step matched, but it fails the
                    // attempt either way.
                    if (index>0)
                    {
                        Debug.LogWarning("時間オーバー");
                    }

                    isFailed = true;
                    break;
                }
                if (key.GetKeyAll())
                {
                    if (combo[index] == 2)
                    {
                        if (key.GetKeyL())
                        {
                            Debug.LogWarning("ok " + index);
                            index += 1;
                            break;
                        }
                    }
                    if (combo[index] == 3)
                    {
                        if (key.GetKeyR())
                        {
                            Debug.LogWarning("ok " + index);
                            index += 1;
                            break;
                        }
                    }
                    Debug.LogWarning("失敗");
                    isFailed = true;
                    break;
                }
                yield return null;
            }
            if (isFailed)
            {
                break;
            }
            yield return null;
        }
        // On a full match the sounds play and Info.isLeftUP is set, which stops any later attempt.
        if (isFailed == false)
        {
            Debug.LogWarning("入力！！！！！");
            Sound.PauseMoment(1,0);
            Sound.Play(25, 1);



            Info.isLeftUP = true;
        }


        // Cleared on both outcomes so Update can start a new attempt.
        isComboTry = false;
        yield break;
    }

    void Update()
    {
        // Started every frame while isUrawaza holds; isComboTry and Info.isLeftUP make the extra
        // starts exit at once.
        if (isUrawaza)
        {
            int[] combo = { 2, 2, 2, 2, 2, 3, 3, 2, 2, 2, 2, 2, 2, 2 };
            StartCoroutine(Combo(combo));
        }
        // Nothing below runs while the roll's data object is inactive in the hierarchy.
        if (!roll.data.gameObject.activeInHierarchy)
        {
            return;
        }

        //追加メニューの移動
        if (isIconMove)
        {
            // Slides the strip up to 40 at 130 units per second (about 0.31 s) and clamps there; x
            // and z are kept so the horizontal offset from IconUpdate stays.
            if (iconsAdd.y < 40)
            {
                iconsAdd += Vector3.up * Time.unscaledDeltaTime * 130;
                if (iconsAdd.y >= 40)
                {
                    iconsAdd = Vector3.up * 40;
                }
                iconPos.anchoredPosition3D = new Vector3(iconPos.anchoredPosition3D.x, iconsFirst.y, iconPos.anchoredPosition3D.z) + iconsAdd;
            }

        }
        else
        {
            // Slides back down to the base height at the same rate, clamping at 0.
            if (iconsAdd.y > 0)
            {
                iconsAdd -= Vector3.up * Time.unscaledDeltaTime * 130;
                if (iconsAdd.y <= 0)
                {
                    iconsAdd = Vector3.up * 0;
                }
                iconPos.anchoredPosition3D = new Vector3(iconPos.anchoredPosition3D.x, iconsFirst.y, iconPos.anchoredPosition3D.z) + iconsAdd;
            }
        }

        //何かしらキー入力があった場合
        if (key.MoveIndex(ref index, rolls.Length))
        {
            // Key input moves index across rolls.Length entries; the strip follows with a sound.
            IconUpdate(true);
        }

        //決定ボタン処理
        if (key.GetKeyU() || isNextButton)
        {
            // The flag is cleared before the coroutine starts, so one press opens once.
            isNextButton = false;
            StartCoroutine(OpenRoll());
        }




        // Per-frame handling of the selected entry; entries without Roll2 skip all of it.
        Roll2 r = rolls[index].GetComponent<Roll2>();

        if (r)
        {
            //snsメニューなら初期化
            if (r.GetComponent<MenuSNS>())
            {
                // Parent binding is lazy: done the first time the entry is selected, then left as
                // is.
                if (r.GetComponent<MenuSNS>().parent == null)
                {
                    r.GetComponent<MenuSNS>().parent = this;
                    r.GetComponent<MenuSNS>().TextUpdate(snsTextID);
                }
            }
            //レビューの場合も
            if (r.GetComponent<MenuReview>())
            {
                if (r.GetComponent<MenuReview>().parent == null)
                {
                    r.GetComponent<MenuReview>().parent = this;
                }
            }

            //チャクラメニューならキャラクター画像を残す
            if (r.GetComponent<MenuChar>())
            {
                // While the char screen is open the main key is disabled, so the strip is raised;
                // when it is only selected, the strip is lowered.
                if (key.enabled == false)
                {
                    isIconMove = true;
                }
                else
                {
                    isIconMove = false;
                }
            }
            else
            {
                isIconMove = false;
            }

            // For these screens left or right also counts as back.
            bool closeOnLR = false;
            if (r.GetComponent<MenuBack>()
               || r.GetComponent<MenuSNS>()
               || r.GetComponent<MenuReview>()
               || r.GetComponent<MenuHistory>()
               || r.GetComponent<MenuInfo>()
               || r.GetComponent<MenuProfile>()
               )
            {
                closeOnLR = true;
            }

            //サブ画面表示時
            if ( r.GetComponent<Key2>().GetKeyD() 
                || isBackButton
                || ( closeOnLR && ( r.GetComponent<Key2>().GetKeyL() || r.GetComponent<Key2>().GetKeyR() ) )
                )
            {

                // These screens close on any back input.
                if (r.GetComponent<MenuInfo>() || r.GetComponent<MenuHistory>() || r.GetComponent<MenuProfile>()|| r.GetComponent<MenuSetting_new>())
                {
                    r.SetRoll(false);
                    button.SetActive(true);
                    GetComponent<Key2>().enabled = true;
                    if (rollReverse)
                    {
                        print("@@@@@@@@");
                        rollReverse.SetRoll(true);
                    }
                }

                if (r.GetComponent<MenuBack>()
                    || r.GetComponent<MenuSNS>()
                    || r.GetComponent<MenuReview>()
                    )
                {
                    // These close only while their own Key2 is enabled.
                    if (r.GetComponent<Key2>().enabled)
                    {
                        r.SetRoll(false);
                        button.SetActive(true);
                        GetComponent<Key2>().enabled = true;
                        if (rollReverse)
                        {
                            print("@@@@@@@@");
                            rollReverse.SetRoll(true);
                        }
                    }
                }

                if (r.GetComponent<MenuChar>())
                {
                    // MenuChar closes only when IsCloseOK, and is then told to run its closing
                    // slide.
                    if (r.GetComponent<MenuChar>().IsCloseOK)
                    {
                        r.SetRoll(false);
                        button.SetActive(true);
                        GetComponent<Key2>().enabled = true;


                        //チャクラメニューの閉じるアニメーション
                        isIconMove = false;
                        r.GetComponent<MenuChar>().SetClose(true);

                        if (rollReverse)
                        {
                            print("@@@@@@@@");
                            rollReverse.SetRoll(true);
                        }
                    }
                }

                

                if (r.GetComponent<MenuNull>())
                {
                    r.SetRoll(false);
                    button.SetActive(true);
                    GetComponent<Key2>().enabled = true;
                    isIconMove = false;
                    if (rollReverse)
                    {
                        print("@@@@@@@@");
                        rollReverse.SetRoll(true);
                    }
                }

                // Cleared whether or not a screen closed, so a back press is not kept for later.
                isBackButton = false;
            }
        }

        //メインメニューを閉じる
        if (key.GetKeyD() && isClose)
        {
            // Closing the main menu also ends the bag and hides the reverse roll.
            roll.SetRoll(false);
            if (bag)
            {
                print("bagEnd");
                bag.End();
            }
            if (rollReverse)
            {
                print("@@@@@@@@");
                rollReverse.SetRoll(false);
            }
        }

        //テキスト更新
        text.text = DataBase.dataText[rolls[index].GetComponent<TitleTextID>().textID].text.GetText();
    }

    private void OnDisable()
    {
        // When Info.main is absent nothing is reset; otherwise the menu flag is cleared and the
        // banner hidden.
        if (Info.main)
        {
            Info.main.IsMenu = false;
            Info.main.GetComponent<AdMob>().HideBanner();
        }
    }

    IEnumerator OpenRoll()
    {
        // When a reverse roll exists it is hidden first and Info.main.SetWait2 is held for 0.2 s
        // of real time before the entry opens.
        if (rollReverse)
        {
            rollReverse.SetRoll(false);
            Info.main.SetWait2(true);
            yield return new WaitForSecondsRealtime(0.2f);
            Info.main.SetWait2(false);
        }
        

        Roll2 selectedRoll = rolls[index].GetComponent<Roll2>();
        if (bag)
        {
            // With a bag, the bag's own entry starts the bag with buttonSelect hidden until Back;
            // other entries open their roll.
            if (rolls[index] == bag.gameObject)
            {
                if (buttonSelect)
                {
                    buttonSelect.SetActive(false);
                }
                bag.MainStart();
            }
            else
            {
                if (selectedRoll)
                {
                    selectedRoll.SetRoll(true);
                }
            }
        }
        else
        {
            Debug.LogWarning("スタート画面");
            // Without a bag, a GameStart entry is activated directly with superCool forced on;
            // otherwise the roll opens with IsMenu set, and a MenuChar is told to slide its strip
            // down.
            if (rolls[index].GetComponent<GameStart>())
            {
                Debug.LogWarning("チュートリアル開始");
                rolls[index].SetActive(true);
                Debug.LogWarning("強制でスーパークール true");
                Info.main.superCool.isOn = true;
            }
            else
            {
                if (selectedRoll)
                {
                    Debug.LogWarning("roll　OPEN");
                    Info.main.IsMenu = true;
                    selectedRoll.SetRoll(true);
                }

                Debug.LogWarning("MenuChar");
                if (rolls[index].GetComponent<MenuChar>())
                {
                    rolls[index].GetComponent<MenuChar>().SetClose(false);
                }
            }
        }
        // The main list stops reacting until a close path or Back turns the key and button on
        // again.
        button.SetActive(false);
        key.enabled = false;
    }

    public void ForceQuit()
    {
        // Closes the open sub-screen, the main roll, the bag and the reverse roll in one call.
        Roll2 r = rolls[index].GetComponent<Roll2>();
        if (r)
        {
            r.SetRoll(false);
            button.SetActive(true);
            GetComponent<Key2>().enabled = true;
        }
        roll.SetRoll(false);
        if (bag)
        {
            bag.ForceQuit();
            bag.End();
        }
        if (rollReverse)
        {
            rollReverse.SetRoll(false);
        }
    }

    public void Back()
    {
        // Reverses what OpenRoll did when it started the bag: reverse roll, key, button and
        // buttonSelect come back.
        rollReverse.SetRoll(true);
        key.enabled = true;
        button.SetActive(true);
        if (buttonSelect)
        {
            buttonSelect.SetActive(true);
        }
    }

    public void StartMenu()
    {
        // Opening resets index to index0 unless keepIndex is set, initialises the bag and starts a
        // banner request coroutine on the AdMob component of Info.main.
        Info.main.IsMenu = true;
        roll.SetRoll(true);
        if (rollReverse)
        {
            rollReverse.SetRoll(true);
        }
        if (keepIndex == false)
        {
            index = index0;
        }

        button.SetActive(true);
        if (bag)
        {
            bag.Init();
        }
        print("AdMob表示");
        StartCoroutine(Info.main.GetComponent<AdMob>().RequestBanner());
    }

    public void BagStartButton()
    {
        // Does nothing unless a bag is set.
        if (!bag)
        {
            return;
        }
        StartCoroutine(OpenRoll());
    }

    void IconUpdate(bool sound = false)
    {
        // The strip moves 16 units left per index from iconPos0; index 3 puts it 48 units left.
        iconPos.anchoredPosition3D = iconPos0 + Vector3.left * index * 16;
        if (sound)
        {
            Sound.Play(18, 3);
        }
    }
}
