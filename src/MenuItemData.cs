/*
 * Holds references to the item detail widgets and action buttons for other code to fill. Awake
 * stores the starting sizeDelta of itemSpecial in size, which is hidden from the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItemData : MonoBehaviour
{
	public Image itemImage;
	public Text itemName;
	public Text itemText;
	public Text itemType;
	public Text itemDamage;
	public Text itemSpeed;
	public Text itemKnockBack;
	public Text itemValue;
	public Text itemSpecial;
	public Text itemNoData;
	public Image itemSold;
	public ActionButton buttonL;
	public ActionButton buttonR;
	[HideInInspector]
	public Vector2 size;


	void Awake()
	{
		size = itemSpecial.rectTransform.sizeDelta;
	}

	void Start() {
	}
	void Update() {
		if (GetComponent<Key2> ().GetKeyD ()) {
		}
	}
}
