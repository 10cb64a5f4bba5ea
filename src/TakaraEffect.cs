/*
 * Plays a sparkle burst at this object and then makes it stretch up and fade out. Y scale grows
 * from zero by 5 per second while alpha drops by 0.9 per second, so the object destroys itself
 * after about 1.1 seconds.
 */
using UnityEngine;

public class TakaraEffect : MonoBehaviour
{
    public GameObject KiraKira;
    private float alpha = 1;
    // Use this for initialization
    void Start()
    {
        Debug.LogError("kirakira");
        if (KiraKira)
        {
            GameObject kira = Instantiate(KiraKira);

            // Parenting without keeping world position puts the sparkle at this object's origin.
            // Unparenting then leaves it in place, so it outlives this object.
            kira.transform.SetParent(transform, false);
            kira.transform.SetParent(null);
            Destroy(kira, kira.GetComponent<ParticleSystem>().main.duration + kira.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);
        }

        transform.localScale = new Vector3(transform.localScale.x, 0, transform.localScale.z);

    }

    // Update is called once per frame
    void Update()
    {

        transform.localScale += Vector3.up * Time.deltaTime * 5;

        // The color is set before alpha is lowered, so the first frame draws fully opaque white.
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        alpha -= Time.deltaTime * 0.9f;
        if (alpha < 0)
        {
            Destroy(this.gameObject);
        }
    }
}
