/*
 * Feeds an InfiniteScroll with the player or item ids from DataBase, skipping id 0, and hides
 * slots beyond that count. Awake builds listid and max, OnPostSetupItems sizes the scroll content
 * to hold exactly max items, and ButtonPlayerOK applies the selected entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using static DataBase;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited : UIBehaviour, IInfiniteScrollSetup
{
    public enum IconType
    {
        player,item
    }
    public IconType type;
    [HideInInspector]
    public int selectID = 0;
    [HideInInspector]
    public int max = 30;
    [HideInInspector]
    public List<int> listid = new List<int>();
    /// <summary>
    /// listid follows the enumeration order of the DataBase collection; for example, keys 0, 1, 2,
    /// 5 give listid [1, 2, 5] and max 3.
    /// </summary>
    private void Awake()
    {
        int i = 0;
        if (type == IconType.player)
        {
            foreach (KeyValuePair<int, DataPlayer> d in DataBase.dataPlayer)
            {
                // Default(id=0)はリストに入れない
                if (d.Key == 0) {
                    continue;
                }
                listid.Add(d.Key);
                i++;
            }
        }
        else {
            foreach (KeyValuePair<int, DataItem> d in DataBase.dataItem)
            {
                if (d.Key == 0) {
                    continue;
                }
                listid.Add(d.Key);
                i++;
            }
        }
        max = i;

    }
    /// <summary>
    /// Called by InfiniteScroll after its items exist. The content width becomes itemScale * max
    /// (for example 100 * 3 = 300), and Clamped movement stops the view at both ends.
    /// </summary>
    public void OnPostSetupItems()
    {
        // 更新イベントの追加
        var infiniteScroll =
            this.GetComponent<InfiniteScroll>();
        infiniteScroll.onUpdateItem.AddListener(
            this.OnUpdateItem);
        this.GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

        // 移動範囲の調整
        RectTransform rect = this.GetComponent<RectTransform>();
        Vector2 size = rect.sizeDelta;
        // 移動範囲は、(アイテムの大きさ * アイテムの個数) とする
        size.x = infiniteScroll.itemScale * max;

        rect.sizeDelta = size;
    }


    // 更新イベントの処理（購読者）
    public void OnUpdateItem(
        int itemIndex, GameObject obj)
    {
        // Slot indexes outside 0 to max - 1 are hidden, so the endless list behaves as a finite
        // one.
        if (itemIndex < 0 || itemIndex >= this.max)
            obj.SetActive(false);
        else
        {
            obj.SetActive(true);
            var debugItem = obj.GetComponentInChildren<DebugItem>();
            debugItem.UpdateItem(itemIndex);
        }
    }

    public void ButtonPlayerOK()
    {
        if (type == IconType.player)
        {
            // playerID is stored as the list index plus one, and dbgcharID keeps the index, as
            // Info.LoadPlayerID sets it.
            Info.main.playerID = selectID+1;
            Info.main.SavePlayerID();
            if (Info.main.pc)
            {
                Info.dbgcharID = selectID;
                Info.main.PlayerChange();
            }
        }
        else
        {
            if (Info.main.pc)
            {
                ItemList.main.GetNewItem(listid[selectID],false);
            }
        }
    }

    private void OnEnable()
    {
        if (type == IconType.player)
        {
            selectID = Info.dbgcharID;
        }
        else {
            selectID = Info.dbgitemID;
        }
    }
}
