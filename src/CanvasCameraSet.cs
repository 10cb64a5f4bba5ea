/*
 * Sets the canvas's world camera to Camera.main on Awake and sets it again in FixedUpdate whenever
 * it is null.
 */
using UnityEngine;

public class CanvasCameraSet : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
    void FixedUpdate()
    {
        if (GetComponent<Canvas>().worldCamera == null)
        {
            GetComponent<Canvas>().worldCamera = Camera.main;
        }

    }
}
