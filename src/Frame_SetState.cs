/*
 * Sets or clears state bits and turns the combined frame state into Time.timeScale. SetFrameState
 * starts from the superCool setting. The cool, stop, fade and gameover bits then override that
 * speed in turn, and the indicator images are updated to match.
 */
using UnityEngine;

public partial class Frame : MonoBehaviour
{
    public static void SetWaitState(WaitState state,bool on)
    {
        if (on)
        {
            waitState |= state;
        }
        else
        {
            // Clearing ANDs with the complement, so the other bits are untouched. Clearing a bit
            // that is not set changes nothing.
            waitState &= ~state;   // Reverse
        }
    }

    public static void SetFrameState(FrameState state, bool on)
    {
        if (on)
        {
            frameState |= state;
        }
        else
        {
            frameState &= ~state;   // Reverse
        }

        if(Info.main.superCool.isOn)
        {
            float rate = 0.2f;

            if (Info.main.isNormalMode)
            {
                rate = 0f;
            }
            // These difficultyVol checks come after isNormalMode and replace its value when
            // difficultyVol is 0, 1 or 2. For example, difficultyVol 1 gives 0.2.
            if (Info.difficultyVol == 0)
            {
                rate = 0f;
            }
            if (Info.difficultyVol == 1)
            {
                rate = 0.2f;
            }
            if (Info.difficultyVol == 2)
            {
                rate = 1f;
            }

            frameRate = rate;
        }
        else
        {
            frameRate = 1f;
        }

        bool showSpeed = false;

        // With cool set, the speed returns to 1. While debug speed is on and the player is active,
        // it becomes debugSPRateTweenCnt instead.
        if ((frameState & FrameState.cool) == FrameState.cool)
        {
            if (!Player.debugSPRate)
            {
                frameRate = 1f;
            }
            else
            {
                if (Info.main.pc.isActiveAndEnabled)
                {
                    frameRate = 1f * Player.debugSPRateTweenCnt;

                    showSpeed = true;
                }
            }

            Info.main.SuperCoolImage.SetActive(false);
        }
        else
        {
            if (Info.main.superCool.isOn)
            {
                Info.main.SuperCoolImage.SetActive(true);

                if (Info.difficultyVol == 2)   // 簡単はペリフォを見せない
                {
                    Info.main.SuperCoolImage.SetActive(false);
                }
            }
            else
            {
                Info.main.SuperCoolImage.SetActive(false);
            }
        }
        // This runs when a different bit is cleared while cool stays set, and it resets the debug
        // speed values.
        if ((frameState & FrameState.cool) == FrameState.cool && !on)   // 念のため
        {
            showSpeed = false;
            Player.debugSPRateTweenCnt = 1f;
            Player.debugSPRate = false;
            Player.debugSPRateCnt = 0f;
        }

        if ((frameState & FrameState.stopSub) == FrameState.stopSub 
            || (frameState & FrameState.stop) == FrameState.stop 
            || (frameState & FrameState.fade) == FrameState.fade)
        {
            showSpeed = false;
            frameRate = 0f;
        }
        // This check runs last, so gameover overrides every other bit with half speed.
        if ((frameState & FrameState.gameover) == FrameState.gameover)
        {
            showSpeed = false;
            frameRate = 0.5f;
        }

        if (showSpeed)
        {
            // The indicator's alpha is half the speed above 1, so a tween value of 1.6 gives 0.3.
            Info.main.speedImage.color = new Color(
                1f, 1f, 1f, (Player.debugSPRateTweenCnt - 1f) * 0.5f);
        }
        else
        {
            Info.main.speedImage.color = new Color(
                1f, 1f, 1f, 0f);
        }

        Time.timeScale = frameRate;   // ゲーム自体のスピード
    }
}
