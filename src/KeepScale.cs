/*
 * Holds the object's world scale at the value it had at Start by correcting its local scale each
 * frame, after other scripts' LateUpdate.
 */
using UnityEngine;
[DefaultExecutionOrder(1000)]

public class KeepScale : MonoBehaviour
{
    public bool xAbs;
    private Vector3 defaultScale = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        defaultScale = transform.lossyScale;
        if (xAbs)
        {
            // With xAbs, a parent flip that makes world x negative still yields a positive world
            // x.
            defaultScale = new Vector3(Mathf.Abs(defaultScale.x), defaultScale.y, defaultScale.z);
        }
    }

    void LateUpdate()
    {
        Vector3 worldScale = transform.lossyScale;
        Vector3 localScale = transform.localScale;
        // Dividing by the world scale cancels the parents' scale; e.g. local 1, world 2, default 1
        // gives local 0.5, so world scale returns to 1.
        transform.localScale = new Vector3(localScale.x / worldScale.x * defaultScale.x, localScale.y / worldScale.y * defaultScale.y, localScale.z / worldScale.z * defaultScale.z);
    }
}
