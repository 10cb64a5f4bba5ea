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
	public NemeTyep type;

	GameObject txtobj;
	Roll2 roll;

	public enum NemeTyep{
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
		case NemeTyep.floor:
			txtobj = Object.Instantiate (floor.gameObject, roll.data.transform, false);
			break;
		case NemeTyep.shop:
			txtobj = Object.Instantiate (shop.gameObject,roll.data.transform, false);
			break;
		case NemeTyep.inn:
			txtobj = Object.Instantiate (inn.gameObject, roll.data.transform, false);
			break;
		case NemeTyep.boss:
			txtobj = Object.Instantiate (text.gameObject, roll.data.transform, false);
			txtobj.GetComponent<Text> ().text = "???";
			break;
		}

		var s = txtobj.GetComponent<TextLocalize> ();

		switch (type) {
		case NemeTyep.floor:
			s.text.mainText = "" + (Info.main.GetF () + 1) + "F";
				foreach(StringLocalize.SettingLanguage p in s.text.settingLanguage){
				p.text = s.text.mainText;
			}

			break;
		case NemeTyep.boss:
			break;
		}
	}

	void Update() {
	}

	IEnumerator First(){
		yield return new WaitForSecondsRealtime (6.0f);
		roll.SetRoll (false);
		Destroy (gameObject, 4.0f);
	}
}
