/*
 * Moves one object of the falling sequence upward every frame and reacts once to the player's
 * trigger. A chest rolls an item from chestItemNum by chestItemRate and opens. A finish object
 * sets FallMain.isWhite. Any other object lets the player pass through and deals ratio percent of
 * max HP.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FallBody : MonoBehaviour
{
    public float ratio = 10f;
    public bool chest;
    public bool finish;

    public Sprite chestOpen;
    public GameObject effect;

    public int[] chestItemNum;
    public float[] chestItemRate;

    private TempParam tempParam;

    private bool isHit;
    public float sp = 200f;     //100の方が気持ちいい

    void Start()
    {
        // Random.Range with ints excludes 5, so the speed becomes 200 to 240 in steps of 10.
        sp += UnityEngine.Random.Range(0, 5) * 10;
    }

    void Update()
    {
        transform.position += Vector3.up * Time.deltaTime * sp;
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (isHit)
            return;

        if (collision.gameObject.tag=="Player")
        {
            isHit = true;

            if(chest)
            {
                int item = chestItemNum[Choice.GetChoice(chestItemRate)];

                if (ItemEffect.CheckBagPack(item))
                {
                    Info.main.SetMessageSel(Message.MessageType.PackTooFull, true);
                    // isHit stays true, so a chest met with a full pack is never opened later.
                    return;
                }

                GetComponent<SpriteRenderer>().sprite = chestOpen;

                ItemEffect.GetSound(item);
                ItemEffect.GetItem(item, effect, gameObject, tempParam);
            }
            else if (finish)
            {
                FallMain.isWhite = true;
            }
            else
            {
                collision.gameObject.GetComponent<CharBase>().isThrough = true;

                int damage = (int)(collision.gameObject.GetComponent<CharBase>().GetHpMax() * (ratio / 100f));

                // Damage has a floor of 1. Max HP 50 with ratio 10 gives 5, while max HP 5 gives
                // 0, which becomes 1.
                if (damage <= 0)
                    damage = 1;

                collision.gameObject.GetComponent<CharBase>().Damage(
                    gameObject, damage, 1, 1f, false);
            }
        }
    }
}
