/*
 * Snaps the RectTransform to pos every time the object is enabled; execution order 1 places its
 * callbacks after default-order scripts.
 */
using UnityEngine;

[DefaultExecutionOrder(1)]
public class CanvsPositon : MonoBehaviour {


    public Vector3 pos;

	// Use this for initialization
	void Start () {


    }
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnEnable()
    {
        GetComponent<RectTransform>().anchoredPosition3D = pos;
    }

}
