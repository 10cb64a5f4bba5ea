/*
 * Rebuilds the player status panel in LateUpdate every frame, taking localized labels from
 * DataBase.dataText and values from Info.main.pc, so the texts show state after that frame's
 * Update calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatus : MonoBehaviour
{
	public Image imageFace;
	public Text textBestHeader;
	public Text textHPHeader;
	public Text textPowerHeader;
	public Text textDamageHeader;
	public Text textFullnessHeader;	
	public Text textNextLvHeader;	
	public Text textBest;
	public Text textHP;
	public Text textPower;
	public Text textDamage;
	public Text textFullness;	
	public Text textNextLv;
	public Text textName;
	public Text textLv;

	void Start() {
	}

	void Update() {
	}
	void LateUpdate()
	{
		
		string colorSet = "<color=#ffffff>";
		// Fullness colour is white above 30, yellow from 30 down to 1, and red at 0 or below; e.g.
		// 30 gives yellow, and 0 gives red because the second check overrides the first.
		if ((int)Info.main.pc.GetFullness() <= 30) {
			colorSet = "<color=#ffff00>";
		}
		if ((int)Info.main.pc.GetFullness() <= 0) {
			colorSet = "<color=#ff0000>";
		}

		textBestHeader.text = "" + DataBase.dataText[500].text.GetText() + ":";
		textHPHeader.text = "" + DataBase.dataText[501].text.GetText() + ":";
		textPowerHeader.text = "" + DataBase.dataText[502].text.GetText() + ":";
		textDamageHeader.text = "" + DataBase.dataText[503].text.GetText() + ":";
		textFullnessHeader.text = "" + DataBase.dataText[504].text.GetText() + ":";
		textNextLvHeader.text = "" + DataBase.dataText[505].text.GetText() + ":";

		// The best floor is shown as FillIn.f + 1, so an f of 4 displays as 5F.
		textBest.text = "" + (FillIn.f + 1) + "F" + Info.main.ReplaceText(DataBase.dataText[506].text.GetText());
		textHP.text = "" + Info.main.pc.GetStringHp();
		textPower.text = "" + Info.main.pc.GetStringPower();
		textDamage.text = "" + Info.main.pc.GetStringDamage();
		textFullness.text = "" + colorSet + (int)Info.main.pc.GetFullness() + "% / 100%</color>";
		textNextLv.text = "" + Info.main.pc.GetStringNextLv();
		textName.text = "" + DataBase.dataPlayer[Info.main.playerID].name.GetText();
		textLv.text = "LV." + Info.main.pc.LV;

		int faceNum = DataBase.dataPlayer[Info.main.playerID].faceid;
		// Each face uses a pair of sprites in set 9: faceNum*2 when hpbar.state is false and the
		// next index when it is true; e.g. faceid 3 gives 6 or 7.
		if (Info.main.pc.hpbar.state == false) {
			imageFace.sprite = DataBase.GetSprite(9, faceNum*2);
		} else {
			imageFace.sprite = DataBase.GetSprite(9, faceNum*2+1);
		}
	}
}
