/*
 * Item helpers keyed by a DataBase.dataItem template id. GetItem2 routes a picked-up item: types 1
 * to 4 go into ItemList, any other type is applied at once through Use2, and a message is posted
 * through Info.main. SetRollData fills a MenuItemData row with name, price and type-specific
 * stats, GetSound plays the pickup sound for a type, and GetItem is the chest path that spawns
 * visuals under a parent and calls GetItem2 with openChest set.
 */
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(201)]
public class ItemEffect : MonoBehaviour
{
	public int id = 0;
	public Type type = Type.Use;
	public Kouka kouka = Kouka.NoUp;
	public StringLocalize itemName;
	public StringLocalize dataMessage;
	public StringLocalize useMessage;
	public int volume = 0;
	public int value = 100;
	public bool ads = false;

	[HideInInspector]
	public TempParam tempParam;

	/// <summary>
	/// Cast from a template's effect integer in Use2, so member order must match stored values;
	/// NoUp, EnemyKill and Weapon have no case there and do nothing.
	/// </summary>
	public enum  Kouka
	{
		NoUp,
		HPMaxUp,
		STRUp,
		ExpUp,
		Care,
		EnemyKill,
		Coin,
		Weapon,
		Food,
		CarePercent,
		INN,
		Battle,
		Negotiate,
		PointUp,
	}//public enum  Kouka

	/// <summary>
	/// Cast from a template's type integer, and GetItem2 and CheckBagPack test raw values 1 to 4
	/// (Scroll, Weapon, Food, Recovery) and 5 (Coin), so members must not be reordered.
	/// </summary>
	public enum Type
	{
		Use,
		Scroll,
		Weapon,
		Food,
		Recovery,
		Coin,
		Ads,
		TalkItem,
		EXP,
		Point,
		HP,
		STR,
	}

	/// <summary>
	/// The first switch stores or applies the item; the second posts the inventory pickup message
	/// only after ItemList has taken it.
	/// </summary>
	public static void GetItem2(int tempID, TempParam tempParam, bool openChest = false)
	{
		switch (DataBase.dataItem[tempID].type)
		{
			//スクロール・道具・武器
			case 1:
			case 2:
			case 3:
			case 4:
				ItemList.main.GetNewItem(tempID, true, tempParam);
				break;

			//即効果消費
			case 5:
				// Coin items are applied at once and announced with name and amount only on the
				// chest path; a drop pickup adds no message here.
				Use2(tempID);
				if(openChest)
                {
					Info.main.SetGotobj(DataBase.dataItem[tempID].name.GetText());
					Info.main.SetVolume((int)DataBase.dataItem[tempID].effectvalue);
					Info.main.SetMessage(DataBase.GetItemEffectMessage(tempID), false, 1.5f);
				}
				break;

			//そのほか
			default:
				// Any other type is applied at once and always announced with its effect message.
				Use2(tempID);
				Info.main.SetMessage(DataBase.GetItemEffectMessage(tempID), false, 1.5f);
				break;
		}//switch (DataBase.dataItem[tempID].type)

		switch (DataBase.dataItem[tempID].type)
		{
			//スクロール・道具・武器
			case 1:
			case 2:
			case 3:
			case 4:
				// Name and truncated effect value are stored on Info just before the GetItem
				// message is chosen.
				Info.main.SetGotobj(DataBase.dataItem[tempID].name.GetText());
				Info.main.SetVolume((int)DataBase.dataItem[tempID].effectvalue);
				Info.main.SetMessageSel(Message.MessageType.GetItem, false);
				break;
		}


	}//public void GetItem2()

	public string GetName()
	{
		return this.itemName.GetText();

	}//public string GetName()

	public string GetDataMessage()
	{
		return this.dataMessage.GetText();

	}//public string GetDataMessage()

	void Awake()
	{

	}

	/// <summary>
	/// Stores the template's name and raw effect value on Info, then applies the effect with the
	/// value truncated to an int, so 2.7 applies 2.
	/// </summary>
	public static void Use2(int tempID)
	{
		print("アイテムを使った、効果発動");

		int vol = (int)DataBase.dataItem[tempID].effectvalue;

		Info.main.SetGotobj(DataBase.dataItem[tempID].name.GetText());
		Info.main.SetVolume(DataBase.dataItem[tempID].effectvalue);

		switch ((ItemEffect.Kouka)DataBase.dataItem[tempID].effect)
		{
			case Kouka.HPMaxUp:
				Info.main.pc.AddHP(vol);
				break;
			case Kouka.STRUp:
				Info.main.pc.AddSTR(vol);
				break;
			case Kouka.ExpUp:
				Info.main.pc.AddEXP(vol, true);
				break;
			case Kouka.PointUp:
				Info.main.GetPoint(vol);
				break;
			// Both recovery kinds play the same sound and count once toward totalRecovery,
			// whatever the amount.
			case Kouka.Care:

				Info.main.pc.Recover(vol);
				Sound.Play(30, 3, false);
				Info.main.pc.totalRecovery += 1;

				break;
			case Kouka.CarePercent:
				Info.main.pc.RecoverPercent(vol);
				Sound.Play(30, 3, false);
                Info.main.pc.totalRecovery += 1;
                break;
			case Kouka.Food:
				Info.main.pc.RecoverFullness(vol);
                Info.main.pc.totalEat += 1;
                Sound.Play(29, 3, false);
				break;
			// Restores HP and fullness to 100 percent, with no sound and no recovery or eating
			// count.
			case Kouka.INN:
				Info.main.pc.RecoverPercent( 100 );
				Info.main.pc.RecoverFullness( 100 );

				break;
			case Kouka.Negotiate:

				break;
			case Kouka.Battle:

				break;
			case Kouka.Coin:

				Info.main.pc.GetCoin(vol);
				break;
		}//switch ((ItemEffect.Kouka)DataBase.dataItem[tempID].effect)

	}//void Use2()


