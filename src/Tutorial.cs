/*
 * Shows a tutorial panel the first time the player enters this trigger or On is called. It closes
 * after a 1.4-second unscaled delay, once the panel's Key2 reports GetKeyAll. While the panel is
 * open, every Key2 that was enabled at opening, except mainKey, is switched off. The static active
 * list keeps them so that closing can switch them back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Order 201 makes Update run after scripts on the default order 0 each frame.
/// </summary>
[DefaultExecutionOrder(201)]
public class Tutorial : MonoBehaviour
{
    public Roll2 roll;

    public bool isEnemy;
    public bool isHungry;
    public bool isMenu;
    public bool isSuperCool;
    public Key2 mainKey;

    public UnityEvent eventStart;
    public UnityEvent eventEnd;
    bool oneTime;
    float closeDelay = 1.4f;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Static, so it is shared by all Tutorial instances; each opening replaces it.
    /// </summary>
    static List<Key2> active = new List<Key2>();
    // Update is called once per frame
    void Update()
    {

        if (oneTime)
        {
            // The close countdown only starts once On has run.
            closeDelay -= Time.unscaledDeltaTime;
        }

        if (closeDelay < 0 && roll && roll.GetComponent<Key2>().GetKeyAll())
        {
            roll.SetRoll(false);

            print("閉じた " + active.Count);
            if (eventEnd != null)
            {
                eventEnd.Invoke();
            }
            foreach (var key in active)
            {
                print(key.name);
                if (mainKey == key)
                {
                    continue;
                }
                key.enabled = true;
            }


            if (Info.main.IsMovie)
            {
                Info.main.IsTutorial = false;
            }
            else
            {
                Info.main.IsTutorial = false;
            }

            if (isMenu)
            {
                Info.main.isTutorial1 = false;
            }
        }
    }
    public void On()
    {
        // Each instance opens at most once; later triggers do nothing.
        if (oneTime) return;

        // Asks Title to reload its localized texts on its next Update.
        Title.isTextUpdate = true;
        oneTime = true;


        if (roll)
        {
            if (Info.main.IsMovie)
            {
                Info.main.IsTutorial = true;
            }
            else
            {
                Info.main.IsTutorial = true;
            }

            roll.SetRoll(true);
        }

        // These flags, and isTutorial1 on closing, are the ones Title.Start sets true.
        if (isEnemy)
        {
            Info.main.isTutorial3 = false;
        }

        if (isHungry)
        {
            Info.main.isTutorial2 = false;

            Info.main.pc.SetHungry();

        }

        if (isSuperCool)
        {
            Info.main.superCool.isOn = true;
            Frame.SetFrameState(Frame.FrameState.cool, false);
        }

        if (eventStart != null)
        {
            eventStart.Invoke();
        }

        if (roll)
        {

            //
            //残す　キーボードON　OFF
            //
            active = Key2.GetEnable();

            print("@@ " + active.Count);
            foreach (var key in active)
            {
                print(key.name);
                if (mainKey == key)
                {
                    continue;
                }
                key.enabled = false;
            }
        }

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player") return;

        On();
    }
}
