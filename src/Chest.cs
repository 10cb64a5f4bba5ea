/*
 * Runs a map chest. At Start it either draws an item ID for a normal chest from the chest table,
 * or loads change weights for a pandora chest from the pandora table, and then names the object.
 * When the player touches it, Hit gives a normal chest's item to ItemEffect, while a pandora chest
 * starts a circle that grows in FixedUpdate. BlockChangeTarget or ChestChangeTarget roll a
 * weighted outcome for each PandoraOption object the circle reaches. Each result goes to
 * PandoraOption.Change, and one object picked in advance as certainty is forced to change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝箱クラス
/// </summary>
public class Chest : MonoBehaviour {

	//インスペクタ上で設定できる宝箱のレア度
	public int tempID;

	//選ばれた宝箱のアイテムIDを格納し、オープン時に使用する
	public int itemTempID;

	//オープン時の宝箱のスプライト
	public Sprite open;

	//エフェクトのプレハブ
	public GameObject effect;

	//パンドラの箱かどうか
	public bool pandoraFlag = false;

	/// <summary>
	/// Supplies the tempEnemy, tempChest, tempTrap and tempPandora templates that ChangeObjs hands
	/// to PandoraOption.Change.
	/// </summary>
	public PandoraChange change;

	[HideInInspector]
	public TempParam tempParam;

	private Info info;

	private FillIn fillIn;

	private float[] rateMin;
	private float[] rateMax;
	/// <summary>
	/// Rarity range loaded from the pandora table; every enemy, chest or pandora chest created by a
	/// change draws its table ID from this range for the current floor.
	/// </summary>
	private int rareMin;
	private int rareMax;

	/// <summary>
	/// パンドラ効果の進行中フラグ
	/// </summary>
	bool pandoraMain = false;

	/// <summary>
	/// パンドラの距離感スタート時に使用
	/// </summary>
	float dis = 0;

	/// <summary>
	/// trueの場合は開始時に宝データを設定しない
	/// </summary>
	public bool isShop = false;

	//識別用ネーム
	static int cntname = 0;

	//パンドラ解放時に必ず変化させるオブジェクト
	GameObject certainty;

	//デバッグ文字列ログ
	[HideInInspector]
	public string log;

	//ヒット多数を防ぐ
	bool hitCheck = true;

	//必ず変化させる対象を選ぶかどうか
	bool vitallyCheck = true;

	/// <summary>
	/// 箱の場合のアイテム内容情報
	/// </summary>
	[HideInInspector]
	public string itemlog = string.Empty;

	//ブロックのランダム変化
	float[] blockChange = new float[4];

	/// <summary>
	/// Shows the closed sprite at once and keeps the open one for Hit to swap in; a SpriteRenderer
	/// must be on this object.
	/// </summary>
	public void SetSprite(Sprite closedSprite, Sprite openSprite)
	{
		GetComponent<SpriteRenderer> ().sprite = closedSprite;
		open = openSprite;
	}

	// Use this for initialization
	void Start () {
		//鍵がかかっている宝箱リストからIDを選択し該当のdataChestから情報受け取り、選択
	
		//通常の宝箱もしくはパンドラ
		if (!isShop) {
			//通常ボックス
			if (!pandoraFlag) {
				// tempID indexes dataChest here but dataPandora below, so its valid range depends
				// on pandoraFlag.
				SetTempData (DataBase.dataChest [tempID]);
				//パンドラ箱
			} else {
				SetTempData (DataBase.dataPandora [tempID]);
			}
		}

		//ネーム作成以下デフォルト
		cntname ++;
		// cntname is static, so each chest started in a run gets its own number; the third chest
		// holding item 12 becomes Chest3_12_ followed by that item's name. itemTempID must be a
		// valid dataItem index even for pandora chests, which do not set it here.
		name = "Chest" + cntname + "_" + itemTempID + "_" + DataBase.dataItem[itemTempID].name.GetText();
	}

	//通常の宝箱
	public void SetTempData(DataBase.DataChest temp)
	{
		// The item is drawn for the current floor within the encounter rarity range and type of
		// the dataChest entry at tempID; DataBase.logGetItemID is read right after the draw for
		// the opening logs.
		print ("chest_tempid=" + tempID);
		//箱は特殊なアイテムも高確率でプレイヤーに大きく貢献する
		itemTempID = DataBase.GetItemID(FillIn.Floor, DataBase.dataChest[tempID].encounterRareMin, DataBase.dataChest[tempID].encounterRareMax, DataBase.dataChest[tempID].encounterType, false, true, false);
		itemlog = DataBase.logGetItemID;
	}



	/// <summary>
	/// pandora パンドラボックス
	/// </summary>
	/// <param name="temp"></param>
	public void SetTempData(DataBase.DataPandora temp)
	{
		//ブロックと宝箱で別々の変化関数を作成予定
		blockChange[0] = temp.blockChangeNoneRatio;
		// Weight order is 0 no change, 1 enemy, 2 chest, 3 trap, matching the switch cases in
		// BlockChangeTarget.
		blockChange[1] = temp.blockChangeEnemyRatio;
		blockChange[2] = temp.blockChangeChestRatio;
		blockChange[3] = temp.blockChangeTrapRatio;

		// Weight order is 0 no change, 1 enemy, 2 pandora, matching ChestChangeTarget.
		chestChange[0] = temp.chestChangeNoneRatio;
		chestChange[1] = temp.chestChangeEnemyRatio;
		chestChange[2] = temp.chestChangePandoraRatio;

		//レア度
		rareMin = temp.changeRareMin;
		rareMax = temp.changeRareMax;
	}

	/// <summary>
	/// 使用しません
	/// </summary>
	public void SetChoose()
    {
    }

	//パンドラの霧
	void FixedUpdate()
	{
		// Nothing spreads until Hit sets pandoraMain on a pandora chest.
		if (!pandoraMain)
			return;

		//広がって行く最低一つ選ばれる
		if (vitallyCheck)
		{
			//絶対変化させる
			RaycastHit2D[] hit = Physics2D.CircleCastAll(transform.position, 512, Vector2.zero);

			//絶対変化させる
			print("トラップ最低１つ変化 " + hit.Length);
			// The first active step casts the full 512 radius once to pick the certainty object,
			// so at least one eligible object changes even if every roll comes up as no change.
			if (hit.Length > 0)
			{
				List<GameObject> tempList = new List<GameObject>();

				foreach (RaycastHit2D h in hit)
				{
					//トラップはchestタグではなくブロックタグの仲に持っている
					if (h.collider.tag == "Block" || h.collider.tag == "Chest")
					{
						PandoraOption option = h.collider.GetComponent<PandoraOption>();

						// ブロックが持っているpandoraオプションを持っていたら候補者リストに格納する(wallは除外)
						if (option)
						{
							print("パンドラ　" + h.collider.gameObject.name + "  " + gameObject.name);

							//絶対変更対象リストへ
							tempList.Add(h.collider.gameObject);
						}
					}
				}

				//もし対象が一つもなければパンドラフラグを切る
				if (tempList.Count == 0)
				{
					// With no eligible object in range, the spread ends before it starts.
					pandoraMain = false;
					return;
				}

				//１つ以上あるという事は必ず一つが変化する
				int r = Random.Range(0, tempList.Count);

				//ブロック変化用に渡す一致マーク
				certainty = tempList[r];

				print("最低一つ変化 " + certainty.gameObject + " " + tempList.Count + " " + r);

				//次回のフレーム用に初期化
				tempList.Clear();
				// After a successful pick the selection is not repeated for this opening.
				vitallyCheck = false;
			}
		}

		//広がる
		dis += Time.deltaTime * 160;


		// dis grows by 160 units per second, so the circle reaches the 512 limit after about 3.2
		// seconds. Each step re-casts the whole disc, so objects handled earlier are hit again.
		RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, dis, Vector2.zero);

		foreach (RaycastHit2D h in hits) {

			PandoraOption option = h.collider.GetComponent<PandoraOption> ();
			// Only objects with PandoraOption take part. Add registers this chest with the object
			// so that CheckPandora skips it on later steps.
			if (!option)
				continue;

			//一度変化を受けているブロックは 変化しない 餌の残骸や別のパンドラ箱が含まれます
			if (option.CheckPandora(gameObject))
				continue;

			//変化スタートリストに入れる 予約マーク
			h.collider.GetComponent<PandoraOption> ().Add (gameObject);

			print("パンドラ変化");

			//選んでから変化するか
			if (h.collider.tag == "Block") {
				BlockChangeTarget(h.collider.gameObject);
			}
			if (h.collider.tag == "Chest") {
				ChestChangeTarget(h.collider.gameObject);
			}
		}

		//フレームアウトしない場合は取りあえずフラグOFF
		if (dis > 512) {
			// Past the 512 limit the effect stops, and objects further away are never reached.
			pandoraMain = false;
		}
	}

	//ブロックのランダム変化
	void BlockChangeTarget(GameObject obj)
	{
		//選ばれるサンプルに確率を引き渡す
		int choice = Choice.GetChoice(blockChange);

		//確率パーセント
		float kakuritu = 0;

		//0（変化しないブロック）が選ばれた場合
		if (choice == 0) {
			//通過対象が絶対変化対象と同じ場合
			if (certainty == obj) {
				//選ばれるサンプルに確率を引き渡すが0は適応されない
				choice = Choice.GetChoice (new float[] { blockChange [1], blockChange [2], blockChange [3] });
				//そのため一つシフトする
				choice ++;

				//0を除いた確率一覧を作成
				float[] temp = new float[]{ blockChange [1], blockChange [2], blockChange [3] };
				//算出
				kakuritu = GetKakuritu(choice-1, temp, "blockChange");
			} else {
				// When the roll is 0, an ordinary object keeps its state. For certainty, the roll
				// above left out weight 0 and the ++ maps the reduced index back onto blockChange,
				// so reduced index 2 becomes 3, trap. The percentage is taken from the reduced
				// table.
				return;
			}
		}
		//0以外が選ばれた場合は通常計算
		else {
			//0のなしも含めた確率一覧を作成
			float[] temp = blockChange;
			//通常の算出方式　choiceは0が除かれているのでchoiceで演算をしてもズレは生じない
			kakuritu = GetKakuritu (choice, temp,"blockChange normal");
		}

		//%表記用の文言
		string changeLog = "パンドラで敵に変化:確率=" + kakuritu + "%";
		//様々な状態に変化させる
		switch (choice)
		{
		// Enemy and chest draw a table ID for the current floor within rareMin..rareMax, while the
		// trap passes 0 as its ID.
		case 1:
			ChangeObjs(change.tempEnemy, 
				obj, 
				DataBase.GetFloorRare<DataBase.DataEnemy>(FillIn.Floor, rareMin,rareMax, DataBase.dataEnemy),
				Block.Type.enemy,
				changeLog);
			break;
		case 2:
				changeLog = "パンドラで宝に変化:確率=" + kakuritu + "%";
			ChangeObjs(change.tempChest,
				obj,
				DataBase.GetFloorRare<DataBase.DataChest>(FillIn.Floor, rareMin, rareMax, DataBase.dataChest),
				Block.Type.chest,
				changeLog);
			break;
		case 3:
				changeLog = "パンドラでトゲに変化:確率=" + kakuritu + "%";
			ChangeObjs(change.tempTrap,
				obj,0,
				Block.Type.trap,changeLog);
			break;
		}
	}

	/// <summary>
	/// テーブルの数値から表記上の確率を算出する
	/// </summary>
	/// <param name="index"></param>
	/// <param name="ratios"></param>
	/// <param name="test"></param>
	/// <returns></returns>
	float GetKakuritu(int index, float[] ratios,string test = "")
	{
		//確率パーセントの格納、返し
		float kakuritu = 0;
		//確率差を算出する母数
		float total = 0;

		//全体値を取る
		foreach (float a in ratios)
			total += a;

		//100%に対する倍率
		float scale = 100 / total;

		//該当値が100%に占める幅を取る
		kakuritu = scale * (ratios [index]);

		// Gives the weight's share of the whole table in percent: for ratios {2, 1, 1, 0} and
		// index 1, total is 4, scale is 25 and the result is 25.
		return kakuritu;
	}

	//宝箱内容のランダム変更
	float[] chestChange = new float[3];

	/// <summary>
	/// Uses the same scheme as BlockChangeTarget over chestChange: a chest can become an enemy or a
	/// pandora chest, and a no-change roll is re-rolled only for certainty, so reduced index 1
	/// becomes 2, pandora.
	/// </summary>
	void ChestChangeTarget(GameObject obj)
	{
		//選ばれるサンプルに確率を引き渡す
		int choice = Choice.GetChoice (chestChange);

		//確率パーセント
		float kakuritu = 0;

		//変化しないが選ばれた場合
		if (choice == 0)
		{
			//通過対象が絶対変化対象と同じ場合
			if (certainty == obj)
			{
				//選ばれるサンプルに確率を引き渡すが0は適応されない
				choice = Choice.GetChoice(new float[] { chestChange[1], chestChange[2] });
				//そのため一つシフトする
				choice++;

				//0を除いた確率一覧を作成
				float[] temp = new float[] { chestChange[1], chestChange[2]};
				//算出
				kakuritu = GetKakuritu(choice - 1, temp, "chestChange");
			}
			else
			{
				return;
			}
		}
		else
		{
			//0のなしも含めた確率一覧を作成
			float[] temp = chestChange;
			//通常の算出方式　choiceは0が除かれているのでchoiceで演算をしてもズレは生じない
			kakuritu = GetKakuritu(choice, temp, "chestChange Normal");
		}


		//%表記用の文言
		string changeLog = "パンドラで敵に変化:確率=" + kakuritu + "%";
		//様々な状態に変化させる
		switch (choice)
		{
		case 1:
			ChangeObjs(change.tempEnemy,
				obj,
				DataBase.GetFloorRare<DataBase.DataEnemy>(FillIn.Floor, rareMin, rareMax, DataBase.dataEnemy),
				Block.Type.enemy,
				changeLog);
			break;
		case 2:
			changeLog = "パンドラでパンドラに変化:確率=" + kakuritu + "%";
			// A chest that turns pandora draws its ID from dataPandora, the same table Start reads
			// for pandora chests.
			ChangeObjs(change.tempPandora,
				obj,
				DataBase.GetFloorRare<DataBase.DataPandora>(FillIn.Floor, rareMin, rareMax, DataBase.dataPandora),
				Block.Type.pandora,
				changeLog);
			break;
		}
	}

	//変化にかかる共通処理
	void ChangeObjs(GameObject template, GameObject target, int tempID, Block.Type type, string log)
	{
		//対象を選ぶ
		PandoraOption option = target.GetComponent<PandoraOption> ();
		//パンドラが持つ設計図と召喚したいテンプレートのデータを元に変化させる
		option.Change (template, tempID,type,log);
	}

	//ChestTriggerから呼び出し
	public void RelayOnTriggerEnter(Collider2D collision)
	{
		// Called by the child ChestTrigger, whose collider receives the contact.
		Hit(collision);
	}

	/// <summary>
	/// オープン時の演出
	/// </summary>
	/// <param name="other"></param>
	public void Hit(Collider2D other)
	{
		//多重ヒット防止
		if (!hitCheck)
			return;

		// Only the Player tag opens the chest. While the door flag is set, the touch is ignored
		// and hitCheck stays true, so a later touch can still open it.
		if (other.tag == "Player") {
			//扉フラグが立っている間は開かない
			if (Info.main.pc.GetDoorFlag ())
				return;

			//パンドラの場合はエフェクトと音が変わる
			if (pandoraFlag) {
				//効果音
				Sound.PauseMoment (1, 0);
				Sound.Play (11, 1, true);
				
				//パンドラの霧を開始
				pandoraMain = true;

				print ("パンドラ解放");

				// A pandora chest does not reach the item step below, so logChest is written here
				// as well.
				logChest = "パンドラ情報:\n" + log;

				FillIn.main.SetPandoraBackTenmetu ();

				//メッセージ表示
				Info.main.SetMessageSel (Message.MessageType.Pandora, false);

				//カメラ振動
				Camera.main.GetComponent<ShakeCamera>().SetData(0.5f, new Vector3(5f,5f,0));
				Camera.main.GetComponent<ShakeCamera>().Shake();
			}
			//通常のオブジェクト
			else {
				//ほぼ起きない..流石にセーフティ
				if (itemTempID > 0 && ItemEffect.CheckBagPack (itemTempID)) {
					// With a full pack the chest stays closed and hitCheck stays true, so it can
					// be opened after making room; ID 0 skips this check.
					Info.main.SetMessageSel (Message.MessageType.PackTooFull, true);
					return;
				}

				//出現音
				ItemEffect.GetSound (itemTempID);
			}

			//オープン時の画像に切り替え
			GetComponent<SpriteRenderer> ().sprite = open;

			//開けた宝箱の数
			Info.main.pc.totalChest ++;

			//多重ヒット防止
			hitCheck = false;

			// From here hitCheck is false, so the chest cannot open again. ID 0 means no item: a
			// pandora chest only plays its effect, parented to the chest and destroyed after 3
			// seconds, and a normal chest logs a warning.
			if (itemTempID == 0) {

				if (!pandoraFlag) {
					Debug.LogWarning ("Takara 宝からアイテム選択できませんでした itemTempID=" + itemTempID + "  tempID=" + tempID + " " + this.name);
				}

				//パンドラエフェクト
				if (effect && pandoraFlag) {
					GameObject effect = Instantiate (this.effect);
					effect.transform.SetParent (this.transform, false);
					Destroy (effect, 3);
				}

				return;
			}
				
			// logChest and logGetItem are static, so they hold the details of whichever chest
			// wrote to them last.
			ItemEffect.GetItem (itemTempID, effect, gameObject, tempParam);

			logChest = "宝箱情報:\n" + log;
			logGetItem = "取得アイテム情報:ソース=宝箱:\n"+ itemlog;
			Debug.Log("宝箱のアイテム取得:" + itemlog);
		}
	}

	/// <summary>
	/// ログ表示用
	/// </summary>
	static public string logChest = string.Empty;
	static public string logGetItem = string.Empty;
}
