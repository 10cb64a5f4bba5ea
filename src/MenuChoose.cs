/*
 * Runs a two-choice selector with an arrow over a left and a right label. The arrow moves 46 units
 * to the right per index step from its base position. OnEnable resets the index to 0. Each frame,
 * the Key2 on the same object can move the index within two choices. SetButton handles taps, and
 * SetType fills both labels from the text table. Awake must run before the first enable so the
 * base position and the CanvsPositon helper exist.
 */
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(0)]
public class MenuChoose : MonoBehaviour
{
	public GameObject arrow;
	public Text leftText;
	public Text rightText;
	public int index;
	public Key2 key;
	private Vector3 arrowPos;

	/// <summary>
	/// Ids into DataBase.dataText for the button captions; SetType picks pairs of them.
	/// </summary>
	private int equip = 400;
	private int buy = 404;
	private int ok = 405;
	private int use = 402;
	private int cancel = 403;
	private int drop = 401;
	private int unlock = 406;
	private int start = 407;
	private int ad = 408;
	private int drink = 409;
	private int eat = 410;
	private int sonae = 411;
	private int minai = 412;

	RectTransform arrowRect;
	bool isUpdate;
	CanvsPositon arrowCanvasPos;

	void OnEnable()
	{
		index = 0;
		// Unity runs Awake before the first OnEnable, so arrowPos and arrowCanvasPos are already
		// set here. Index 0 puts the arrow back at its base position.
		arrowCanvasPos.pos = arrowPos + Vector3.right * index * 46.0f; 
	}

	void Awake ()
	{
		arrowRect = arrow.GetComponent<RectTransform> ();
		// Base position for index 0. Index 1 is arrowPos plus (46, 0, 0).
		arrowPos = arrowRect.anchoredPosition3D;
		arrowCanvasPos = arrow.AddComponent<CanvsPositon> ();
		arrowCanvasPos.pos = arrowPos;
	}


	void Update(){
		// MoveIndex takes index by ref with a count of 2. The sound and the arrow move only happen
		// on frames where it returns true.
		if (GetComponent<Key2> ().MoveIndex (ref index, 2)) {
			Sound.Play (18, 3);
			arrow.GetComponent<RectTransform> ().anchoredPosition3D = arrowPos + Vector3.right * index * 46.0f; 
		}

		if (isUpdate && arrowRect.gameObject.activeInHierarchy) {
			isUpdate = false;
			arrow.GetComponent<RectTransform> ().anchoredPosition3D = arrowPos + Vector3.right * index * 46.0f; 
		}
	}

	public void SetIndex(int num){
		index = num;
		arrow.GetComponent<RectTransform> ().anchoredPosition3D = arrowPos + Vector3.right * index * 46.0f; 
	}

	/// <summary>
	/// While Info.ctrDont is set, taps are ignored. A tap on the already-selected button confirms
	/// through key.SetKeyU. A tap on the other button only moves the selection.
	/// </summary>
	public void SetButton(int num){
		if (Info.ctrDont) {
			return;
		}
		if (num == index) {
			print ("選択決定");
			key.SetKeyU ();
			Sound.Play (18, 3);
		} else {
			Sound.Play (18, 3);
			print ("選択指定");
			index = num;
		}

		arrow.GetComponent<RectTransform> ().anchoredPosition3D = arrowPos + Vector3.right * index * 46.0f; 
	}


	/// <summary>
	/// Types 0 to 8 set a caption pair; any other value leaves both labels as they were.
	/// </summary>
	public void SetType(int type){

		switch (type) {
			case 0:
				leftText.text = DataBase.dataText [buy].text.GetText();
				rightText.text = DataBase.dataText [cancel].text.GetText();
				break;
			case 1:
				leftText.text = DataBase.dataText [ok].text.GetText();
				rightText.text = DataBase.dataText [cancel].text.GetText();
				break;
			case 2:
				leftText.text = DataBase.dataText [equip].text.GetText();
			// For types 2, 3, 7 and 8, the right caption becomes sonae while the player pc has
			// isHitGrave set, and drop otherwise.
			if (Info.main.pc.isHitGrave) {
				rightText.text = DataBase.dataText [sonae].text.GetText();
			} else {
				rightText.text = DataBase.dataText [drop].text.GetText ();
			}
				break;
			case 3:
				leftText.text = DataBase.dataText [use].text.GetText();
			if (Info.main.pc.isHitGrave) {
				rightText.text = DataBase.dataText [sonae].text.GetText();
			} else {
				rightText.text = DataBase.dataText [drop].text.GetText();
			}
				break;
			case 4:
				leftText.text = DataBase.dataText [unlock].text.GetText();
				rightText.text = DataBase.dataText [cancel].text.GetText();
				break;
			case 5:
				leftText.text = DataBase.dataText[start].text.GetText();
				rightText.text = DataBase.dataText[cancel].text.GetText();
				break;
			case 6:
				leftText.text = DataBase.dataText[ad].text.GetText();
			rightText.text = DataBase.dataText[minai].text.GetText();
				break;
		case 7:
			leftText.text = DataBase.dataText[drink].text.GetText();
			if (Info.main.pc.isHitGrave) {
				rightText.text = DataBase.dataText[sonae].text.GetText();
			} else {
				rightText.text = DataBase.dataText[drop].text.GetText();
			}
			break;
		case 8:
			leftText.text = DataBase.dataText [eat].text.GetText();
			if (Info.main.pc.isHitGrave) {
				rightText.text = DataBase.dataText [sonae].text.GetText();
			} else {
				rightText.text = DataBase.dataText [drop].text.GetText();
			}
			break;
		}
	}
}
