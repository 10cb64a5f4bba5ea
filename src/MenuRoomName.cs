/*
 * Shows a room-name banner that rolls in on Awake. Start then waits 6 real seconds, rolls it out,
 * and destroys the object 4 seconds later. SetType clones the template that matches type under
 * roll.data. Floor shows the floor number in every language; boss shows plain "???" text. type is
 * hidden from the Inspector, so code must set it before calling SetType.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MenuRoomName : MonoBehaviour
{
	public TextLocalize floor;
	public TextLocalize shop;
	public TextLocalize inn;
	public GameObject text;

	[HideInInspector]
	public NameType type;

	GameObject txtobj;
	Roll2 roll;

	public enum NameType{
		floor,
		shop,
		inn,
		boss
	}

	void Awake()
	{
		roll = GetComponent<Roll2> ();
		roll.SetRoll (true);
	}
	void Start() {
		StartCoroutine (First ());
	}

	public void SetType(){
		switch (type) {
		case NameType.floor:
			txtobj = Object.Instantiate (floor.gameObject, roll.data.transform, false);
			break;
		case NameType.shop:
			txtobj = Object.Instantiate (shop.gameObject,roll.data.transform, false);
			break;
		case NameType.inn:
			txtobj = Object.Instantiate (inn.gameObject, roll.data.transform, false);
			break;
		case NameType.boss:
			txtobj = Object.Instantiate (text.gameObject, roll.data.transform, false);
			txtobj.GetComponent<Text> ().text = "???";
			break;
		}

		// For boss the clone may have no TextLocalize, but localize is only used in the floor
		// branch.
		var localize = txtobj.GetComponent<TextLocalize> ();

		switch (type) {
		case NameType.floor:
			// The floor is GetF() plus one; for example, GetF 2 shows "3F". Every language entry
			// is overwritten with the same string.
			localize.text.mainText = "" + (Info.main.GetF () + 1) + "F";
				foreach(StringLocalize.SettingLanguage language in localize.text.settingLanguage){
				language.text = localize.text.mainText;
			}

			break;
		case NameType.boss:
			break;
		}
	}

	void Update() {
	}

	IEnumerator First(){
		// WaitForSecondsRealtime ignores Time.timeScale, so the 6 seconds still pass when the
		// game's time scale is 0.
		yield return new WaitForSecondsRealtime (6.0f);
		roll.SetRoll (false);
		Destroy (gameObject, 4.0f);
	}
}