	/// <summary>
	/// True means the pickup must be refused: only inventory types 1 to 4 are checked, refused when
	/// ItemList.main.GetGet() is false, and other types never block.
	/// </summary>
	public static bool CheckBagPack( int tempID )
    {
		bool ret = false;

        switch (DataBase.dataItem[tempID].type)
        {
            //スクロール・道具・武器
            case 1:
            case 2:
            case 3:
            case 4:
				if (!ItemList.main.GetGet())
					ret = true;
				break;

		}//switch (DataBase.dataItem[tempID].type)

		return ret;

	}//public static bool CheckBagPack( int tempID )


	/// <summary>
	/// Fills one menu row for a template; the visible parts depend on its type, and for weapons
	/// min, max, sp and knock feed DataBase.GetWeaponPower while spid and splv select the special
	/// text.
	/// </summary>
	public static void SetRollData( int tempID, MenuItemData roll, int min, int max, int sp, int knock, float valueRate, int spid, int splv, int shopValue = 0 )
    {
        roll.itemImage.sprite = DataBase.GetItemSprite(tempID);
        roll.itemName.text = DataBase.dataItem[tempID].name.GetText();

		// A nonzero shopValue replaces the catalog price; either is scaled by valueRate and
		// truncated, so price 150 at rate 0.5 shows 75G.
		if( shopValue != 0 )
			roll.itemValue.text = "" + (int)(shopValue * valueRate) + "G";
		else
			roll.itemValue.text = "" + (int)(DataBase.dataItem[tempID].price * valueRate) + "G";

		roll.itemName.gameObject.SetActive(true);
		roll.itemNoData.gameObject.SetActive(false);
		roll.itemImage.gameObject.SetActive(true);

        string dataMessage = "";

        switch ((ItemEffect.Type)DataBase.dataItem[tempID].type)
        {
            // Text-only types hide the stat rows and show the data message with [volume] replaced
            // by the effect value.
            case ItemEffect.Type.TalkItem:
            case ItemEffect.Type.EXP:
            case ItemEffect.Type.Point:
            case ItemEffect.Type.HP:
            case ItemEffect.Type.STR:
            case ItemEffect.Type.Use:
                roll.itemType.gameObject.SetActive(false);
                roll.itemText.gameObject.SetActive(true);
                roll.itemDamage.gameObject.SetActive(false);
                roll.itemSpeed.gameObject.SetActive(false);
                roll.itemKnockBack.gameObject.SetActive(false);
				roll.itemSpecial.gameObject.SetActive(false);
				dataMessage = DataBase.GetItemDataMessage(tempID);
                dataMessage = dataMessage.Replace("[volume]", "" + DataBase.dataItem[tempID].effectvalue);
                roll.itemText.text = dataMessage;
                break;

			case ItemEffect.Type.Weapon:
				roll.itemType.gameObject.SetActive(true);
				roll.itemText.gameObject.SetActive(false);
				roll.itemDamage.gameObject.SetActive(true);
				roll.itemSpeed.gameObject.SetActive(true);
				roll.itemKnockBack.gameObject.SetActive(true);
				roll.itemSpecial.gameObject.SetActive(true);
				// Weapon type names sit in dataText from 600 on, offset by the template's
				// weaponType.
				string weaponType = DataBase.dataText[600 + DataBase.dataItem[tempID].weaponType].text.GetText();
				roll.itemType.text = DataBase.dataText[510].text.GetText() + ": " + weaponType;

				//ダメージ判定
				int damageMin = 0, damageMax = 0;
				float valueSpeed = 0, valueKnock = 0;

				DataBase.GetWeaponPower(tempID, min, max, sp, knock, ref damageMin, ref damageMax, ref valueSpeed, ref valueKnock);

				//速度
    			string kassan = "<color=#ffffff>";
			    // A negative modifier shows orange, positive green and zero white; knockback and
			    // each damage bound use the same rule, so min and max can differ in color.
			    if (sp < 0)
				    kassan = "<color=#ff9600>";
			    if (sp > 0)
				    kassan = "<color=#96c800>";

				roll.itemSpeed.text = DataBase.dataText[512].text.GetText() + ": " + kassan + (int)valueSpeed + "%</color>";

				//ノックバック
				kassan = "<color=#ffffff>";
				if (knock < 0)
					kassan = "<color=#ff9600>";
				if (knock > 0)
					kassan = "<color=#96c800>";

				roll.itemKnockBack.text = DataBase.dataText[513].text.GetText() + ": " + kassan + (int)valueKnock + "%</color>";

				//ダメージ
				kassan = "<color=#ffffff>";
				if (min < 0)
					kassan = "<color=#ff9600>";
				if (min > 0)
					kassan = "<color=#96c800>";

				string kassan2 = "<color=#ffffff>";
				if (max < 0)
					kassan2 = "<color=#ff9600>";
				if (max > 0)
					kassan2 = "<color=#96c800>";

				roll.itemDamage.text = "" + DataBase.dataText[511].text.GetText() + ": " + kassan + damageMin + "</color> - " + kassan2 + damageMax + "</color>";

				//特殊
				roll.itemSpecial.text = "" + DataBase.dataText[514].text.GetText() + ": " + DataBase.GetDataSpecialText(spid, splv);

				//可変サイズ調整
				if( roll.gameObject.activeInHierarchy )
				{
					// Resets the special label to the row's base size, then widens it to its
					// preferred width when larger, capped at 220; base width 150 with preferred
					// 180 gives 180, with preferred 300 gives 220.
					roll.itemSpecial.rectTransform.sizeDelta = roll.size;

					if (roll.size.x < roll.itemSpecial.preferredWidth && roll.itemSpecial.preferredWidth < 220)
						roll.itemSpecial.rectTransform.sizeDelta = new Vector2(roll.itemSpecial.preferredWidth, roll.size.y);
					else if(roll.size.x < roll.itemSpecial.preferredWidth && roll.itemSpecial.preferredWidth > 220)
						roll.itemSpecial.rectTransform.sizeDelta = new Vector2(220, roll.size.y);
				}

				break;

			default:
                roll.itemType.gameObject.SetActive(true);
                roll.itemText.gameObject.SetActive(true);
                roll.itemDamage.gameObject.SetActive(false);
                roll.itemSpeed.gameObject.SetActive(false);
                roll.itemKnockBack.gameObject.SetActive(false);
				roll.itemSpecial.gameObject.SetActive(false);
				roll.itemType.text = DataBase.dataText[510].text.GetText() + ": " + (ItemEffect.Type)DataBase.dataItem[tempID].type;
                dataMessage = DataBase.GetItemDataMessage(tempID);
                dataMessage = dataMessage.Replace("[volume]", "" + DataBase.dataItem[tempID].effectvalue);
                roll.itemText.text = dataMessage;
                break;
        }


        // Recovery and Food then replace the enum name from the default branch with localized
        // labels from dataText 780 and 781.
        switch ((ItemEffect.Type)DataBase.dataItem[tempID].type)
        {
            case ItemEffect.Type.Recovery:
                roll.itemType.text = DataBase.dataText[510].text.GetText() + ": " + DataBase.dataText[780].text.GetText(); 
                break;
            case ItemEffect.Type.Food:
                roll.itemType.text = DataBase.dataText[510].text.GetText() + ": " + DataBase.dataText[781].text.GetText(); 
                break;
        }
    }


