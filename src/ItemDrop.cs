/*
 * Dropped item pickup: Start loads the sprite animation for tempID, so tempID must be set before
 * the first frame, as Gold does right after Instantiate. When the player touches it, a full pack
 * leaves it in place with a message; otherwise the item is granted, an effect and a type-based
 * sound play, and the pickup is destroyed.
 */
using UnityEngine;

[DefaultExecutionOrder(201)]
public class ItemDrop : MonoBehaviour
{
    public int tempID;
    public GameObject hitEffect;

    [HideInInspector]
    public TempParam tempParam;
    [HideInInspector]
    public string log;

    private float coinCnt;

    void SetTempData(DataBase.DataItem temp)
    {
        // Reads DataBase.dataItem[tempID] directly rather than the passed entry.
        GetComponent<SpriteAnimation>().SetSprite(DataBase.dataItem[tempID].GetSpriteAnime());
    }

    void Awake()
    {

    }

    void Start()
    {
        this.SetTempData(DataBase.dataItem[this.tempID]);
    }

    void Update()
    {
        coinCnt += Time.deltaTime;



    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Player")
            return;

        if (ItemEffect.CheckBagPack(this.tempID))
        {
            Info.main.SetMessageSel(Message.MessageType.PackTooFull,true);
            return;
        }


        ItemEffect.GetItem2(this.tempID, this.tempParam);

        GameObject effect = Instantiate(hitEffect, transform, false);
        // Raises the effect by half the sprite's height before detaching it.
        effect.transform.position += Vector3.up * GetComponent<SpriteRenderer>().bounds.size.y / 2;
        effect.transform.SetParent(null, true);
        Destroy(effect, 2);

        switch ((ItemEffect.Type)DataBase.dataItem[this.tempID].type)
        {
            //回復,食品
            case ItemEffect.Type.Food:
            case ItemEffect.Type.Recovery:
                Sound.Play(35, 2, true);
                break;

            //武器
            case ItemEffect.Type.Weapon:
                Sound.Play(37, 2, true);
                break;

            //その他
            default:
                Sound.Play(8, 2, true);
                break;
        }

        Destroy(this.gameObject);

        // Destroy only takes effect at the end of the frame, so the log is still written.
        if (this.log != "")
            Chest.logGetItem = "取得アイテム情報:ソース=敵からドロップ:\n" + this.log;

    }

}
