/*
 * Draws one row of the debug item list. UpdateItem maps a row number through
 * ItemControllerLimited.listid to a data ID, shows that ID and its sprite, and paints the row
 * yellow when it is the selected row. ButtonSelect stores the row as selected and redraws every
 * row, which clears the old highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DebugItem : UIBehaviour
{
    [SerializeField]
    private Text uiText;
    [SerializeField]
    private Image uiBackground;
    [SerializeField]
    private Image uiIcon;

    public InfiniteScroll itemctrl;
    public int num;

    private readonly Color[] colors = new[]
    {
        new Color(1.0f, 1.0f, 1.0f, 1.0f),
        new Color(0.9f, 0.9f, 1.0f, 1.0f),
    };

    public void UpdateItem(int count)
    {
        // Inactive rows are skipped and keep their previous num.
        if (!isActiveAndEnabled)
            return;

        num = count;   //今回表示すべき番号を取得

        int id = itemctrl.GetComponent<ItemControllerLimited>().listid[count];   // 表示するnum
        // The ID is zero-padded to three digits, so ID 7 shows as 007.
        uiText.text = id.ToString("000");

        if (itemctrl.GetComponent<ItemControllerLimited>().type == ItemControllerLimited.IconType.player)   // アクセサリー
        {
            // Accessories use sprite sheet 1 at spriteID times 12, so spriteID 3 gives frame 36.
            // Items use sheet 0 at spriteID.
            int frame = DataBase.dataPlayer[id].spriteID * 12;   // コスチューム共通位置
            uiIcon.sprite = DataBase.GetSprite(1, frame);
        }
        else   // アイテム
        {
            int frame = DataBase.dataItem[id].spriteID;
            uiIcon.sprite = DataBase.GetSprite(0, frame);
        }

        if (num == itemctrl.GetComponent<ItemControllerLimited>().selectID)
        {
            uiBackground.color = Color.yellow;
        }
        else
        {
            uiBackground.color = Color.white;
        }
    }

    public void ButtonSelect()
    {
        itemctrl.GetComponent<ItemControllerLimited>().selectID = num;
        itemctrl.AllUpdate();
    }
}
