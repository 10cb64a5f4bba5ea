/*
 * Each frame turns this object's SpriteMask off while Info.main reports the menu open, and back on
 * otherwise.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Info.main.IsMenu == true)
        {
            GetComponent<SpriteMask>().enabled = false;
        }
        else
        {
            GetComponent<SpriteMask>().enabled = true;
        }
    }
}
