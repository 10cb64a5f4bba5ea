/*
 * Animates a UI Image through a sprite sequence. It plays forward to open and backward to close,
 * and shows the linked data object only while fully open. SetRoll sets the open flag and activates
 * this object first if it is inactive. Update then moves a time counter forward or back with
 * unscaled time, so it still runs when the time scale is zero, and picks the frame from that
 * counter. Awake copies the frames from the SpriteArray, so sprite must be assigned before this
 * object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Roll2 : MonoBehaviour
{
    public SpriteArray sprite;
    private Sprite[] roll;
    public GameObject data;

    public float animeSpeedRate = 1;

    /// <summary>
    /// Frames per second of the animation: the DataBase base rate times animeSpeedRate, e.g. a base
    /// of 10 with a rate of 2 gives 20.
    /// </summary>
    float animeSP
    {
        get
        {
            return DataBase.baseRollSP * animeSpeedRate;
        }
    }

    bool open;

    /// <summary>
    /// Unscaled seconds into the animation; the frame index is cnt * animeSP.
    /// </summary>
    float cnt;

    float waitCnt;

    bool first;
    bool close;

    void Awake()
    {
        roll = new Sprite[sprite.sprite.Length];

        int i = 0;
        foreach (Sprite frame in sprite.sprite)
        {
            roll[i] = frame;
            i++;
        }

        GetComponent<Image>().sprite = roll[0];
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Update()
    {
        if (open)
        {
            if (GetComponent<Image>().enabled == false)
            {
                GetComponent<Image>().enabled = true;
            }

            if (cnt * animeSP < roll.Length - 1)
            {
                cnt += Time.unscaledDeltaTime;
            }
            else
            {
                // Pins the counter to exactly the last frame, e.g. 8 frames at 20 per second caps
                // cnt at 7 / 20 = 0.35 s.
                cnt = (roll.Length - 1)/animeSP;
                if (data.activeInHierarchy == false)
                {
                    if(GetComponent<Key2>())
                        GetComponent<Key2>().enabled = true;
                    data.SetActive(true);
                }
            }
        }
        else
        {
            if (data.activeInHierarchy)
            {
                data.SetActive(false);
            }
            // If the counter is already zero, the object stays active on the first frame instead
            // of switching itself off.
            if (cnt * animeSP > 0)
            {
                cnt -= Time.unscaledDeltaTime;
                // Rewinding past zero hides the image and deactivates the object, which stops
                // Update until SetRoll turns it on again.
                if (cnt < 0)
                {
                    cnt = 0;
                    GetComponent<Image>().enabled = false;
                    gameObject.SetActive(false);
                }
            }
        }

        // The modulo keeps the index in range; because cnt is clamped above, it never passes the
        // last frame.
        GetComponent<Image>().sprite = roll[(int)(cnt * animeSP) % roll.Length];
    }

    public void SetRoll(bool isOpen)
    {
        // A call with the state already set returns before the sound plays.
        if(open == isOpen)
        {
            return;
        }

        Sound.Play(28, 3);

        // Closing a roll that is already inactive does nothing more.
        if (isOpen == false && !gameObject.activeInHierarchy)
        {
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            first = true;
            gameObject.SetActive(true);
        }

        if (isOpen)
        {
            // The content is hidden as opening starts; Update shows it again only after the last
            // frame.
            if (data)
            {
                data.gameObject.SetActive(false);
            }
        }
        else
        {
            // Key2 is switched off at the start of closing and back on only once the roll is fully
            // open.
            if(GetComponent<Key2>())
                GetComponent<Key2>().enabled = false;
        }
        open = isOpen;
    }
}
