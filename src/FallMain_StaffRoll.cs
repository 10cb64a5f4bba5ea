/*
 * Plays the staff roll and returns to the title. WhiteFade whitens the screen, removes the finish
 * object and the player while the screen is white, clears the screen and hands off to EndRoll.
 * EndRoll scrolls the roll until the end marker reaches the canvas middle, waits for a key, shows
 * the result, then waits again before resetting data and loading the Logo scene. Fade is a
 * separate path that scrolls until the roll passes y 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class FallMain
{
    // Staff Roll
    IEnumerator WhiteFade()
    {
        Info.main.IsStaffRoll = true;   // 他のキーをBlock
        Info.main.IsMovie = true;
        change.SetSkip(true);

        // Clearing the cool bit makes Frame recompute Time.timeScale.
        Frame.SetFrameState(Frame.FrameState.cool, false);  //トグル表示なしゲーム停止

        float alpha = 0f;
        Color color;

        while (true)
        {
            // Alpha climbs by deltaTime / 0.3, so the fade takes about 0.3 seconds. It is clamped
            // before being applied, so the loop ends on a fully white frame.
            alpha += Time.deltaTime / 0.3f;

            if (alpha >= 1f)
            {
                alpha = 1f;
            }

            color = new Color(1f, 1f, 1f, alpha);
            fadeImage.color = color;

            if (alpha >= 1f)
            {
                break;
            }

            yield return null;
        }

        // These run only while the screen is fully white, so the removal is hidden.
        Destroy(lastObj);

        Info.main.pc.gameObject.SetActive(false);

        while (true)
        {
            alpha -= Time.deltaTime / 0.3f;

            if (alpha <= 0f)
            {
                alpha = 0f;
            }

            color = new Color(1f, 1f, 1f, alpha);
            fadeImage.color = color;

            if (alpha <= 0f)
            {
                break;
            }

            yield return null;
        }

        StartCoroutine(EndRoll());
    }




    public static bool isWhite;

    IEnumerator EndRoll()
    {
        var markerRect = endMarker.GetComponent<RectTransform>();

        while (true)
        {
            if (Info.main.notBoundKeyD)
            {
                // While notBoundKeyD is set, the roll moves at 140 units per second instead of 20.
                endroll.transform.localPosition += Vector3.up * Time.deltaTime * 140;
            }
            else
            {
                endroll.transform.localPosition += Vector3.up * Time.deltaTime * 20;
            }





            Vector3[] markerCorners = new Vector3[4];
            markerRect.GetWorldCorners(markerCorners);


            Vector3[] canvasCorners = new Vector3[4];
            endrollCanvas.GetWorldCorners(canvasCorners);


            // Unity returns corners as bottom-left, top-left, top-right and bottom-right, so
            // averaging indices 1 and 3 gives a rect's vertical center. The roll stops when the
            // marker's center rises above the canvas's center.
            if ((markerCorners[3].y + markerCorners[1].y) / 2f > (canvasCorners[3].y + canvasCorners[1].y) / 2f)
            {
                break;
            }

            yield return null;
        }

        Info.main.IsMovie = false;
        change.SetSkip(false);

        while (true)
        {
            if (GetComponent<Key2>().GetKeyAll())
            {
                // The extra frame means the next wait first checks keys on a later frame than this
                // one.
                yield return null;
                break;
            }

            yield return null;
        }

        // 次のシーンへ

        Info.main.IsStaffRoll = false;

        Info.main.IsResult = true;

        Info.main.pc.deathType = Message.MessageType.Clear;
        Info.main.rollResult.GetComponent<Roll2>().SetRoll(true);
        Info.main.rollResult.GetComponent<Result>().isEndRoll = true;

        Sound.Stop(0);

        while (true)
        {
            if (GetComponent<Key2>().GetKeyAll())
            {
                print("END");

                Info.main.nextScene.nextScene = SceneCtrl.SceneType.Logo;
                Info.main.nextScene.SetNextScene();

                Info.main.DoorTouch(true, Info.main.nextScene);
                Info.main.DoorEnter(false);

                Result.isAdsShow = false;

                Info.main.IsMovie = false;

                // The data reset and the save run only after the second key press, on the result
                // screen.
                Info.main.DataInit();
                Info.main.DeletePlayerData();
                Info.main.DeleteFallFlag();
                Info.main.InitPlayerID();
                Info.main.SavePoint();

                break;
            }

            yield return null;
        }
        print("ENSSD");
    }


    public IEnumerator Fade(bool whiteFirst)
    {
        Info.main.IsMovie = true;
        change.SetSkip(true);
        print("Fade");

        float alpha = 0f;
        Color color;

        while (true)
        {
            alpha += Time.deltaTime / 1.3f;

            if (alpha >= 1f)
            {
                alpha = 1f;
            }

            if (whiteFirst)
            {
                color = new Color(1, 1, 1, alpha);
            }
            else
            {
                color = new Color(0, 0, 0, alpha);
            }
            fadeImage.color = color;

            if (alpha >= 1f)
            {
                break;
            }

            yield return null;
        }

        if (whiteFirst)
        {
            while (true)
            {
                alpha -= Time.deltaTime / 1.3f;

                if (alpha <= 0f)
                {
                    alpha = 0f;
                }

                // Alpha stays at 1 while the color runs from white to black. This leaves the
                // screen black, the same end state as the path where whiteFirst is false.
                color = new Color(alpha, alpha, alpha,1);
                fadeImage.color = color;

                if (alpha <= 0f)
                {
                    break;
                }

                yield return null;
            }
        }



        


        while(true)
        {
            if (Info.main.notBoundKeyD)
            {
                endroll.transform.localPosition += Vector3.up * Time.deltaTime * 140;
            }
            else
            {
                endroll.transform.localPosition += Vector3.up * Time.deltaTime * 20;
            }

            if (endroll.transform.localPosition.y > 0)
            {
                break;
            }

            yield return null;
        }

        // This is a realtime wait, so it lasts 1.5 seconds even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1.5f);

        // 次のシーンへ
        Info.main.nextScene.nextScene = SceneCtrl.SceneType.Logo;
        Info.main.nextScene.SetNextScene();

        Info.main.DoorTouch(true, Info.main.nextScene);
        Info.main.DoorEnter(false);

        Result.isAdsShow = false;

        Info.main.IsMovie = false;

        Info.main.DataInit();
        Info.main.DeletePlayerData();

        Info.main.InitPlayerID();

        yield break;
    }
}
