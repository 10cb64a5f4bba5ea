/*
 * Drives the retry and haka dialog as a small state machine, with Update acting on a U key press.
 * OnRetryRoll sets state 10. In state 10, yes goes to the CM offer (state 1) only when
 * CheckCMBonus is true and Info.left is above 0; otherwise it goes to the haka roll. OnHakaRoll
 * moves to state 2 once the bonus has been earned, and to state 3 otherwise. In states 1 and 3,
 * yes plays a rewarded ad through SetOK. IsWait is held true while the ad and retry coroutines
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MenuRetry : MonoBehaviour
{
	public Roll2 rollChoose;
	public Text message;
	public Text left;
	public Text messageCM;
	public Text message2main;
	public Text message2sub;
	public GameObject adsicon;
	public Roll2 rollRetry;
	public Roll2 roll;
	public Roll2 roll2;
	public MenuChoose choose;
	bool isRetry;
	bool isBonus;
	int state;
	bool isHakaSave;

	void OnEnable()
	{
	}

	void Start() {
	}
	void Update() {
		if (rollChoose.GetComponent<Key2> ().GetKeyU ()) {
			switch (state) {
			case 10:
				if (choose.index == 0) {
					isRetry = true;
					// Index 0 is the left ok button under SetType(1). isRetry records that the
					// player asked to retry, which state 3 reads later.
					if (Info.main.pc.CheckCMBonus () && Info.left > 0) {
						OnCMRoll ();
					} else {
						OnHakaRoll ();
					}
				} else {
					OnHakaRoll();
				}
				break;
			case 1:

				if (choose.index == 0) {
					StartCoroutine (SetOK ());
				} else {
					OnHakaRoll ();
				}
				break;
			case 2:
				print ("広告の後に墓を建てるか？ ");
				if (choose.index == 0) {
					StartCoroutine (OnRetry (true));
				} else {
					StartCoroutine (OnRetry (false));
				}
				break;
			case 3:

				if (choose.index == 0) {
					// Cleared before the ad so that only the reward callback can set it.
					isHakaSave = false;
					StartCoroutine (SetOK ());
				} else if (isRetry) {
					StartCoroutine (OnRetry (false));
				} else {
					StartCoroutine (Info.main.SetGoHome ());
				}

				break;
			default:
				break;
			}
		}
	}

	public void OnRetryRoll(){
		isRetry = false;
		rollRetry.SetRoll (true);
		message.text = DataBase.dataText[450].text.GetText();
		left.text = DataBase.dataText[451].text.GetText();
		// The "[left]" placeholder takes the current Info.left count.
		left.text = left.text.Replace ("[left]", "" + Info.left);

		rollChoose.gameObject.SetActive (true);
		choose.SetType (1);
		choose.SetIndex (0);
		rollChoose.SetRoll (true);
		state = 10;
	}

	public void OnCMRoll(){
		roll.SetRoll (true);
		messageCM.text = DataBase.dataText [452].text.GetText ();
		rollChoose.gameObject.SetActive (true);
		choose.SetType (6);
		choose.SetIndex (0);
		rollChoose.SetRoll (true);
		state = 1;
	}

	public void OnHakaRoll(){
		roll2.SetRoll (true);

		if (isBonus) {
			adsicon.gameObject.SetActive (false);
			state = 2;
		} else {
			adsicon.gameObject.SetActive (true);
			state = 3;
		}
		message2main.text = Info.main.ReplaceText (DataBase.dataText [550].text.GetText());
		message2sub.text = DataBase.dataText[553].text.GetText();
		rollChoose.gameObject.SetActive (true);
		choose.SetType (1);
		choose.SetIndex (0);
		rollChoose.SetRoll (true);
	}

	IEnumerator SetOK(){
			Info.main.ButtonKeyInit ();//これが入らないと二重動作する

		Info.main.IsWait = true;

		print ("ShowRewardedAd 始め");

		// The callback reads state when the reward arrives. In state 1 it spends one left, floored
		// at 0, and sets isBonus, so the next OnHakaRoll goes to state 2. In state 3 it marks the
		// haka for saving.
		Info.main.GetComponent<AdMob> ().houshu = () => {
			Debug.LogWarning("報酬を与える！");
			Result.isAdsShow = false;
			if (state == 1) {
				Info.left--;
				if (Info.left < 0) {
					Info.left = 0;
				}
				isBonus = true;
			}
			if (state == 3) {
				isHakaSave = true;
			}
		};

		yield return Info.main.GetComponent<AdMob> ().LoadedWaitReward (1);
		print ("ShowRewardedAd 終わり");

		// Once the ad is over, state 1 moves to the haka roll. State 3 either retries or saves the
		// haka and goes home.
		switch (state) {
		case 1:
			OnHakaRoll ();
			break;
		case 3:
			if (isRetry) {
				yield return OnRetry(isHakaSave);
			} else {
				if (isHakaSave) {
					yield return Info.main.SaveHaka ();
				}
				StartCoroutine (Info.main.SetGoHome ());
			}
			break;
		default:
			break;
		}
		Info.main.IsWait = false;
	}

	/// <summary>
	/// Saves the haka first when asked, then runs SetRetry with the earned bonus flag.
	/// </summary>
	IEnumerator OnRetry(bool isHaka){
		Info.main.IsWait = true;
		if (isHaka) {
			yield return Info.main.SaveHaka ();
		}
		yield return Info.main.SetRetry (isBonus);
		Info.main.IsWait = false;
	}
}
