/*
 * Slides the object in from farstPos to keepPos with iTween, holds it for waitTime, then slides it
 * out to lastPos and optionally destroys it.
 */
using UnityEngine;

public class MoveInOut : MonoBehaviour
{
    public float waitTime = 0.5f;
    public float inSpeed = 0.2f;
    public float outSpeed = 0.2f;
    public Vector3 farstPos;
    public Vector3 keepPos;
    public Vector3 lastPos;
    public bool outDestroy = true;

    float time;
    bool lastFlag;

    // Start is called before the first frame update
    void Start()
    {
        transform.position = farstPos;
        iTween.MoveTo(
           gameObject,
           iTween.Hash(
               "path", new Vector3[] { farstPos, keepPos },
               "time", inSpeed,
               "isLocal", true,
               "easetype", iTween.EaseType.easeInCubic
               )
         );
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // Fires once, after the in-move (inSpeed) plus waitTime; e.g. 0.2 + 0.5 means 0.7 s after
        // Start; lastFlag stops the tween from restarting every frame.
        if (time > inSpeed + waitTime && lastFlag == false)
        {
            lastFlag = true;
            iTween.MoveTo(
              gameObject,
              iTween.Hash(
     "path", new Vector3[] { keepPos, lastPos },
                  "time", outSpeed,
               "isLocal", true,
               "easetype", iTween.EaseType.easeOutCubic
               )
         );
            if (outDestroy)
            {
                // The delay matches the out-move time, so the object is removed as it arrives.
                Destroy(gameObject, outSpeed);
            }
        }
    }
}
