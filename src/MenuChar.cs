/*
 * Character selection screen opened from Menu. OnEnable lists every player ID except 0 and selects
 * the current one, and ListUpdate rebuilds a strip of seven icons centred on the selection.
 * IconUpdate fills name, stats and lock state, which decide whether the U key opens the start roll
 * to unlock a character with points or to begin play with it. Update handles wrap-around left and
 * right selection, the answers from that roll, and a 40-unit slide of the icon strip driven by
 * SetClose and OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuChar : MonoBehaviour
{
    /// <summary>
    /// Sprites per character in GetSprite(1, ...): a block starts at spriteID * 12, frames 0 and 1
    /// animate unlocked icons and frame 5 is the locked look.
    /// </summary>
    const int BodySpriteMax = 12;

    public RectTransform iconPos;
    public Menu menu;
    Vector3 iconsAdd;
    Vector3 iconPos0;

    //チャラメニアイコン
    public GameObject charIcon;
    /// <summary>
    /// The seven live icons, rebuilt by every ListUpdate and destroyed on disable.
    /// </summary>
    GameObject[] charIcons;
    public Roll2 start;
    public Roll2 roll;
    public Key2 key;

    public GameObject objLock;
    public GameObject objUnlock;
    public Image imageLock;
    public Image imageFace;
    public Image imageBody;
    public Text textName;
    public Text textPoint;
    public Text textStatus;
    public Text textUnlocked;
    public Text textComment;

    public GameObject tudukeruRoll;

    //追加メニュー何かある
    bool isIconMove;

    /// <summary>
    /// Menu closes this screen only while this is true; it reports key.enabled.
    /// </summary>
    public bool IsCloseOK {
        get {
            return key.enabled;
        }
    }

    /// <summary>
    /// ids holds player IDs in selection order; charID holds the seven IDs shown, with the selected
    /// one in slot 3.
    /// </summary>
    List<int> ids = new List<int>();
    int[] charID = new int[7];

    int select;
    /// <summary>
    /// Number of selectable characters, set from ids.Count by ListUpdate; left and right wrap
    /// within it.
    /// </summary>
    int max = 1;
    /// <summary>
    /// isLock means the selected character is still locked; isUnlock means U may act, either
    /// because it is unlocked or because points cover its cost.
    /// </summary>
    bool isLock;
    bool isUnlock;

    public void ButtonIndexAdd(int step)
    {
        if( key.enabled == false )
        {
            return;
        }
        select += step;
        // Ignored while key is disabled; IndexMinMax gets select by reference with max and true.
        key.IndexMinMax(ref select, max,true);
        ListUpdate();

        IconUpdate(true);
    }

    void Awake()
    {
        // The template icon stays hidden; ListUpdate activates its clones.
        charIcon.SetActive(false);

        iconPos0 = iconPos.anchoredPosition3D;
        // Starts raised by 40 so the downward slide after OnEnable has room.
        iconsAdd = Vector3.up * 40;
        iconPos.anchoredPosition3D = iconPos0 + iconsAdd;
    }

    private void OnDisable()
    {
        //オブジェクト削除
        foreach (var item in charIcons)
        {
            Destroy(item);
        }
    }

    private void OnEnable()
    {
        // The selection falls back to 0 when the current player ID is not in the list.
        select = 0;
        ids = new List<int>();

        foreach (var item in DataBase.dataPlayer)
        {
            // ID 0 is left out of the selection.
            if (item.Key == 0)
            {
                continue;
            }
            ids.Add(item.Key);
        }

        //現在キャラをデフォにする
        for (int i = 0; i < ids.Count; i++)
        {
            if (Info.main.playerID == ids[i])
            {
                select = i;
            }
        }

        textUnlocked.text = DataBase.dataText[750].text.GetText();
        isIconMove = false;
        // Menu's strip slides up while this strip, with isIconMove false, slides down from its
        // raised start.
        menu.MoveStartIcons();
        menu.isItemsMove = true;
        objUnlock.SetActive(false);

        ListUpdate();
        IconUpdate();
    }

    void ListUpdate()
    {
        //オブジェクト削除
        if (charIcons != null)
        {
            foreach (var item in charIcons)
            {
                Destroy(item);
            }
        }
        //とりあえず生成
        charIcons = new GameObject[7];

        //七つ生成する
        for (int i = 0; i < 7; i++)
        {
            charIcons[i] = Instantiate(charIcon, iconPos);
            charIcons[i].SetActive(true);
        }

        // The selected ID goes to the middle slot; slots 2 to 0 take the three before it and 4 to
        // 6 the three after, wrapping around ids. C# % keeps the sign, hence the fix-up for
        // negatives. Example: 5 ids and select 0 give ids[2], ids[3], ids[4], ids[0], ids[1],
        // ids[2], ids[3]; with fewer than seven ids, entries repeat.
        charID[3] = ids[select];

        for (int i = 0; i < 3; i++)
        {
            int prev = (select - 1 - i) % ids.Count;
            int next = (select + 1 + i) % ids.Count;

            if (prev <= -1)
            {
                prev = ids.Count + prev;
            }

            charID[2 - i] = ids[prev];
            charID[4 + i] = ids[next];
        }

        print("0~6");
        print(charID[0]);
        print(charID[1]);
        print(charID[2]);
        print(charID[3]);
        print(charID[4]);
        print(charID[5]);
        print(charID[6]);

        print("CharMax " + ids.Count);

        for (int i = 0; i < 7; i++)
        {
            int id = charID[i];
            DataBase.DataPlayer dp = DataBase.dataPlayer[id];
            // Unlocked characters animate body frames 0 and 1; locked ones show frame 5 on both.
            if (Info.main.pointData.charLock[id - 1])
            {
                charIcons[i].GetComponent<ImageAnime>().anime[0] = DataBase.GetSprite(1, dp.spriteID * BodySpriteMax);
                charIcons[i].GetComponent<ImageAnime>().anime[1] = DataBase.GetSprite(1, dp.spriteID * BodySpriteMax + 1);
                charIcons[i].GetComponent<ImageAnime>().AnimeUpdate();
            }
            else
            {
                charIcons[i].GetComponent<ImageAnime>().anime[0] = DataBase.GetSprite(1, dp.spriteID * BodySpriteMax + 5);
                charIcons[i].GetComponent<ImageAnime>().anime[1] = DataBase.GetSprite(1, dp.spriteID * BodySpriteMax + 5);
                charIcons[i].GetComponent<ImageAnime>().AnimeUpdate();
            }
        }

        // max follows the list built in OnEnable, so the wrap in Update matches it.
        max = ids.Count;
    }

    //終了してよいか
    public void SetClose(bool close)
    {
        // true slides the strip up to 40 above its base, false back down, both in Update.
        isIconMove = close;
    }

    void Update()
    {

        // Same slide as in Menu: 130 units per second, clamped to 0 and 40, with y measured from
        // iconPos0.
        if (isIconMove)
        {
            if (iconsAdd.y < 40)
            {
                iconsAdd += Vector3.up * Time.unscaledDeltaTime * 130;
                if (iconsAdd.y >= 40)
                {
                    iconsAdd = Vector3.up * 40;
                }
                iconPos.anchoredPosition3D = new Vector3(iconPos.anchoredPosition3D.x, iconPos0.y, iconPos.anchoredPosition3D.z) + iconsAdd;
            }

        }
        else
        {
            if (iconsAdd.y > 0)
            {
                iconsAdd -= Vector3.up * Time.unscaledDeltaTime * 130;
                if (iconsAdd.y <= 0)
                {
                    iconsAdd = Vector3.up * 0;
                }
                iconPos.anchoredPosition3D = new Vector3(iconPos.anchoredPosition3D.x, iconPos0.y, iconPos.anchoredPosition3D.z) + iconsAdd;
            }
        }


        if (key.GetKeyL())
        {
            // Wraps: left from 0 goes to max - 1, right from max - 1 goes to 0; each move rebuilds
            // the strip and plays a sound.
            select -= 1;
            if (select < 0)
            {
                select = max - 1;
            }

            ListUpdate();

            IconUpdate(true);
        }


        if (key.GetKeyR())
        {
            select += 1;
            if (select > (max - 1))
            {
                select = 0;
            }
            ListUpdate();
            IconUpdate(true);
        }


        
        // プレイヤーを決める

        if (key.GetKeyU() && isUnlock)
        {
            // Type 5 for an unlocked character, 4 for buying a locked one; this Key2 is disabled
            // while the start roll is open.
            if (!isLock)
            {
                start.GetComponent<MenuChoose>().SetType(5);
            }
            else
            {
                start.GetComponent<MenuChoose>().SetType(4);
            }
            start.SetRoll(true);
            GetComponent<Key2>().enabled = false;
        }

        //次にすすむ
        if (tudukeruRoll.gameObject.activeInHierarchy == false)
        {
            if (start.GetComponent<Key2>().GetKeyU())
            {
                start.SetRoll(false);
                GetComponent<Key2>().enabled = true;


                // Choice 0 accepts. For a locked character its needpoint is taken off the points,
                // it is marked unlocked, the screen refreshed and points saved; for an unlocked
                // one the player ID is saved, game and player data reset, and the door transition
                // starts.
                if (start.GetComponent<MenuChoose>().index == 0)
                {
                    if (isLock)
                    {
                        int id = ids[select];
                        Info.main.pointData.point -= DataBase.dataPlayer[id].needpoint;
                        Info.main.pointData.charLock[select] = true;
                        ListUpdate();
                        IconUpdate();
                        Info.main.SavePoint();
                        Sound.Play(24, 3);
                    }
                    else
                    {
                        print("キャラを選んで開始");
                        Info.main.playerID = ids[select];
                        Info.main.SavePlayerID();
                        Info.main.DataInit();
                        Info.main.DeletePlayerData();
                        Info.main.DeleteFallFlag();
                        Info.main.DoorTouch(true, GetComponent<NextSceneVer2>());
                        Info.main.DoorEnter(false);
                    }
                }
            }


            // D cancels and gives input back to this screen.
            if (start.GetComponent<Key2>().GetKeyD())
            {
                start.SetRoll(false);
                GetComponent<Key2>().enabled = true;
            }
        }
    }




    void IconUpdate(bool sound = false)
    {
        if (sound)
        {
            Sound.Play(18, 3);
        }
        int id = ids[select];

        print("" + select + " " + id);

        textName.text = DataBase.dataPlayer[id].name.GetText();

        int faceid = DataBase.dataPlayer[id].faceid;
        int spriteid = DataBase.dataPlayer[id].spriteID;
        print(faceid * 2);

        imageFace.sprite = DataBase.GetSprite(9, faceid * 2);
        imageBody.sprite = DataBase.GetSprite(1, spriteid * BodySpriteMax);
        textPoint.text = "" + DataBase.dataPlayer[id].needpoint + "P";

        // The 0.1 added before truncation keeps a product such as 29.9999 from dropping to 29;
        // example: hp 1.5 times a base of 20 gives 30.
        int hp = (int)(DataBase.dataPlayer[id].hp * DataBase.basePlayerHP + 0.1f);
        int atk = (int)(DataBase.dataPlayer[id].atk * DataBase.basePlayerDAM + 0.1f);


        textStatus.text = "" + DataBase.dataText[1100].text.GetText() + ":" + hp + "\n";
        textStatus.text += "" + DataBase.dataText[1101].text.GetText() + " : " + atk + "\n";
        // Converting to decimal rounds the float to about seven significant digits first, so a
        // value of 1.1 shows as 110% rather than 109%.
        textStatus.text += "" + DataBase.dataText[1102].text.GetText() + " : " + (int)(((decimal)DataBase.dataPlayer[id].movesp * 100)) + "%\n";
        textStatus.text += "" + DataBase.dataText[1103].text.GetText() + " : " + (int)(((decimal)DataBase.dataPlayer[id].jump * 100)) + "%\n";
        textStatus.text += "" + DataBase.dataText[1104].text.GetText() + " : " + (int)(((decimal)DataBase.dataPlayer[id].knockPower * 100)) + "%\n";
        textStatus.text += "" + DataBase.dataText[1105].text.GetText() + " : " + (int)(((decimal)DataBase.dataPlayer[id].knockSusceptible * 100)) + "%\n";


        textComment.text = DataBase.dataText[DataBase.dataPlayer[id].comment].text.GetText();

        // Unlocked: U always acts. Locked: the face uses the next sprite and the body frame 5, and
        // U acts only when points cover needpoint.
        if (Info.main.pointData.charLock[select])
        {
            isLock = false;
            isUnlock = true;

            objLock.SetActive(false);
            objUnlock.SetActive(true);
            imageLock.enabled = false;

            imageFace.sprite = DataBase.GetSprite(9, faceid * 2);
            imageBody.sprite = DataBase.GetSprite(1, spriteid * BodySpriteMax);
        }
        else
        {
            isLock = true;
            objLock.SetActive(true);
            objUnlock.SetActive(false);
            imageLock.enabled = true;

            imageFace.sprite = DataBase.GetSprite(9, faceid * 2 + 1);
            imageBody.sprite = DataBase.GetSprite(1, spriteid * BodySpriteMax + 5);

            if (DataBase.dataPlayer[id].needpoint <= Info.main.pointData.point)
            {
                isUnlock = true;
            }
            else
            {
                isUnlock = false;
            }
        }
        print("isLock " + isLock);
    }

}
