/*
 * Door trigger that, while the player stands in it, hands its target scene to Info.main.DoorTouch
 * and shows an icon, undoing both on exit. With an effectObj, Start posts the DoorAppear message,
 * hides the sprite, plays the particle effect detached from the door and reveals the sprite 0.3 s
 * later. A door given a time through SetLife counts down only while no fade is running, then
 * clears the touch, plays the effect again and destroys itself 0.3 s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Door : MonoBehaviour
{
    public GameObject effectObj;
    public GameObject icon;
    public NextSceneVer2 nextScene;


    /// <summary>
    /// Set only by SetLife; while false the door never expires.
    /// </summary>
    private bool lifeFlag;
    private float showDelay;
    private float life;


    // Start is called before the first frame update
    void Start()
    {
        if (this.icon)
            this.icon.SetActive(false);

        if (this.effectObj)
        {
            Info.main.SetMessageSel(Message.MessageType.DoorAppear, false);
            this.GetComponent<SpriteRenderer>().enabled = false;
            GameObject effect = Instantiate(this.effectObj, this.transform, false);
            effect.transform.SetParent(null, true);
            // Detached so the effect outlives the door, and destroyed once its emission time plus
            // particle lifetime has passed.
            Destroy(effect, effect.GetComponent<ParticleSystem>().main.duration + effect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);
        }

        showDelay = 0.3f;
    }

    // Update is called once per frame
    void Update()
    {
        if (showDelay > 0)
        {
            showDelay -= Time.deltaTime;

            if (showDelay <= 0)
            {
                this.GetComponent<SpriteRenderer>().enabled = true;
            }
        }

        // The sprite reveal above still runs during a fade; only the lifetime countdown pauses.
        if (Info.main.GetFade())
            return;

        if (this.life > 0 && this.lifeFlag == true)
        {
            this.life -= Time.deltaTime;

            if (this.life <= 0)
            {
                this.icon.SetActive(false);
                Info.main.DoorTouch(false, null);

                GameObject effect = Instantiate(this.effectObj, this.transform, false);
                effect.transform.SetParent(null, true);
                Destroy(effect, effect.GetComponent<ParticleSystem>().main.duration + effect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);

                Destroy(this.gameObject, 0.3f);
            }

        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Once a timed door has expired, touches are ignored so the door being removed is not
        // reported to Info again.
        if (this.life <= 0 && this.lifeFlag == true)
            return;

        if (collision.tag == "Player")
        {
            Info.main.DoorTouch(true, this.nextScene);

            if (this.icon)
                if (!this.icon.activeInHierarchy)
                    this.icon.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (this.life <= 0 && this.lifeFlag == true)
            return;

        if (collision.tag == "Player")
        {
            if (this.icon)
                if (this.icon.activeInHierarchy)
                    this.icon.SetActive(false);

            Info.main.DoorTouch(false, null);
        }
    }

    public void SetLife( float time )
    {
        this.lifeFlag = true;
        this.life = time;
    }

}