    /// <summary>
    /// Same choice as ItemDrop's pickup: Food and Recovery share one sound, Weapon has its own,
    /// every other type a third.
    /// </summary>
    public static void GetSound( int itemTempID )
    {
		switch ((ItemEffect.Type)DataBase.dataItem[itemTempID].type)
		{
			//回復,食品
			case ItemEffect.Type.Food:
			case ItemEffect.Type.Recovery:
				Sound.Play(35, 2, true);
				break;

			//武器
			case ItemEffect.Type.Weapon:
				Sound.Play(37, 2, true);
				break;

			//その他
			default:
				Sound.Play(8, 2, true);
				break;
		}

	}//public static void GetSound( int itemTempID )


	//本体
	public static void GetItem( int itemTempID, GameObject effect, GameObject parentObj, TempParam tempParam)
    {
        //エフェクト出力
        if(effect)
        {
			// The optional effect goes under parentObj with its local values kept and is removed
			// after three seconds.
			GameObject clone = Instantiate(effect);
			clone.transform.SetParent(parentObj.transform, false);
			Destroy(clone, 3.0f);
		}

		//上のやつ
		GameObject dropUpClone = Instantiate(Info.main.itemDropUp.gameObject, parentObj.transform); //ドロップアイテムUp
		// The rising icon is created under parentObj before GetItem2 runs and gets the item's
		// sprite afterwards; openChest true makes coin items announce themselves.
		dropUpClone.transform.SetParent( parentObj.transform, false );

        //効果発動
        ItemEffect.GetItem2(itemTempID, tempParam, true);

		dropUpClone.GetComponent<SpriteRenderer>().sprite = DataBase.GetItemSprite(itemTempID);

	}//public void GetItem( int itemTempID )




}
