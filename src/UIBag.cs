/*
 * Drives a 24-slot bag screen. Awake clones the itemSlot template into itemSlots and registers
 * main; Init, MainStart, Back and End each retarget a 0.3 s slide of bagPosMy between the start,
 * wait and main anchors, and End deactivates the object when its slide finishes. In main mode,
 * Update reads Key2 input to move the selection and to equip, use or drop through ItemList.
 * ItemListUpdate mirrors ItemList into the slot sprites, the new-item markers and the equip marker
 * e. index and indexOld are static, so the selection outlives instances until DataInit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// =====================================
// UIBag.cs
// [概要]
//   バッグ画面
// =====================================
public class UIBag : MonoBehaviour
{
	public static UIBag main;
	/// <summary>
	/// Previous selection, used only to find the new marker to remove; Init sets it to -1, which
	/// means none.
	/// </summary>
	static int indexOld;
	static int index;
	GameObject[] itemSlots = new GameObject[24];
	public GameObject itemSlot;
	public RectTransform bagPosMy;
	public RectTransform bagPosStart;
	public RectTransform bagPosMain;
	public RectTransform bagPosWait;
	public GameObject e;
	public GameObject newIcon;
	public GameObject bagObj;
	public GameObject bagStartButton;
    public Menu menuGame;
	public Roll2 rollItem;
    public Roll2 rollChoose;
    public Image itemSelectImage;
	List<GameObject> newList = new List<GameObject>();
	Vector3 startAnchorPos;
	Vector3 waitAnchorPos;
	Vector3 mainAnchorPos;
	Vector3 bagPos3;
	float cntMove;
	bool moveFlag;
	Vector3 targetPos;
	Vector3 startPos;
	bool endFlag;
	public bool keepIndex;

	public static void DataInit() {
		UIBag.indexOld = 0;
		UIBag.index = 0;
	}

	void OpenUse() {
		// Opens the choose menu only when ItemList.GetBool is true for the slot, and disables this
		// Key2 so slot movement stops while the menu is open.
		if (ItemList.main.GetBool(index)) {
			GetComponent<Key2>().enabled = false;
			rollChoose.SetRoll(true);
		}
	}

	void IndexUpdate(bool sound) {
		itemSelectImage.transform.SetParent(itemSlots[index].transform, false);
		itemSelectImage.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		ItemDataUpdate();
		if (sound) {
			Sound.Play(18, 3);
		}
	}

	void ItemDataUpdate() {
		ItemList.main.SetNewIndex(index, false);

		// Removes at most one marker, the first one parented to the previously selected slot, and
		// breaks at once because calling Remove inside foreach would invalidate the enumeration.
		if (indexOld >= 0) {
			foreach (GameObject obj in newList) {
				if (obj.transform.parent.gameObject == itemSlots[indexOld]) {
					Destroy(obj);
					newList.Remove(obj);
					break;
				}
			}
		}

		ItemList.main.SetRollItem(index, rollItem.GetComponent<MenuItemData>());
        // Use-type items get choose type 2; other items get 8 for Food, 7 for Recovery and 3 for
        // anything else.
        if (ItemList.main.GetUseType(index) == true) {
            rollChoose.GetComponent<MenuChoose>().SetType(2);
        } else {
            switch (ItemList.main.GetItemType2(index)) {
                case ItemEffect.Type.Food:
                    rollChoose.GetComponent<MenuChoose>().SetType(8);
                    break;
                case ItemEffect.Type.Recovery:
                    rollChoose.GetComponent<MenuChoose>().SetType(7);
                    break;
                default:
                    rollChoose.GetComponent<MenuChoose>().SetType(3);
                    break;
            }
        }
	}

	public void SetE() {
		// Weapons are equipped with a spinning icon; other items are used through UAction(true).
		if (ItemList.main.GetItemWeapon(index) == true) {
			
			ItemList.main.SetE(index);
			StartCoroutine(EAction());
		} else {
			
			ItemList.main.SetUse(index);
			StartCoroutine(UAction(true));
		}
	}

	IEnumerator EAction() {
		Image icon = itemSlots[index].GetComponent<Image>();
		Info.main.SetGotobj(DataBase.dataItem[ItemList.main.GetEItemID()].name.GetText());
		Info.main.SetWait2(true);
		// Four turns of -90 degrees, 0.1 s apart, make one full turn, so the icon ends at its
		// starting rotation; SetWait2 stays true during the turn.
		icon.transform.Rotate(new Vector3(0, 0, -90));
		yield return new WaitForSecondsRealtime(0.1f);
		icon.transform.Rotate(new Vector3(0, 0, -90));
		yield return new WaitForSecondsRealtime(0.1f);
		icon.transform.Rotate(new Vector3(0, 0, -90));
		yield return new WaitForSecondsRealtime(0.1f);
		icon.transform.Rotate(new Vector3(0, 0, -90));
		Info.main.SetWait2(false);
		Info.main.SetMessageSel(Message.MessageType.EquipItem);
		Sound.Play(40, 3);
		ItemListUpdate();
		ItemDataUpdate();
	}

	float dropcnt;
	IEnumerator UAction(bool isUse) {
		Image icon = itemSlots[index].GetComponent<Image>();
		Info.main.SetGotobj(DataBase.dataItem[ItemList.main.GetEItemID2(index)].name.GetText());
		Info.main.SetWait2(true);
	
		// Raises the icon 3 units per frame for 0.5 unscaled seconds, e.g. about 90 units at 60
		// fps; the position is restored after the item is handled.
		dropcnt = 0.5f;
		Vector3 spos = icon.transform.position;
		while(true) {
			dropcnt -= Time.unscaledDeltaTime;
			if (dropcnt < 0) {
				break;
			}
			icon.transform.position += Vector3.up * 3;
			yield return null;
		}
		Info.main.SetWait2(false);
		if (isUse == false) {
			ItemList.main.SetDrop(index);
			if (Info.main.pc.isHitGrave == true) {
				Info.main.SetMessageSel(Message.MessageType.Sonae);
				Info.main.pc.GraveOsonae();
			} else {
				Info.main.SetMessageSel(Message.MessageType.DropItem);
			}
		} else {
			ItemList.main.SetDrop(index);
			Info.main.SetMessage(DataBase.GetItemEffectMessage(ItemList.main.GetEItemID2(index)));
		}
		icon.transform.position = spos;
		ItemListUpdate();
		ItemDataUpdate();
	}

	public void SetDrop() {
		StartCoroutine(UAction(false));
	}

	public void SelectSlot(GameObject selected) {
		// Ignored while the choose menu is open; clicking the slot that is already selected opens
		// the menu, and any matching slot updates the selection.
		if (rollChoose.gameObject.activeInHierarchy == true) {
			return;
		}
		print("SelectSlot");
		int cnt = 0;
		foreach (GameObject slot in itemSlots) {
			if (selected == slot) {
				if (index == cnt) {
					OpenUse();
				}
				indexOld = index;
				index = cnt;
				print("" + cnt + "スロットを選択");
				IndexUpdate(true);
				break;
			}
			cnt++;
		}
	}

	void ItemListUpdate() {
		// All markers are cleared before they are rebuilt from GetNewIndex, so markers do not pile
		// up across refreshes.
		foreach (GameObject icon in this.newList)
		{
			Destroy(icon);
		}
		this.newList.Clear();
		newList = new List<GameObject>();
		for (int cnt = 0; cnt < itemSlots.Length; cnt++) {
			itemSlots[cnt].GetComponent<Image>().sprite = ItemList.main.GetSprite(cnt);
			if (ItemList.main.GetSprite(cnt)) {
				itemSlots[cnt].GetComponent<Image>().color = new Color(1,1,1,1);
			} else {
				itemSlots[cnt].GetComponent<Image>().color = new Color(1,1,1,0);
			}
			if (ItemList.main.GetNewIndex(cnt) == true) {
				newList.Add(Instantiate(newIcon, itemSlots[cnt].transform, false));
			}
		}
		int equipIndex = ItemList.main.GetE();

		// The equip marker follows GetE's slot and shows only when that slot passes GetBool and
		// holds a weapon; a negative index hides it.
		if (equipIndex >= 0) {
			e.transform.SetParent(itemSlots[equipIndex].transform, false);
			if (ItemList.main.GetBool(equipIndex)) {
				if (ItemList.main.GetItemWeapon(equipIndex) == true) {
					e.SetActive(true);
				} else {
					e.SetActive(false);
				}
			} else {
				e.SetActive(false);
			}
		} else {
			e.SetActive(false);
		}
	}

    void Awake() {
        main = this;
		startAnchorPos = bagPosStart.anchoredPosition3D;
		waitAnchorPos = bagPosWait.anchoredPosition3D;
		mainAnchorPos = bagPosMain.anchoredPosition3D;
		bagPosMy.anchoredPosition3D = startAnchorPos;

		// Clones are made beside the template, which is then hidden; their buttons stay disabled
		// until MainStart.
		for (int cnt = 0; cnt < itemSlots.Length; cnt++) {
			itemSlots[cnt] = Instantiate(itemSlot, itemSlot.transform.parent);
			itemSlots[cnt].GetComponent<Button>().enabled = false;
		}
		itemSlot.SetActive(false);
		ItemListUpdate();
		ItemDataUpdate();
		IndexUpdate(false);
    }

	public void Init() {
        itemSelectImage.enabled = false;
		gameObject.SetActive(true);
		bagPosMy.anchoredPosition3D = startAnchorPos;
		cntMove = 0;
		endFlag = false;
		moveFlag = true;
		targetPos = waitAnchorPos;
		startPos = bagPosMy.anchoredPosition3D;
		bagStartButton.SetActive(true);
		for (int cnt = 0; cnt < itemSlots.Length; cnt++) {
			itemSlots[cnt].GetComponent<Button>().enabled = false;
		}
		// Unless keepIndex is set, reopening the bag resets the selection to the first slot.
		if (keepIndex == false) {
			index = 0;
			IndexUpdate(false);
		}
		indexMax = itemSlots.Length;
		GetComponent<Key2>().enabled = false;
		indexOld = -1;
		ItemListUpdate();
		ItemDataUpdate();
	}

	bool isBagMain;
	public void MainStart() {
		endFlag = false;
		moveFlag = true;
		cntMove = 0;
		targetPos = mainAnchorPos;
		startPos = bagPosMy.anchoredPosition3D;
		bagStartButton.SetActive(false);
		for (int cnt = 0; cnt < itemSlots.Length; cnt++) {
			itemSlots[cnt].GetComponent<Button>().enabled = true;
		}
		rollItem.SetRoll(true);
		ItemListUpdate();
		ItemDataUpdate();
		GetComponent<Key2>().enabled = true;
		isBagMain = true;
        itemSelectImage.enabled = true;
	}

	public void Back() {
		endFlag = false;
		moveFlag = true;
		cntMove = 0;
		targetPos = waitAnchorPos;
		startPos = bagPosMy.anchoredPosition3D;
		bagStartButton.SetActive(true);
		for (int cnt = 0; cnt < itemSlots.Length; cnt++) {
			itemSlots[cnt].GetComponent<Button>().enabled = false;
		}
		rollItem.SetRoll(false);
    	menuGame.Back();
		isBagMain = false;
		GetComponent<Key2>().enabled = false;
        itemSelectImage.enabled = false;
	}

	public void End() {
		moveFlag = true;
		cntMove = 0;
		targetPos = startAnchorPos;
		startPos = bagPosMy.anchoredPosition3D;
		endFlag = true;
		bagStartButton.SetActive(false);
		for (int cnt = 0; cnt < itemSlots.Length; cnt++) {
			itemSlots[cnt].GetComponent<Button>().enabled = false;
		}
	}

	void Update() {
		if (moveFlag == true) {
			// cntMove reaches 1 after 0.3 unscaled seconds, e.g. at 0.15 s the bag sits halfway;
			// the Lerp after the check still runs on the final frame.
			cntMove += Time.unscaledDeltaTime / 0.3f;
			if (cntMove > 1f) {
				moveFlag = false;
				if (endFlag == true) {
					endFlag = false;
					gameObject.SetActive(false);
				}
			}
			bagPosMy.anchoredPosition3D = Vector3.Lerp(startPos, targetPos, cntMove);
		}
		if (isBagMain == false) {
			return;
		}
		if (rollItem.GetComponent<Key2>().GetKeyU() == true) {
			OpenUse();
		}
		// Cancel in the choose menu closes it and restores slot movement; cancel in the item roll
		// leaves the bag only when the choose menu is not cancelling and this Key2 is enabled.
		if (rollChoose.GetComponent<Key2>().GetKeyD() == true) {
			rollChoose.SetRoll(false);
			GetComponent<Key2>().enabled = true;
		} else if (rollItem.GetComponent<Key2>().GetKeyD() == true && GetComponent<Key2>().enabled == true) {
			print("modoru");
			Back();
		}
		int old = index;
		// When MoveIndex reports a move, it has changed index by reference given indexMax; the
		// prior value becomes indexOld so that slot's marker is cleared.
		if (GetComponent<Key2>().MoveIndex(ref index, indexMax)) {
			indexOld = old;
			IndexUpdate(true);
		}
		if (rollChoose.GetComponent<Key2>().GetKeyU() == true) {
			rollChoose.SetRoll(false);
			GetComponent<Key2>().enabled = true;
			// Choice 0 equips or uses; any other choice drops.
			if (rollChoose.GetComponent<MenuChoose>().index == 0) {
				SetE();
			} else {
				SetDrop();
			}
		}
	}

	int indexMax;
	public void ForceQuit() {
		rollChoose.SetRoll(false);
		// Key2 is re-enabled first, so the following check passes and Back runs.
		GetComponent<Key2>().enabled = true;
		if (GetComponent<Key2>().enabled == true) {
			Back();
		}
	}
}
