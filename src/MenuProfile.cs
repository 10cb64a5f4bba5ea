/*
 * Shows the profile on enable: labels, the saved name, the best floor, and two play times. One
 * time is Info.main.totalTime; the other is the current pc's totalTime, or 0 when there is no pc.
 * EnterName cuts the input to 16 with SafeSubstringInByte and stores it in Info.main.myname and
 * under the PlayerPrefs key "myname".
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuProfile : MonoBehaviour
{
	public InputField input;
	public Text enterName;
	public Text titleName;
	public Text titlePlayTime;
	public Text titlePlayTime2;
	public Text titleBestF;
	public Text playTime;
	public Text playTime2;
	public Text bestF;


	void OnEnable()
	{
		titleName.text = DataBase.dataText[730].text.GetText();
		titlePlayTime.text = DataBase.dataText [731].text.GetText();
		titlePlayTime2.text = DataBase.dataText [733].text.GetText();
		titleBestF.text = DataBase.dataText [732].text.GetText ();
		enterName.text = Info.main.myname;
		var hour = DataBase.dataText [770].text.GetText();
		var min = DataBase.dataText [771].text.GetText ();
		float seconds = Info.main.totalTime;
		print ("thisTime  " + seconds);
		// Seconds are shown as hours plus minutes, or as minutes alone under an hour. Example:
		// 3725 s gives 3725/3600 = 1 hour and 62 % 60 = 2 minutes. 1500 s gives 0 hours, so only
		// 25 minutes is shown.
		if (((int)seconds) / 3600 == 0) {
			playTime.text = "" + ((int)(seconds / 60.0f) % 60).ToString ("0") + min;
		} else {
			playTime.text = "" + ((int)seconds) / 3600 + hour + ((int)(seconds / 60.0f) % 60).ToString ("0") + min;
		}

		bestF.text = "" + Info.main.best + "F";

		if (Info.main.pc) {
			// With no pc, the second time shows as 0 minutes.
			seconds = Info.main.pc.totalTime;
		} else {
			seconds = 0.0f;
		}

		if (((int)seconds) / 3600 == 0) {
			playTime2.text = "" + ((int)(seconds / 60.0f) % 60).ToString ("0") + min;
		} else {
			playTime2.text = "" + ((int)seconds) / 3600 + hour + ((int)(seconds / 60.0f) % 60).ToString ("0") + min;
		}

	}

	public void EnterName(){
		input.text = input.text.SafeSubstringInByte (16);
		Info.main.myname = input.text;
		PlayerPrefs.SetString ("myname", Info.main.myname);
	}

	void Start() {
	}
	void Update() {
	}
}
