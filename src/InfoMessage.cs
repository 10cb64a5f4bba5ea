/*
 * Message sign the player can stand in: it shows an icon while occupied and shows the localized
 * text through Info.main.SetMessage. Ordinary signs report InfoTouch and show the text each frame
 * Key2.GetKeyU returns true; with isHaka the text shows once per entry without a key and InfoTouch
 * is not used.
 */
using UnityEngine;

[DefaultExecutionOrder(500)]
public class InfoMessage : MonoBehaviour
{
    public StringLocalize mes;
    public GameObject icon;
    public bool isHaka;

    private bool isIn;

    // Start is called before the first frame update
    void Start()
    {
        if (this.icon)
            this.icon.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // While Info.actDont is set nothing shows, and a grave's pending message waits until the
        // flag clears.
        if (Info.actDont)
            return;

        if (isIn)
        {
            if (!isHaka)
            {
                if (this.GetComponent<Key2>().GetKeyU())
                {
                    Info.main.SetMessage(this.mes.GetText(), true, 1.5f);
                }
            }
            else
            {
                Info.main.SetMessage(this.mes.GetText(), true, 1.5f);
                this.isIn = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
            return;

        if (this.icon)
            this.icon.SetActive(true);

        if (!this.isHaka)
            Info.main.InfoTouch(true);


        this.isIn = true;
    }


    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag != "Player")
            return;

        if (!this.isHaka)
            Info.main.InfoTouch(false);

        if (this.icon)
            this.icon.SetActive(false);

        this.isIn = false;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag != "Player")
            return;
    }

}
