/*
 * Implements an on-screen button that fires eventDown on press and eventUp on release, driven by
 * pointer events or by any of its key codes. On press it shows spritePush and lowers downImage by
 * downSize. Down and Up both reset a timer and set state to 1; Update keeps the pushed look until
 * Up has set initSpriteFlag and 0.05 s have passed, then restores the idle sprite. The release
 * partner lets a press slide between two buttons. InactiveSet greys the button and blocks all
 * input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ActionButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Replaces the idle sprite at runtime; while the pushed sprite is showing (state 1), Update
    /// applies the new sprite when it restores the idle look.
    /// </summary>
    public void ChangeInitSprite(Sprite sprite)
    {
        initSprite = sprite;
        if(state != 1)
            GetComponent<Image>().sprite = initSprite;
    }

    bool inactive;

    /// <summary>
    /// Deactivating clears push without invoking eventUp, so a later Up returns early;
    /// initSpriteFlag and the zeroed timer let Update restore the idle sprite 0.05 s later.
    /// </summary>
    public void InactiveSet(bool flag)
    {
        inactive = flag;
        if (inactive)
        {
            GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            foreach (Transform child in transform)
            {
                if (child.GetComponent<Image>())
                {
                    child.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);

                }
            }

            animeCnt = 0;
            initSpriteFlag = true;
            push = false;
        }
        else
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
            foreach (Transform child in transform)
            {
                if (child.GetComponent<Image>())
                {
                    child.GetComponent<Image>().color = new Color(1, 1, 1, 1);

                }
            }
        }
    }

    public void OnPointerDown(PointerEventData _data)
    {
        if (inactive)
        {
            return;
        }

        // GetPersistentEventCount counts only listeners assigned in the inspector, so a button
        // without one ignores presses; first marks this button as the one the pointer went down
        // on.
        if (eventDown.GetPersistentEventCount() > 0)
        {
            Down();
            first = true;
        }
    }

    public void OnPointerUp(PointerEventData _data)
    {
        if (inactive)
        {
            return;
        }
        // Pointer-up goes to the button first pressed; if the press slid onto the partner, this
        // one is already up, so the partner is released instead and both first flags are cleared.
        if (push == false)
        {
            if (release != null)
            {
                release.Up();
                release.SetFirst(false);
                first = false;
            }
            return;
        }

        if (release != null)
        {
            release.SetFirst(false);
        }

        first = false;

        Up();
    }

    public void OnPointerEnter(PointerEventData _data)
    {
        if (inactive)
        {
            return;
        }

        if (release == null)
        {
            return;
        }

        // Entering while this button or its partner holds the original press moves the press here:
        // this button goes down and the partner goes up, and Up ignores the partner if it was not
        // pushed.
        if (release.GetFirst() || first)
        {
            Down();
            release.Up();
        }
    }

    public void OnPointerExit(PointerEventData _data)
    {
        if (inactive)
        {
            return;
        }
    }

    private void SetFirst(bool value)
    {
        first = value;
    }

    private bool GetFirst()
    {
        return first;
    }

    private float animePushSP = 12f;
    public UnityEvent eventDown;
    public UnityEvent eventUp;
    public KeyCode[] key;
    public Sprite spritePush;
    /// <summary>
    /// Partner a press can slide onto; when null, sliding and the release redirect in OnPointerUp
    /// are off.
    /// </summary>
    public ActionButton release;
    /// <summary>
    /// Distance in anchored-position units that downImage drops while pushed.
    /// </summary>
    public int downSize;
    public Image downImage;

    private float animeCnt;
    /// <summary>
    /// 0 shows the idle look; 1 shows the pushed sprite until Update clears it.
    /// </summary>
    private int state;

    private bool push;
    private bool first;
    private bool initSpriteFlag;
    private Sprite initSprite;
    private Vector3 downPos;


    void Start()
    {
        initSprite = GetComponent<Image>().sprite;

        if (downImage)
        {
            downPos = downImage.gameObject.GetComponent<RectTransform>().anchoredPosition3D;
        }
    }

    void Update()
    {
        // Only the first key with a down or up event this frame is handled because of the breaks;
        // key-down needs an inspector listener like a pointer press, and key-up always calls Up,
        // which ignores a button that is not pushed.
        foreach (KeyCode k in key)
        {
            if (Input.GetKeyDown(k) && eventDown.GetPersistentEventCount() > 0)
            {

                if (inactive)
                {
                    break;
                }
                Down();
                break;
            }
            else if (Input.GetKeyUp(k))
            {
                if (inactive)
                {
                    break;
                }
                Up();
                break;
            }
        }

        animeCnt += Time.unscaledDeltaTime;

        if (state == 1)
        {
            if (downImage)
            {
                downImage.gameObject.GetComponent<RectTransform>().anchoredPosition3D = downPos + Vector3.down * downSize;
            }
            GetComponent<Image>().sprite = spritePush;

            // The pushed look lasts at least 0.05 s even for a tap, e.g. Down then Up 0.02 s later
            // restores the idle sprite 0.05 s after Up, since Up resets animeCnt; while held,
            // initSpriteFlag is false and the sprite stays.
            if (animeCnt > 0.05f && initSpriteFlag)
            {
                state = 0;
                GetComponent<Image>().sprite = initSprite;

                if (downImage)
                {
                    downImage.gameObject.GetComponent<RectTransform>().anchoredPosition3D = downPos;
                }
            }
        }
    }

    public void Down()
    {
        animeCnt = 0;
        state = 1;
        eventDown.Invoke();
        // Keeps the pushed sprite showing until Up sets the flag back.
        initSpriteFlag = false;
        push = true;
    }

    public void Up()
    {
        // Up acts only after a Down, so eventUp fires at most once per press.
        if (push == false)
        {
            return;
        }
        animeCnt = 0;
        state = 1;
        eventUp.Invoke();
        initSpriteFlag = true;
        push = false;
    }
}
