/*
 * Shows the continue-game prompt when the menu opens, and either continues the saved run or closes
 * the prompt. OnEnable loads player data and fills two texts. If a saved player exists, it also
 * turns off key2 and rolls in the continue panel and a chooser set to type 1. Update reads mykey2.
 * Choosing index 0 starts OnContinue, which waits for an interstitial ad and then enters the next
 * scene through the door calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class MenuCharJoint : MonoBehaviour
{
	public GameObject rollContinueBack;
	public Roll2 rollContinue;
	public Roll2 rollChoose;
	public MenuChoose choose;
	public Key2 key2;
	public Key2 mykey2;
	public Text startText;
	public Text startText2;

	void OnEnable()
	{
		Info.main.LoadPlayerData();
		startText.text = DataBase.dataText[1230].text.GetText();
		startText2.text = Info.main.ReplaceText (DataBase.dataText[1231].text.GetText());

		// The panel only opens when isPlayerOK is true; otherwise key2 stays enabled and nothing
		// else happens here.
		if(Info.main.isPlayerOK){
			// Turning key2 off stops its per-frame updates while this prompt is open; the close
			// branch in Update turns it back on.
			key2.enabled = false;
			rollContinueBack.SetActive (true);
			rollContinue.SetRoll (true);
			choose.SetType (1);
			rollChoose.SetRoll(true);
		}
	}

	void Update(){
		// With the chooser set by SetType(1), index 1 is the right-hand cancel button, so the D
		// key and a U key on index 1 both close the prompt.
		if(mykey2.GetKeyD() || (mykey2.GetKeyU () && choose.index == 1)){
			rollChoose.SetRoll(false);
			rollContinue.SetRoll(false);
			gameObject.SetActive (false);
			rollContinueBack.SetActive (false);
			key2.enabled = true;
		}

		if(mykey2.GetKeyU () && choose.index == 0){
			StartCoroutine (OnContinue ());

		}
	}

	IEnumerator OnContinue(){

		print ("AdMob表示");
		// Yielding on the ad coroutine holds off the scene change until the ad coroutine has
		// finished.
		yield return StartCoroutine(Info.main.GetComponent<AdMob> ().DisplayInterstitial (1));
		print ("続きから "+Info.main.isFallFlag);
		// When isFallFlag is 1, the NextSceneVer2 target is set to Fall before DoorTouch.
		// Otherwise the component's existing nextScene is used.
		if (Info.main.isFallFlag == 1) {
			GetComponent<NextSceneVer2> ().nextScene = SceneCtrl.SceneType.Fall;
			GetComponent<NextSceneVer2> ().SetNextScene ();

			Info.main.DoorTouch (true, GetComponent<NextSceneVer2> ());
		} else {
			Info.main.DoorTouch (true, GetComponent<NextSceneVer2> ());
		}
		Info.main.DoorTouch (true, GetComponent<NextSceneVer2> ());
		Info.main.DoorEnter (false);
		Info.isLoadOne = true;
	}
}
