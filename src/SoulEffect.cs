/*
 * Rising experience pickup: Drop sets its value, it floats upward, and touching the player after
 * 0.1 s grants the experience, plays a sound and spawns a hit effect.
 */
using UnityEngine;

public class SoulEffect : MonoBehaviour
{
    float cnt;
    float exp;
    public GameObject hitEffect;
    // Start is called before the first frame update

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.up * 30 * Time.deltaTime;
        cnt += Time.deltaTime;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Player")
        {
            return;
        }
        if (cnt > 0.1f)
        {
            Info.main.pc.AddEXP((int)exp, true);
            Info.main.SetMessageSel(Message.MessageType.GetSoul, false);
            Sound.PitchUp(7);
            Sound.Play(36, 7, true);
            Destroy(gameObject, 0);
            GameObject effect = Instantiate(hitEffect, transform, false);
            effect.transform.position += Vector3.up * GetComponent<SpriteRenderer>().bounds.size.y / 2;
            // The effect is detached so it outlives this object, whose Destroy takes effect at the
            // end of the frame.
            effect.transform.SetParent(null, true);
            Destroy(effect, 1f);
        }
    }

    public void Drop(float num)
    {
        exp = num;
        // Adds ItemList.main.addexp as a percent bonus; num 10 with addexp 50 gives 15.
        exp += num * (ItemList.main.addexp / 100f);
    }
}
