/*
 * Keeps a 24-slot inventory in parallel static arrays indexed by slot, with `e` holding the
 * equipped slot or -1 for none. GetNewItem fills the first free slot, and for weapons it rolls
 * stat offsets through GetSetParameter and a special through DataBase.GetSpecial. SetE equips a
 * slot, and UpdateE then turns the weapon's special into one bonus field and refreshes the
 * player's status. SetDrop frees a slot and unequips it if it was worn. Because the state is
 * static, it outlives any one instance until DataInit clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemList : MonoBehaviour
{
	public static ItemList main;

	public static bool[] itemBool = new bool[24];
	public static int[] itemNum = new int[24];
	public static int[] itemMin = new int[24];
	public static int[] itemMax = new int[24];
	public static int[] itemKnock = new int[24];
	public static int[] itemSp = new int[24];
	public static int[] itemSPID = new int[24];
	public static int[] itemSPLV = new int[24];
	/// <summary>
	/// Slot index of the equipped item, or -1 for none; every getter that reads the equipped slot
	/// returns 0 while this is -1.
	/// </summary>
	public static int e = -1;

	/// <summary>
	/// UpdateE fills the add* bonuses from the equipped weapon's special, and at most one of them
	/// is nonzero at a time.
	/// </summary>
	[HideInInspector]
	public int addexp;

	[HideInInspector]
	public int addgold;

	[HideInInspector]
	public int addmove;

	[HideInInspector]
	public int addjump;

	[HideInInspector]
	public int addmaxhp;

	/// <summary>
	/// Per-slot "new" marker, set when GetNewItem is called with newflag and read back through
	/// GetNewIndex.
	/// </summary>
	private static bool[] newFlag = new bool[24];
	private int updownItemSp;
	private int updownItemKnock;
	private float powerMin;
	private float powerMax;
	private int damageMin;
	private int damageMax;
	private int itemSpChangeType;
	private int itemKnockChangeType;

	public static void DataInit()
	{
		// Resetting e before the arrays means no getter can index a slot from the old inventory;
		// the fresh arrays leave every slot empty, unflagged and with zero stats.
		ItemList.e = -1;
		ItemList.itemBool = new bool[24];
		ItemList.itemNum = new int[24];
		ItemList.itemMin = new int[24];
		ItemList.itemMax = new int[24];
		ItemList.itemKnock = new int[24];
		ItemList.itemSp = new int[24];
		ItemList.newFlag = new bool[24];
		ItemList.itemSPID = new int[24];
		ItemList.itemSPLV = new int[24];
	}

	private void Awake()
	{
		// Other scripts reach the inventory through ItemList.main, but the data it serves is
		// static, so every instance sees the same slots.
		ItemList.main = this;
	}

	public void SetNewIndex(int index, bool flag)
	{
		ItemList.newFlag[index] = flag;
	}

	public bool GetNewIndex(int index)
	{
		return ItemList.newFlag[index];
	}

	public bool GetGet()
	{
		// Returns true as soon as one slot is free and false only when all 24 are taken;
		// GetNewItem stores nothing when every slot is full, so this can be checked first.
		bool result = false;
		for (int i = 0; i < ItemList.itemBool.Length; i++)
		{
			if (!ItemList.itemBool[i])
			{
				result = true;
				break;
			}
		}
		return result;
	}

	public void TestItem()
	{
	}

	private void Start()
	{
	}

	public int GetMin()
	{
		if (ItemList.e == -1)
		{
			return 0;
		}
		return ItemList.itemMin[ItemList.e];
	}

	public int GetMax()
	{
		if (ItemList.e == -1)
		{
			return 0;
		}
		return ItemList.itemMax[ItemList.e];
	}

	public int GetItemSp()
	{
		if (ItemList.e == -1)
		{
			return 0;
		}
		return ItemList.itemSp[ItemList.e];
	}

	public int GetItemSPID()
	{
		if (ItemList.e == -1)
		{
			return 0;
		}
		return ItemList.itemSPID[ItemList.e];
	}

	public int GetItemSPLV()
	{
		if (ItemList.e == -1)
		{
			return 0;
		}
		return ItemList.itemSPLV[ItemList.e];
	}

	public int GetItemKnock()
	{
		if (ItemList.e == -1)
		{
			return 0;
		}
		return ItemList.itemKnock[ItemList.e];
	}

	public int GetE()
	{
		return ItemList.e;
	}

	public int GetEItemID()
	{
		if (ItemList.e == -1)
		{
			return 0;
		}
		return ItemList.itemNum[ItemList.e];
	}

	public int GetEItemID2(int i)
	{
		// Has no occupancy check: SetDrop only clears itemBool, so a dropped slot still returns
		// its last stored id.
		return ItemList.itemNum[i];
	}

	public void SetE(int i)
	{
		// e is assigned before UpdateE because UpdateE reads the equipped slot from it.
		ItemList.e = i;
		this.UpdateE();
		if (ItemList.e == -1)
		{
			return;
		}
		// GetOrDefault returning the -1 sentinel is taken as "not yet recorded", so each equipped
		// item id is entered into okini once with 0.
		if (Info.main.pc.okini.GetOrDefault(ItemList.itemNum[ItemList.e], -1f) == -1f)
		{
			Info.main.pc.okini.Add(ItemList.itemNum[ItemList.e], 0f);
		}
	}

	public void SetUse(int i)
	{
		ItemEffect.Use2(ItemList.itemNum[i]);
	}

	public bool GetBool(int i)
	{
		return ItemList.itemBool[i];
	}

	public void UpdateE()
	{
		if (ItemList.e == -1)
		{
			return;
		}
		// Only an occupied slot holding a weapon changes anything; equipping a non-weapon leaves
		// weaponTempID and the bonuses as they were.
		if (ItemList.itemBool[ItemList.e])
		{
			if (!this.GetItemWeapon(ItemList.e))
			{
				return;
			}
			Info.main.pc.weaponTempID = ItemList.itemNum[ItemList.e];
			int itemSPLV = ItemList.main.GetItemSPLV();
			int itemSPID = ItemList.main.GetItemSPID();
			int specialValue = DataBase.GetSpecialValue(itemSPID, itemSPLV);
			// All bonuses are cleared first so switching weapons drops the old bonus; effect types
			// 17–21 each feed one field, and any other type leaves all five at zero. For example,
			// type 18 with value 10 gives addgold = 10 and the rest 0.
			this.addexp = 0;
			this.addgold = 0;
			this.addmove = 0;
			this.addjump = 0;
			this.addmaxhp = 0;
			switch (DataBase.dataSpecial[itemSPID].effectType)
			{
			case 17:
				this.addexp = specialValue;
				break;
			case 18:
				this.addgold = specialValue;
				break;
			case 19:
				this.addmove = specialValue;
				break;
			case 20:
				this.addjump = specialValue;
				break;
			case 21:
				this.addmaxhp = specialValue;
				break;
			}
			// Called last so the status recalculation sees the new weaponTempID and bonuses.
			Info.main.pc.StatusUpdate();
		}
	}

	public void SetDrop(int i)
	{
		// Unequips only when the dropped slot is the worn one, ending its special's bonus; the
		// slot's id and stats stay in the arrays, but itemBool marks it empty.
		if (ItemList.itemBool[i] && ItemList.e == i)
		{
			Info.main.pc.weaponTempID = 0;
			ItemList.e = -1;
			this.addexp = 0;
			this.addgold = 0;
			this.addmove = 0;
			this.addjump = 0;
			this.addmaxhp = 0;
			Info.main.pc.StatusUpdate();
		}
		ItemList.itemBool[i] = false;
	}

	public int GetItemSpChangeType()
	{
		return this.itemSpChangeType;
	}

	public int GetItemKnockChangeType()
	{
		return this.itemKnockChangeType;
	}

	public int GetChangeTypeMin()
	{
		return this.damageMin;
	}

	public int GetChangeTypeMax()
	{
		return this.damageMax;
	}

	public int GetPowerMin()
	{
		return (int)this.powerMin;
	}

	public int GetPowerMax()
	{
		return (int)this.powerMax;
	}

	public Sprite GetSprite(int i)
	{
		if (ItemList.itemBool[i])
		{
			return DataBase.GetItemSprite(ItemList.itemNum[i]);
		}
		return null;
	}

	public bool GetItemWeapon(int i)
	{
		// Item type Weapon marks a weapon; this reads itemNum even for an empty slot.
		return DataBase.dataItem[ItemList.itemNum[i]].type == (int)ItemEffect.Type.Weapon;
	}

	public Weapons.type GetItemType(int i)
	{
		return (Weapons.type)DataBase.dataItem[ItemList.itemNum[i]].weaponType;
	}

	public string GetSpeed(int i)
	{
		// Returns the updownItemSp field as text; the slot index argument is not used.
		return string.Empty + this.updownItemSp;
	}

	public string GetKnockBack(int i)
	{
		return string.Empty + this.updownItemKnock;
	}

	public void GetPower(ref int min, ref int max)
	{
		// Leaves min and max as the caller passed them when nothing is equipped or the equipped
		// item is not a weapon; the last two outputs of GetWeaponPower are discarded.
		if (ItemList.e == -1)
		{
			return;
		}
		if (ItemList.itemBool[ItemList.e] && this.GetItemWeapon(ItemList.e))
		{
			float speed = 0f;
			float knock = 0f;
			DataBase.GetWeaponPower(ItemList.itemNum[ItemList.e], ItemList.itemMin[ItemList.e], ItemList.itemMax[ItemList.e], ItemList.itemSp[ItemList.e], ItemList.itemKnock[ItemList.e], ref min, ref max, ref speed, ref knock);
		}
	}

	public bool GetUseType(int i)
	{
		bool result = false;
		// True only for an occupied slot with a positive item id whose item type is Weapon.
		if (ItemList.itemBool[i] && ItemList.itemNum[i] > 0)
		{
			ItemEffect.Type type = (ItemEffect.Type)DataBase.dataItem[ItemList.itemNum[i]].type;
			if (type != ItemEffect.Type.Weapon)
			{
			}
			else
			{
				result = true;
			}
		}
		return result;
	}

	public ItemEffect.Type GetItemType2(int i)
	{
		return (ItemEffect.Type)DataBase.dataItem[ItemList.itemNum[i]].type;
	}

	public void SetRollItem(int i, MenuItemData roll)
	{
		// The sold and value labels are hidden for every inventory slot; a filled slot hands its
		// stored stats to ItemEffect, and an empty one shows only the no-data placeholder.
		roll.itemSold.gameObject.SetActive(false);
		roll.itemValue.gameObject.SetActive(false);
		if (ItemList.itemBool[i])
		{
			ItemEffect.SetRollData(ItemList.itemNum[i], roll, ItemList.itemMin[i], ItemList.itemMax[i], ItemList.itemSp[i], ItemList.itemKnock[i], 1f, ItemList.itemSPID[i], ItemList.itemSPLV[i], 0);
			return;
		}
		roll.itemNoData.gameObject.SetActive(true);
		roll.itemImage.gameObject.SetActive(false);
		roll.itemName.gameObject.SetActive(false);
		roll.itemType.gameObject.SetActive(false);
		roll.itemText.gameObject.SetActive(false);
		roll.itemDamage.gameObject.SetActive(false);
		roll.itemSpeed.gameObject.SetActive(false);
		roll.itemKnockBack.gameObject.SetActive(false);
		roll.itemSpecial.gameObject.SetActive(false);
	}

	private void Update()
	{
	}

	public void GetNewItem(int tempid, bool newflag = false, TempParam test = null, bool defaultparam = false, int special = 0, int speciallv = 0)
	{
		// j counts slots alongside the foreach so the first free slot is written; writing into
		// itemBool during the loop is allowed because it is an array.
		int j = 0;
		foreach (bool used in ItemList.itemBool)
		{
			if (!used)
			{
				ItemList.itemBool[j] = true;
				ItemList.itemNum[j] = tempid;
				if (this.GetItemWeapon(j))
				{
					int min = 0;
					int max = 0;
					int knock = 0;
					int speed = 0;
					ItemList.GetSetParameter(tempid, ref min, ref max, ref knock, ref speed);
					ItemList.itemMin[j] = min;
					ItemList.itemMax[j] = max;
					ItemList.itemKnock[j] = knock;
					ItemList.itemSp[j] = speed;
					ItemList.itemSPID[j] = 0;
					ItemList.itemSPLV[j] = 0;
					DataBase.GetSpecial(ref ItemList.itemSPID[j], ref ItemList.itemSPLV[j], ItemList.itemNum[j]);
					// Overrides apply in order, and later ones win: rolled values, then test, then
					// defaultparam zeros, then special. For example, defaultparam with special 5,
					// level 2 gives all stats 0, SPID 5 and SPLV 2.
					if (test != null)
					{
						ItemList.itemMin[j] = test.min;
						ItemList.itemMax[j] = test.max;
						ItemList.itemKnock[j] = test.knock;
						ItemList.itemSp[j] = test.sp;
						ItemList.itemSPID[j] = test.spid;
						ItemList.itemSPLV[j] = test.splv;
					}
					if (defaultparam)
					{
						ItemList.itemMin[j] = 0;
						ItemList.itemMax[j] = 0;
						ItemList.itemKnock[j] = 0;
						ItemList.itemSp[j] = 0;
						ItemList.itemSPID[j] = 0;
						ItemList.itemSPLV[j] = 0;
					}
					if (special != 0)
					{
						ItemList.itemSPID[j] = special;
						ItemList.itemSPLV[j] = speciallv;
					}
				}
				if (newflag)
				{
					this.SetNewIndex(j, true);
				}
				break;
			}
			j++;
		}
	}

	public static int GetSetPowerMin()
	{
		// Unity's integer Random.Range excludes its upper bound, so this gives -6 to 5; the speed
		// and knock versions give -11 to 10.
		return UnityEngine.Random.Range(-6, 6);
	}

	public static int GetSetPowerMax()
	{
		return UnityEngine.Random.Range(-6, 6);
	}

	public static int GetSetSpeed()
	{
		return UnityEngine.Random.Range(-11, 11);
	}

	public static int GetSetKnock()
	{
		return UnityEngine.Random.Range(-11, 11);
	}

	public static void GetSetParameter(int id, ref int min, ref int max, ref int knock, ref int speed)
	{
		// Rolls offsets so that base plus offset stays at least 1 for both powers, with the
		// minimum not above the maximum. For example, powerMax 3 and max -5 gives -2, so max
		// becomes -2 and the total is 1; powerMin 2 and min 4 gives 6 > 1, so min drops by 5 to
		// -1, giving a total of 1.
		min = UnityEngine.Random.Range(-6, 6);
		max = UnityEngine.Random.Range(-6, 6);
		if (DataBase.dataItem[id].powerMax + max < 1f)
		{
			max = (int)(-DataBase.dataItem[id].powerMax + 1f);
		}
		if (DataBase.dataItem[id].powerMin + min > DataBase.dataItem[id].powerMax + max)
		{
			min -= (int)(DataBase.dataItem[id].powerMin + min - (DataBase.dataItem[id].powerMax + max));
		}
		if (DataBase.dataItem[id].powerMin + min < 1f)
		{
			min = (int)(-DataBase.dataItem[id].powerMin + 1f);
		}

		knock = UnityEngine.Random.Range(-11, 11);
		// Knock and speed offsets are clamped so the percent total never goes below zero. For
		// example, knockBackRate 0.05 and knock -8 gives -3, so knock becomes -5 and the total is
		// 0.
		if (DataBase.dataItem[id].knockBackRate * 100f + knock < 0f)
		{
			knock = -(int)(DataBase.dataItem[id].knockBackRate * 100f);
		}

		speed = UnityEngine.Random.Range(-11, 11);
		if (DataBase.dataItem[id].spRate * 100f + speed < 0f)
		{
			speed = -(int)(DataBase.dataItem[id].spRate * 100f);
		}
	}
}
