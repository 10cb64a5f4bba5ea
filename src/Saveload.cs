/*
 * Persists game progress as JSON in PlayerPrefs. PlayerPrefsUtils turns any
 * JsonUtility-serializable object into a string under a key, and back again. PlayerData is the
 * snapshot of a run: Save copies the static item tables in ItemList, the player's stats from
 * Info.main.pc, the floor and the remaining lives into its fields; Load copies all of them back;
 * Retry restores only HP, fullness, coins and items, so a retry resumes from the last save. Point
 * holds a score and per-character unlock flags. Save must run before the object is serialized, and
 * Load after it is read back.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
public static class PlayerPrefsUtils
{
    /// 指定した名前に対応したクラスインスタンスを PlayerPrefs に保存
    public static void SetObject<T>(string key, T obj)
    {
        // JsonUtility writes public and [SerializeField] fields, so the protected PlayerData
        // fields are saved too.
        var json = JsonUtility.ToJson(obj);

        Debug.Log("" + key + "  " + json);

        // PlayerPrefs.Save is not called here; Unity writes PlayerPrefs to disk on a normal quit.
        PlayerPrefs.SetString(key, json);
    }

    // 指定した名前に対応したクラスインスタンスを PlayerPrefs から取得するメソッド
    public static T GetObject<T>(string key)
    {
        var loadedJson = PlayerPrefs.GetString(key);
        return JsonUtility.FromJson<T>(loadedJson);
    }

}
//
//実際にセーブする箇所
//ここにあたらしくセーブする紙のOBJをかきます
//
[System.Serializable]
public class Point
{
    public int point;
    /// <summary>
    /// Holds 32 character unlock flags; the first character is always unlocked on a new Point.
    /// </summary>
    public bool[] charLock = new bool[32];
    public Point()
    {
        charLock[0] = true;
    }
}

[System.Serializable]
public class PlayerData
{
    /// <summary>
    /// f is the zero-based floor from FillIn.Floor; GetFloor adds 1.
    /// </summary>
    [SerializeField]
    protected int f;
    /// <summary>
    /// left holds the remaining lives, copied to and from Info.left; a new save starts at 3.
    /// </summary>
    [SerializeField]
    protected int left = 3;
    /// <summary>
    /// Eight item tables of 24 slots each mirror the ItemList arrays; CopyTo needs the target to be
    /// at least as long as the source.
    /// </summary>
    [SerializeField]
    protected bool[] itemBool = new bool[24];
    [SerializeField]
    protected int[] itemNum = new int[24];
    [SerializeField]
    protected int[] itemMin = new int[24];
    [SerializeField]
    protected int[] itemMax = new int[24];
    [SerializeField]
    protected int[] itemKnock = new int[24];
    [SerializeField]
    protected int[] itemSp = new int[24];
    [SerializeField]
    protected int[] itemSPID = new int[24];
    [SerializeField]
    protected int[] itemSPLV = new int[24];
    [SerializeField]
    protected int e;

    //---
    [SerializeField]
    protected int saveAddSTR;
    [SerializeField]
    protected int saveAddHP;
    [SerializeField]
    protected float saveNowHP;
    [SerializeField]
    protected int saveNowCoin;
    [SerializeField]
    protected float saveFullness;
    [SerializeField]
    protected Message.MessageType saveDeathType;
    [SerializeField]
    protected float saveTotalTime;
    [SerializeField]
    protected float saveTotalEXP;
    [SerializeField]
    protected int saveTotalCoin;
    [SerializeField]
    protected int saveTotalKickass;
    [SerializeField]
    protected int saveTotalEat;
    [SerializeField]
    protected int saveTotalRecovery;
    [SerializeField]
    protected int saveTotalChest;
    [SerializeField]
    protected string saveTotalWeapon;

    /// <summary>
    /// The okini dictionary is stored as matching key and value arrays, since JsonUtility does not
    /// serialize a Dictionary.
    /// </summary>
    [SerializeField]
    protected int[] okiniKeys;
    [SerializeField]
    protected float[] okiniValues;
    [SerializeField]
    protected int saveHPP;
    [SerializeField]
    protected int saveLeftMax = 3;
    public int GetHPP()
    {
        return saveHPP;
    }
    public int GetLV()
    {
        // The level comes from the saved total experience through the experience table, plus one
        // for display.
        return (Info.main.exptable.GetLV(saveTotalEXP) + 1);
    }
    public int GetFloor()
    {
        return f + 1;
    }
    public int GetLeft()
    {
        return left;
    }
    public int GetLeftMax()
    {
        return saveLeftMax;
    }
    /// <summary>
    /// Retry leaves stats, totals other than coins, floor and lives untouched; a bonus retry starts
    /// at full HP and fullness instead of the saved values.
    /// </summary>
    public void Retry(bool isBonus = false)
    {
        if (!isBonus)
        {
            Info.main.pc.hp = saveNowHP;
            Info.main.pc.fullness = saveFullness;
        }
        else
        {
            Info.main.pc.hp = Info.main.pc.GetHpMax();
            Info.main.pc.fullness = 100.9f; //満腹度フルじゃないと描画が半端になるのでMAX超えしておく
        }
        Info.main.pc.myCoin = saveNowCoin;
        Info.main.pc.totalCoin = saveTotalCoin;
        // The copies overwrite the shared static ItemList tables in place, from index 0 onward.
        this.itemBool.CopyTo(ItemList.itemBool, 0);
        this.itemNum.CopyTo(ItemList.itemNum, 0);
        this.itemMin.CopyTo(ItemList.itemMin, 0);
        this.itemMax.CopyTo(ItemList.itemMax, 0);
        this.itemKnock.CopyTo(ItemList.itemKnock, 0);
        this.itemSp.CopyTo(ItemList.itemSp, 0);
        this.itemSPID.CopyTo(ItemList.itemSPID, 0);
        this.itemSPLV.CopyTo(ItemList.itemSPLV, 0);
        ItemList.e = e;
    }
    /// <summary>
    /// Load restores everything Save wrote except saveHPP, which is only read through GetHPP.
    /// </summary>
    public void Load()
    {
        this.itemBool.CopyTo(ItemList.itemBool, 0);
        this.itemNum.CopyTo(ItemList.itemNum, 0);
        this.itemMin.CopyTo(ItemList.itemMin, 0);
        this.itemMax.CopyTo(ItemList.itemMax, 0);
        this.itemKnock.CopyTo(ItemList.itemKnock, 0);
        this.itemSp.CopyTo(ItemList.itemSp, 0);
        this.itemSPID.CopyTo(ItemList.itemSPID, 0);
        this.itemSPLV.CopyTo(ItemList.itemSPLV, 0);
        ItemList.e = e;
        Info.main.pc.raiseSTR = saveAddSTR;
        Info.main.pc.raiseHP = saveAddHP;
        Info.main.pc.hp = saveNowHP;
        Info.main.pc.myCoin = saveNowCoin;
        Info.main.pc.fullness = saveFullness;
        Info.main.pc.deathType = saveDeathType;
        Info.main.pc.totalTime = saveTotalTime;
        Info.main.pc.totalEXP = saveTotalEXP;
        Info.main.pc.totalCoin = saveTotalCoin;
        Info.main.pc.totalKickass = saveTotalKickass;
        Info.main.pc.totalEat = saveTotalEat;
        Info.main.pc.totalRecovery = saveTotalRecovery;
        Info.main.pc.totalChest = saveTotalChest;
        Info.main.pc.totalWeapon = saveTotalWeapon;
        Info.main.pc.leftMax = saveLeftMax;
        if (okiniKeys != null && okiniValues != null)
        {
            // Uses the shorter array's length so neither array is read past its end; a repeated
            // key would make Add throw.
            int count = Math.Min(this.okiniKeys.Length, this.okiniValues.Length);
            Info.main.pc.okini = new Dictionary<int, float>(count);
            for (var i = 0; i < count; i++)
            {
                Info.main.pc.okini.Add(okiniKeys[i], okiniValues[i]);
                Debug.LogWarning("LOAD お気に入り ItemID=" + okiniKeys[i] + " " + DataBase.dataItem[okiniKeys[i]].name.GetText() + " Time=" + okiniValues[i]);
            }
        }
        else
        {
            // A save written without okini data still gives an empty dictionary rather than null.
            Info.main.pc.okini = new Dictionary<int, float>();
        }
        FillIn.Floor = f;
        Info.left = left;
    }
    public float SaveFullness
    {
        get { return saveFullness; }
    }
    /// <summary>
    /// Save only fills these fields; nothing is written to PlayerPrefs here.
    /// </summary>
    public void Save()
    {
        ItemList.itemBool.CopyTo(this.itemBool, 0);
        ItemList.itemNum.CopyTo(this.itemNum, 0);
        ItemList.itemMin.CopyTo(this.itemMin, 0);
        ItemList.itemMax.CopyTo(this.itemMax, 0);
        ItemList.itemKnock.CopyTo(this.itemKnock, 0);
        ItemList.itemSp.CopyTo(this.itemSp, 0);
        ItemList.itemSPID.CopyTo(this.itemSPID, 0);
        ItemList.itemSPLV.CopyTo(this.itemSPLV, 0);
        this.e = ItemList.e;
        saveAddSTR = Info.main.pc.raiseSTR;
        saveAddHP = Info.main.pc.raiseHP;
        saveNowHP = Info.main.pc.hp;
        saveNowCoin = Info.main.pc.myCoin;
        saveFullness = Info.main.pc.fullness;
        saveDeathType = Info.main.pc.deathType;
        saveTotalTime = Info.main.pc.totalTime;
        saveTotalEXP = Info.main.pc.totalEXP;
        saveTotalCoin = Info.main.pc.totalCoin;
        saveTotalKickass = Info.main.pc.totalKickass;
        saveTotalEat = Info.main.pc.totalEat;
        saveTotalRecovery = Info.main.pc.totalRecovery;
        saveTotalChest = Info.main.pc.totalChest;
        saveTotalWeapon = Info.main.pc.totalWeapon;
        saveLeftMax = Info.main.pc.leftMax;
        saveHPP = Info.main.pc.GetHPP();
        // A Dictionary's Keys and Values enumerate in matching order, so okiniKeys[i] pairs with
        // okiniValues[i].
        okiniKeys = new int[Info.main.pc.okini.Keys.Count];
        Info.main.pc.okini.Keys.CopyTo(okiniKeys, 0);
        okiniValues = new float[Info.main.pc.okini.Values.Count];
        Info.main.pc.okini.Values.CopyTo(okiniValues, 0);
        this.f = FillIn.Floor;
        this.left = Info.left;
    }
}
