/*
 * A grave that rises from the ground, stays for 10 seconds, sinks back and destroys itself. Start
 * records the resting position, lowers the grave 16 units, sets its sprite and message text, and
 * starts Move. Osonae works only once: it spawns a soul carrying an experience amount and turns
 * the collider off for 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Grave : MonoBehaviour
{
    public GameObject soul;

    public Sprite[] sprite;

    public Text username;

    public InfoMessage mes;
    public string text;
    public GameObject dust;

    public bool isOsonae;
    private bool isGiftEXP;

    private Vector3 pos;
    private float y;

    public int index;

    public void Osonae()
    {
        if (isGiftEXP)
            return;

        isGiftEXP = true;

        float baseExp = 2f;
        float floorRate = 1.5f;
        // With FillIn.f, baseEnemyRateEXP and baseEnemyRate all equal to 1, the amount is (2 +
        // 2*1*1.5*1)*1 = 5.
        float exp = (baseExp + baseExp * FillIn.f * floorRate * DataBase.baseEnemyRateEXP)
            * DataBase.baseEnemyRate;

        GameObject soulObj = Instantiate(soul, transform, false);
        // The soul is detached with its world position kept, so destroying the grave does not take
        // the soul with it.
        soulObj.transform.SetParent(null, true);
        soulObj.transform.position += Vector3.up * 45;
        soulObj.GetComponent<SoulEffect>().Drop(exp);

        Destroy(soulObj, 20f);

        StartCoroutine(ThroughTime());
    }

    IEnumerator ThroughTime()
    {
        GetComponent<BoxCollider2D>().enabled = false;

        yield return new WaitForSeconds(2f);

        GetComponent<BoxCollider2D>().enabled = true;
    }

    void Start()
    {
        pos = transform.position;
        transform.position += Vector3.down * 16;
        // index must be within the sprite array.
        GetComponent<SpriteRenderer>().sprite = sprite[index];
        mes.mes.mainText = text;
        mes.mes.settingLanguage[0].text = text;
        StartCoroutine(Move());
    }

    void Update()
    {
    }

    IEnumerator Move()
    {
        GameObject effect = Instantiate(
            dust, transform.parent, false);
        effect.transform.localScale = new Vector3(2f, 2f, 2f);
        effect.transform.position = pos;
        Destroy(effect, 4f);

        y = 32f / 2;
        while (true)
        {
            // At 8 units per second the 16-unit rise takes 2 seconds. The exact end position is
            // set before the break, so the grave settles at pos.
            y -= Time.deltaTime * 8f;
            if (y <= 0)
            {
                y = 0;
                transform.position = pos + Vector3.down * y;
                break;
            }
            transform.position = pos + Vector3.down * y;
            yield return null;
        }

        yield return new WaitForSeconds(10f);

        GameObject effect2 = Instantiate(
            dust, transform.parent, false);
        effect2.transform.localScale = new Vector3(2f, 2f, 2f);
        effect2.transform.position = pos;
        Destroy(effect2, 4f);

        y = 0f;
        while (true)
        {
            y += Time.deltaTime * 8f;
            if (y >= 32f / 2)
            {
                y = 32f / 2;
                transform.position = pos + Vector3.down * y;
                break;
            }
            transform.position = pos + Vector3.down * y;
            yield return null;
        }

        Destroy(gameObject);
    }
}
