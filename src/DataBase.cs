/*
 * Loads the game's balance tables from CSV text assets into static fields and dictionaries once at
 * startup, then offers weighted random lookups and sprite and text helpers over them. Awake picks
 * either the debug or the normal set of assets and reads the base-parameter sheet into the static
 * settings. It then builds each table through LoadData, which stores every parsed row in the
 * shared static `row` before constructing the record, so each record's parameterless constructor
 * reads its columns from that row. The lookups (GetFloor, GetFloorRare, GetItemID, GetSpecial,
 * GetShop) filter a table into parallel id and weight lists and hand the weights to
 * Choice.GetChoice. The first three also write a summary into logGetItemID. Everything they read
 * is static, so the tables, settings and atlas2 are shared by all callers and are usable only
 * after Awake has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// DefaultExecutionOrder(-100) makes Unity run this component's Awake ahead of scripts at the
/// default order 0, so those scripts find the static tables and settings filled when their own
/// Awake or Start runs.
/// </summary>
[DefaultExecutionOrder(-100)]
public class DataBase : MonoBehaviour
{
    //パラメーター　会社変更により、再計測
    public static float baseItemPower = 1.0f;               //武器攻撃力パラメーター
    /// <summary>
    /// LoadBaseParameter assigns every one of these static settings from a fixed row of the
    /// parameter CSV, so the initial values written here are only what is seen before Awake has
    /// loaded that sheet.
    /// </summary>
    public static float baseEnemyHP = 5.0f;                 //敵のHP設定 
    public static float baseEnemyDAM = 3.0f;                //敵の攻撃力  
    public static float baseEnemyMoveSP = 20f;              //敵の移動速度設定
    public static float baseEnemyJump = 200f;               //敵のジャンプ力設定
    public static float baseEnemyExp = 3.0f;                //敵の初期経験値設定
    public static float baseEnemyGold = 10.0f;              //敵の初期ゴールド
    public static float basePlayerHP = 30.0f;               //プレイヤー初期HP
    public static float basePlayerDAM = 4.0f;               //プレイヤー初期攻撃力
    public static float basePlayerMoveSP = 55.0f;           //プレイヤー最大移動速度設定
    public static float basePlayerJump = 450f;              //プレイヤーのジャンプ力
    public static float baseRollSP = 16.0f;                 //回転スピード
    public static float baseWeaponSP = 20f;                 //武器振り速度
    public static float baseKnockBackVol = 80f;             //接触時ノックバック基礎値
    public static float baseKnockBackVol2 = 160.0f;         //ノックバック武器、アイテム共通係数値
    public static float baseHara = 4f;                      //空腹値が0になってからのHP減少速度
    public static Vector2 baseBulletMagic;                  //魔法弾の設定値
    public static Vector2 baseBulletMagic2;                 //魔法弾2の設定値
    public static Vector2 baseBulletThrow;                  //投擲弾の設定値
    public static Vector2 baseBulletThrow2;                 //投擲弾2の設定値
    public static Vector2 baseBulletBow;                    //弓矢の設定値
    /// <summary>
    /// The four rarity rates need not add up to 100; GetSpecial divides each one by the number of
    /// specials in that rarity bucket, so 79 spread over 4 common specials gives each of them a
    /// weight of 19.75.
    /// </summary>
    public static float baseRateRateSP0 = 79f;              //出現倍率N
    public static float baseRateRateSP1 = 15f;              //出現倍率R
    public static float baseRateRateSP2 = 5f;               //出現倍率SR
    public static float baseRateRateSP3 = 1f;               //出現倍率LR
    public static float baseRateCure = 1.0f;                //回復薬出現率

    public static float basePandoraInterval = 1.0f;         //パンドラの箱初回以降出現間隔係数

    public static float baseItemValueRate = 1.0f;           //アイテム効果値倍率
    public static float baseEnemyRate = 1.0f;               //敵強度倍率
    public static float baseEnemyRateHP = 1.0f;             //敵増減HP
    public static float baseEnemyRateATK = 1.0f;            //敵増減ATK
    public static float baseEnemyRateEXP = 1.0f;            //敵増減EXP
    public static float baseEnemyRateGOLD = 1.0f;           //敵増減GOLD
    public static float baseDropItemLife = 10.0f;           //ドロップアイテム寿命
    public static float baseStrongValueRate = 1.0f;         //属性攻撃係数値

    public static float baseSpecialValue1 = 1.0f;           //スペシャル効果値１倍率設定
    public static float baseSpecialValue2 = 1.0f;           //スペシャル効果値２倍率設定
    public static float baseSpecialValue3 = 1.0f;           //スペシャル効果値３倍率設定

    public static float baseSpecialValueLV = 1.0f;          //スペシャル効果LV値増減暫定対応倍率
    public static float baseKnockBackTime = 1.0f;           //ノックバック時間倍率

    public static float baseDebugSPRate = 1f;               //しあわせ係数^0.xで計算

    public static int baseNewControl = 1;                   //0.従来 1.下コントローラー方式（新武器、しあわせは自動選択となる）

    public static float basePandoraWaitTime = 1.0f;         //パンドラの箱が初回か否かを判定時間

    public static float baseCureInterval = 5.0f;            //宿屋から歩きだして、一定の歩数経過後に状態異常回復
    public static int baseInnItemMax = 5;                   //宿屋アイテム数
    public static int baseShopItemMax = 5;                  //露店アイテム数

    public static float baseColorTimerInterval = 2.0f;      //ブロック色変化タイマー(看板や、敵出現時間の表示色変更に使っている現状)
    public static float baseLVUPTime = 2.0f;                //レベルアップ時間

    public static float baseMutekiTime = 1.0f;              //無敵時間

    public static int baseTestItemFlag = 0;                 //アイテムテストフラグ debugLoadがtrueでしか使えない、csvBPを読み込まないのでこの値が適用される
    public static float baseFloorTime1 = 5.0f;              //神殿階層へのアニメーション待機時間1
    public static float baseFloorTime2 = 10.0f;             //神殿階層へのアニメーション待機時間2

    public static int baseFallPointInterval = 1;            //巣からの落ちる量。

    /// <summary>
    /// textureName turns the textureID argument of GetSprite into a sprite-name prefix; index 0 is
    /// used for item sprites and index 1 by GetCharSprite, and an index outside 0–9 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] textureName = new string[] { "drop_item", "char_new", "weapon_sword", "weapon_bow",
            "weapon_arrow", "weapon_parabola", "weapon_throw", "weapon_throw2", "char_death", "char_face" };

    public static string baseVer;        //バージョン表示
    public static string baseSiteURL;    //公式サイト　推奨はh(s)tps://*.*/が推奨らしい　
    public static string baseURLAndroid; //アップデートをチェックするURL　google.androidマーケットのURLを格納
    public static string baseURLIOS;     //アップデートをチェックするURL　App StoreのURLを格納
    public static string baseTwitterURL; //Twitter関連のURL
    public static string basePrivacyURL; //プライバシーポリシーのURL
    public static int baseDebugMenu;                //デバッグメニューの設置有効化フラグ
    public static int baseDebugOther;               //debugOtherの発動有効化フラグ  指定したDebug関数などを使用できる
    public static string baseTestItem;   //アイテムテストの出現アイテムID、個数、特殊効果の指定格納

    //ADS
    public static int baseAdsFlag = 0;                  //ADS有効化、無効化フラグ 0無効 1有効
    public static string baseAppID_and;  //広告付与バナー接続キー
    public static string baseAppID_ios;  //広告付与バナー接続キー

    public static string baseAdsBanner = string.Empty;      //バナー広告用ユニットID
    public static string baseAdsInterstitial1 = string.Empty;   //インターステシャル広告用ユニットID　プロモーションコード問合せ時
    public static string baseAdsInterstitial2 = string.Empty;  //インターステシャル広告用ユニットID　プロモーションコード読み込み完了時 
    public static string baseAdsReward1 = string.Empty;     //リワード広告用ユニットID　プロモーションコードが取得できた際、1回表示して、その後10%の確率で広告視聴できる
    public static string baseAdsReward2 = string.Empty;     //リワード広告用ユニットID　夢幻海峡で使用、復活

    //ADS IOS
    public static string baseAdsBanner_ios = string.Empty;
    public static string baseAdsInterstitial1_ios = string.Empty;
    public static string baseAdsInterstitial2_ios = string.Empty;
    public static string baseAdsReward1_ios = string.Empty;
    public static string baseAdsReward2_ios = string.Empty;
    /// <summary>
    /// Static copy of the inspector-assigned atlas, set at the end of Awake; GetSprite and every
    /// helper built on it read this field, so none of them can be used before that assignment.
    /// </summary>
    public static SpriteAtlas atlas2;
    /// <summary>
    /// Set in the inspector; only the first DataBase to run Awake copies it into atlas2, because
    /// later instances return at the loadone check.
    /// </summary>
    public SpriteAtlas atlas;

    //共通ID　NCMBID
    public static string baseNCMBClassName = string.Empty;          //ニフクラメモリーのカウントアップクラス名
    public static string baseNCMBAppKey = string.Empty;             //ニフクラメモリーのアプリキー
    public static string baseNCMBClientKey = string.Empty;          //ニフクラメモリーのクライアントキー

    //CSV読み込み用ファイル
    public TextAsset csvStaff;
    /// <summary>
    /// Normal-mode CSV assets; in that mode Awake passes them to LoadBaseParameter or LoadData, one
    /// call per table.
    /// </summary>
    public TextAsset csvBaseParameter;
    public TextAsset csvPlayer;
    public TextAsset csvEnemy;
    public TextAsset csvStage;
    public TextAsset csvBullet;
    public TextAsset csvItem;
    public TextAsset csvChest;
    public TextAsset csvText;
    public TextAsset csvPandora;
    public TextAsset csvSpecial;
    public TextAsset csvShop;
    public TextAsset csvGrave;

    //DEBUG用
    public bool debugLoad=false;
    /// <summary>
    /// Counterparts used when debugLoad is true; that branch loads no staff asset, so dataStaff
    /// stays empty in debug mode.
    /// </summary>
    public TextAsset csvBaseParameterDebug;
    public TextAsset csvPlayerDebug;
    public TextAsset csvEnemyDebug;
    public TextAsset csvStageDebug;
    public TextAsset csvBulletDebug;
    public TextAsset csvItemDebug;
    public TextAsset csvChestDebug;
    public TextAsset csvTextDebug;
    public TextAsset csvPandoraDebug;
    public TextAsset csvSpecialDebug;
    public TextAsset csvShopDebug;
    public TextAsset csvGraveDebug;

    /// <summary>
    /// Fills all static data once. The static loadone flag stops a second instance from adding the
    /// same ids again, which Dictionary.Add would reject with an exception, and stops it from
    /// overwriting atlas2 with its own atlas.
    /// </summary>
    void Awake()
    {
        if(loadone) 
            return;
        loadone=true;
        //デバックでのＣＳＶロードの試験的場所移動
        if ( debugLoad ) 
        {
        
            // The record constructors read only the static row and never the base settings, so
            // loading the parameter sheet before or after the tables yields the same data in both
            // branches.
            LoadBaseParameter(csvBaseParameterDebug);
            LoadData<DataPlayer>(csvPlayerDebug, dataPlayer);
            LoadData<DataEnemy>(csvEnemyDebug, dataEnemy);
            LoadData<DataStage>(csvStageDebug, dataStage);
            LoadData<DataBullet>(csvBulletDebug, dataBullet);
            LoadData<DataItem>(csvItemDebug, dataItem);
            LoadData<DataChest>(csvChestDebug, dataChest);
            LoadData<DataText>(csvTextDebug, dataText);
            LoadData<DataPandora>(csvPandoraDebug, dataPandora);
            LoadData<DataSpecial>(csvSpecialDebug, dataSpecial);
            LoadData<DataShop>(csvShopDebug, dataShop);

        }
        else
        {

            // dataStaff is a List, so this call resolves to the List overload of LoadData, which
            // appends rows in file order without keys.
            LoadData<DataStaff>(csvStaff, dataStaff);
            LoadBaseParameter(csvBaseParameter);
            LoadData<DataPlayer>(csvPlayer, dataPlayer);
            LoadData<DataEnemy>(csvEnemy, dataEnemy);
            LoadData<DataStage>(csvStage, dataStage);
            LoadData<DataBullet>(csvBullet, dataBullet);
            LoadData<DataItem>(csvItem, dataItem);
            LoadData<DataChest>(csvChest, dataChest);
            LoadData<DataText>(csvText, dataText);
            LoadData<DataPandora>(csvPandora, dataPandora);
            LoadData<DataSpecial>(csvSpecial, dataSpecial);
            LoadData<DataShop>(csvShop, dataShop);

        }

        //IOSで開始時にアトラステクスチャがエラーになる現象の対策
        //ダミーでアトラス２を作成しておいて、それに継ぎ足していくはずだったのだが
        //Resorcesにすることであらかじめロードしてあるので、ピンクから回避できた
        //2021/05/14 かくれんぼでは、下記を通してない星屑でピンクが見られた。かくれんぼの方がビルド時間が開始時に掛かっているのが原因。
        atlas2= atlas;
    }

    void Update()
    {
    }

    /// <summary>
    /// Builds the atlas key as prefix, underscore, number: GetSprite(0, 12) asks atlas2 for
    /// "drop_item_12", and GetSprite(1, 33) asks it for "char_new_33".
    /// </summary>
    static public Sprite GetSprite(int textureID, int spriteID)
    {
        return atlas2.GetSprite( string.Empty + textureName[textureID] + "_" + spriteID);

    }

    /// <summary>
    /// Static so that the once-only guard in Awake holds across every DataBase instance and every
    /// scene load for as long as the static state lives.
    /// </summary>
    static bool loadone=false;

    /// <summary>
    /// Each table is keyed by the integer in column 0 of its CSV rows, and each record constructor
    /// stores the same column-0 value in its id field, so key and id agree.
    /// </summary>
    public static Dictionary<int, DataPlayer> dataPlayer = new Dictionary<int, DataPlayer>();
    public static Dictionary<int, DataEnemy> dataEnemy = new Dictionary<int, DataEnemy>();
    public static Dictionary<int, DataStage> dataStage = new Dictionary<int, DataStage>();
    public static Dictionary<int, DataBullet> dataBullet = new Dictionary<int, DataBullet>();
    public static Dictionary<int, DataItem> dataItem = new Dictionary<int, DataItem>();
    public static Dictionary<int, DataChest> dataChest = new Dictionary<int, DataChest>();
    public static Dictionary<int, DataText> dataText = new Dictionary<int, DataText>();
    public static Dictionary<int, DataPandora> dataPandora = new Dictionary<int, DataPandora>();
    public static Dictionary<int, DataSpecial> dataSpecial = new Dictionary<int, DataSpecial>();
    public static Dictionary<int, DataShop> dataShop = new Dictionary<int, DataShop>();

    public static List<DataStaff> dataStaff = new List<DataStaff>();

    /// <summary>
    /// Hand-off between LoadData and the record constructors: LoadData puts the current CSV row
    /// here and then calls new T(), whose constructor reads its columns from this field. A record
    /// built anywhere else would read whatever row was loaded last, or hit null before any load.
    /// </summary>
    static ArrayList row=null;

    /// <summary>
    /// Shared fields for the weighted lookups: GetFloor and GetFloorRare filter on the inclusive
    /// floorMin–floorMax range and on rare, and use encounterRatio as the draw weight. Subclasses
    /// don't all fill every field; any field left unset stays 0.
    /// </summary>
    public class DataObject//CreateDataObjectによる無空引数でインスタンス化を行う必要がある
    {
        public int id;//ID = 名前であると考えて、dataList[id]で参照する
        public int rare;
        public int floorMin;
        public int floorMax;
        /// <summary>
        /// Used only as a relative weight for Choice.GetChoice, so its scale matters only in
        /// relation to the other candidates in the same draw.
        /// </summary>
        public float encounterRatio;        //床出現倍率
    }

    //データテキスト
    public class DataText : DataObject
    {
        public StringLocalize text;           //テキスト
        public bool important;              //緊急フラグTrue（1）＝めっせージ欄が帰納になる
        public int time;                   //リセットされるまでの時間
        /// <summary>
        /// Column 2 becomes the main text and column 1 the first alternate-language text, and the
        /// two-character sequence backslash-n in the CSV is turned into a real line break in both.
        /// Column 3 is a flag where any non-zero value means true.
        /// </summary>
        public DataText()
        {
            id = CsvReader.Int(row[0]);

            text = new StringLocalize();
            text.mainText = ( string.Empty +  row[2]).Replace("\\n", "\n");
            text.settingLanguage[0].text = ( string.Empty +  row[1]).Replace("\\n", "\n");

            if (CsvReader.Int(row[3]) == 0){ important = false; }
            else { important = true; }
            time = CsvReader.Int(row[4]);

        }



    }

    //Staff職員用クラス　スタッフSP参照
    public class DataStaff
    {

        public int type;                    //スタッフの種類　1=dora 2=illustrator 3=PG 4=SE 5=SP 6=SPG
        public StringLocalize text;
        /// <summary>
        /// Uses the same text layout as DataText: column 2 is the main text and column 1 the
        /// alternate-language text, with escaped line breaks converted; column 0 is the staff type,
        /// and the record has no id.
        /// </summary>
        public DataStaff()
        {
            type = CsvReader.Int(row[0]);
            text = new StringLocalize();
            text.mainText = ( string.Empty +  row[2]).Replace("\\n", "\n");
            text.settingLanguage[0].text = ( string.Empty +  row[1]).Replace("\\n", "\n");

        }
    }

    //BulletDBのタイプ　ブーメラン等を追加する場合に参照する
    /*
    主人公　アイテム
    -1	
    -2	
    -3	

    敵
    1-1	SWORD		
    1-2	PARABOLA		
    1-3	BOW	
    1-4	THROW	MAGICの意

    1-6	炎象
    1-7	草象
    1-8	水象
    1-9	岩象
    1-10	星象
    */
    //弾
    public class DataBullet : DataObject
    {
        //すでにString型
        public string text;

        //int型
        public int category;                    //更新

        public int spriteID;                    //更新
        //float型
        public float knockRate;                 //更新
        public float powerRate;                 //更新
        public float speedRate;                 //更新
        public float lifeRate;                  //更新

        //空白フラグ
        public int explosionFlag;               //爆破フラグ
        public int effectType;                  //EFFECT  1.炎　2.草　3.水　4.岩　5.星
        public int flipNotFlag;                 //flip禁止フラグ

        /// <summary>
        /// Columns 0–9 are read in order, and knockRate comes last from column 10, after the three
        /// flag columns 7–9.
        /// </summary>
        public DataBullet()
        {
            id = CsvReader.Int(row[0]);
            text = ( string.Empty + row[1]);
            category = CsvReader.Int(row[2]);
            spriteID = CsvReader.Int(row[3]);
            powerRate = CsvReader.Float(row[4]);
            speedRate = CsvReader.Float(row[5]);
            lifeRate = CsvReader.Float(row[6]);
            explosionFlag = CsvReader.Int(row[7]);
            effectType = CsvReader.Int(row[8]);
            flipNotFlag = CsvReader.Int(row[9]);
            knockRate = CsvReader.Float(row[10]);
        }
    }

    //宝箱
    public class DataChest : DataObject
    {
        public int encounterRareMin;
        public int encounterRareMax;
        public int[] encounterType; //enemy＝is＝0 item=1
        public int gtype;            //0、武器 1、アイテム
        /// <summary>
        /// Columns 3 and 4 each hold a pair that CsvReader.IntSplit splits into the floor range and
        /// the encounter rare range; column 6 is the gtype value.
        /// </summary>
        public DataChest()
        {
            id = CsvReader.Int(row[0]);
            rare = CsvReader.Int(row[1]);
            encounterRatio = CsvReader.Float(row[2]);
            CsvReader.IntSplit(ref floorMin, ref floorMax, row[3]);
            CsvReader.IntSplit(ref encounterRareMin, ref encounterRareMax, row[4]);
            gtype = CsvReader.Int(row[6]);
            // Column 5 is a comma list of ints, so "0,1" gives {0, 1}. The cell is cast with as
            // string, so a non-string cell would make Split throw on null.
            string[] aryString = (row[5] as string).Split(new char[] { ',' });
            // Splitting an empty string yields one empty element; this check turns a blank cell
            // into a zero-length array instead of passing an empty string to CsvReader.Int.
            if (aryString.Length == 1 && aryString[0] == string.Empty)
            {
                aryString = new string[] { };
            }
            encounterType = new int[aryString.Length];
            for (int i = 0; i < aryString.Length; ++i)
            {
                encounterType[i] = CsvReader.Int(aryString[i]);
            }
        }
    }

    //露店
    public class DataShop : DataObject
    {
        public float interval;
        public int adsItemID;
        /// <summary>
        /// interval is the time threshold that GetShop compares against, and adsItemID is the value
        /// GetShop returns for the chosen row.
        /// </summary>
        public DataShop()
        {
            id = CsvReader.Int(row[0]);
            encounterRatio = CsvReader.Float(row[1]);
            interval = CsvReader.Float(row[2]);
            adsItemID = CsvReader.Int(row[3]);
        }
    }

    //スペシャル
    public class DataSpecial : DataObject
    {
        public StringLocalize text;
        public int textID;
        public int effectType;   //効果タイプ
        public int percent;     //パーセント発動  
        public int percentMin;     //パーセント発動 スペシャルlvMINのときの値
        public int percentMax;     //パーセント発動 スペシャルlvMAXのときの値
        public int value;       //値
        public int value2;       //値２
        public int valueAddMin;       //値 スペシャルlvMINのときの値
        public int valueAddMax;       //値 スペシャルlvMAXのときの値
        public int[] grantWeaponType;//付与条件の武器タイプ
        public int grantItemID;//付与条件のアイテムID
        public int grantRareMin;   //付与条件、付与武器のレア値　レア値固定
        public int grantRareMax;   //付与条件、付与武器のレア値　レア値固定
        public int effectTime;   //効果時間

        /// <summary>
        /// Here the main text comes from column 2 and the alternate-language text from column 3,
        /// with no line-break conversion, and column 1 is not read. percentMin/percentMax and
        /// valueAddMin/valueAddMax are the level-0 and level-5 ends that GetSpecialPercent and
        /// GetSpecialValue interpolate between.
        /// </summary>
        public DataSpecial()
        {
            id = CsvReader.Int(row[0]);

            text = new StringLocalize();
            text.mainText = string.Empty + row[2];
            text.settingLanguage[0].text = string.Empty +  row[3];

            textID = CsvReader.Int(row[4]);
            effectType = CsvReader.Int(row[5]);
            percentMin = CsvReader.Int(row[6]);
            percentMax = CsvReader.Int(row[7]);
            value2 = CsvReader.Int(row[8]);
            valueAddMin = CsvReader.Int(row[9]);
            valueAddMax = CsvReader.Int(row[10]);
            grantItemID = CsvReader.Int(row[12]);//付与条件のアイテムID
            // Column 13 gives the inclusive rare window an item must fall inside for GetSpecial to
            // offer this special; a grantItemID of 0 means no single item is required.
            CsvReader.IntSplit(ref grantRareMin, ref grantRareMax, row[13]);

            //付与条件の武器タイプ
            string[] aryString = (row[11] as string).Split(new char[] { ',' });
            // Same blank-cell rule as DataChest. An empty column 11 gives an empty
            // grantWeaponType, and GetSpecial then never adds this special, because it adds a
            // special only on a weapon-type match.
            if (aryString.Length == 1 && aryString[0] == string.Empty)
            {
                aryString = new string[] { };
            }
            grantWeaponType = new int[aryString.Length];
            for (int i = 0; i < aryString.Length; ++i)
            {
                grantWeaponType[i] = CsvReader.Int(aryString[i]);
            }

            // rare selects the GetSpecial bucket used as the grantList index, so it has to be 0–3;
            // any other value makes GetSpecial index outside its four-element array.
            rare = CsvReader.Int(row[14]);
            effectTime = CsvReader.Int(row[15]);
           
        }

    }

    //パンドラ
    public class DataPandora : DataObject
    {
        public int changeRareMin;           //レア値変更min
        public int changeRareMax;           //レア値変更max

        public float blockChangeNoneRatio;  //ブロック→なし
        public float blockChangeEnemyRatio; //ブロック→敵
        public float blockChangeChestRatio; //ブロック→宝箱
        public float blockChangeTrapRatio;  //ブロック→罠

        public float chestChangeNoneRatio;  //宝箱→なし
        public float chestChangeEnemyRatio; //宝箱→敵
        public float chestChangePandoraRatio;//宝箱→パンドラ

        /// <summary>
        /// Column 3 is the floor range and column 4 the rare-change range, each split by
        /// CsvReader.IntSplit; the seven ratio columns are stored exactly as read, with no
        /// normalising.
        /// </summary>
        public DataPandora()
        {
            id = CsvReader.Int(row[0]);
            rare = CsvReader.Int(row[1]);
            encounterRatio = CsvReader.Float(row[2]);
            CsvReader.IntSplit(ref floorMin, ref floorMax, row[3]);
            CsvReader.IntSplit(ref changeRareMin, ref changeRareMax, row[4]);
            blockChangeNoneRatio = CsvReader.Float(row[5]);
            blockChangeEnemyRatio = CsvReader.Float(row[6]);
            blockChangeChestRatio = CsvReader.Float(row[7]);
            blockChangeTrapRatio = CsvReader.Float(row[8]);
            chestChangeNoneRatio = CsvReader.Float(row[9]);
            chestChangeEnemyRatio = CsvReader.Float(row[10]);
            chestChangePandoraRatio = CsvReader.Float(row[11]);
        }
    }

    //アイテム
    public class DataItem : DataObject
    {
        public StringLocalize name;           //アイテム名
        public int dataTextID;          //データ参照テキストID
        public int useTextID;           //使用効果テキストID
        public int spriteID;            //スプライトID
        public int komaMax;             //コマ数
        public int type;                //アイテムのタイプ列挙体参照
        public int effect;              //使用時の効果列挙体参照
        public float effectvalue;         //使用値
        public int price;               //販売価格
        public int weaponType;              //武器の類別
        public float powerMin;              //最小攻撃力
        public float powerMax;              //最大攻撃力
        public float spRate;                //攻撃速度係数
        public float knockBackRate;         //ノックバック係数


        //空白フラグ
        public int weaponSpriteID;              //弾のスプライト
        public int bulletID;                //弾の効果
        public int noEnemy;                //敵の手持ちアイテムとして登場しないフラグ
        public int noChest;                //宝箱から出ないフラグ
        public int noShop;                //露店に並ばないフラグ

        /// <summary>
        /// Column 1 is the main name and column 2 the alternate-language name. Columns 21–23 are
        /// plain ints, and GetItemID treats only the value 1 in noEnemy, noChest or noShop as an
        /// exclusion.
        /// </summary>
        public DataItem()
        {
            id = CsvReader.Int(row[0]);
            name = new StringLocalize();
            name.mainText = string.Empty + row[1];
            name.settingLanguage[0].text = string.Empty +  row[2] ;
            dataTextID = CsvReader.Int(row[3]);
            useTextID = CsvReader.Int(row[4]);
            spriteID = CsvReader.Int(row[5]);
            komaMax = CsvReader.Int(row[6]);
            type = CsvReader.Int(row[7]);
            effect = CsvReader.Int(row[8]);
            effectvalue = CsvReader.Float(row[9]);
            price = CsvReader.Int(row[10]);
            rare = CsvReader.Int(row[11]);
            CsvReader.IntSplit(ref floorMin, ref floorMax, row[12]);
            encounterRatio = CsvReader.Float(row[13]);
            weaponType = CsvReader.Int(row[14]);
            powerMin = CsvReader.Float(row[15]);
            powerMax = CsvReader.Float(row[16]);
            spRate = CsvReader.Float(row[17]);
            knockBackRate = CsvReader.Float(row[18]);
            weaponSpriteID = CsvReader.Int(row[19]);
            bulletID = CsvReader.Int(row[20]);
            noEnemy = CsvReader.Int(row[21]);
            noChest = CsvReader.Int(row[22]);
            noShop = CsvReader.Int(row[23]);
        }

        //切り分けたスプライトを返す
        public Sprite[] GetSpriteAnime()
        {
            // Frames come from consecutive sprite numbers starting at spriteID in texture 0, so
            // spriteID 40 with komaMax 3 returns drop_item_40, _41 and _42. A komaMax of 0 gives
            // an empty array, and a negative value makes the array allocation throw.
            Sprite[] spriteList=new Sprite[komaMax];

            for(int i = 0; i < komaMax; ++i)
            {
                spriteList[i] = DataBase.GetSprite(0, spriteID+i);
            }
            return spriteList;
        }
    }//end アイテム

    //スタージ
    public class DataStage : DataObject
    {
        public int stackY;                  //スタック数　縦
        public int stackX;                  //スタッグ数　横
        public float spRate;                //しあわせ係数
        public float interval;              //重複割合
        //浮動小数型
        public float stoneRatio;            //岩の出現割合
        public float enemyRatio;            //敵の出現割合
        public float chestRatio;            //宝箱の出現割合
        public float pandoraRatio;          //パンドラの出現割合
        public float trapRatio;             //罠の出現割合
        public float mimicRatio;            //ミミック宝箱の出現割合
        public float doorPercente;          //空白フラグ　扉割合
        public float innRatio;              //宿屋の出現割合
        public float shopRatio;             //露店の出現割合
        public float bossRatio;             //ボスの出現割合
        /// <summary>
        /// encounterRatio is fixed at 1 rather than read, and only floorMin is read, so floorMax
        /// keeps its default 0; GetFloorMin compares floorMin alone.
        /// </summary>
        public DataStage()
        {

            encounterRatio = 1.0f; //出現割合

            id = CsvReader.Int(row[0]);
            floorMin = CsvReader.Int(row[1]);
            stackY = CsvReader.Int(row[2]);
            stackX = CsvReader.Int(row[3]);
            spRate = CsvReader.Float(row[4]);
            interval = CsvReader.Float(row[5]);
            stoneRatio = CsvReader.Float(row[6]);
            enemyRatio = CsvReader.Float(row[7]);
            chestRatio = CsvReader.Float(row[8]);
            pandoraRatio = CsvReader.Float(row[9]);
            trapRatio = CsvReader.Float(row[10]);
            mimicRatio = CsvReader.Float(row[11]);
            doorPercente = CsvReader.Float(row[12]);
            innRatio = CsvReader.Float(row[13]);
            shopRatio = CsvReader.Float(row[14]);
            bossRatio = CsvReader.Float(row[15]);
        }
    }

    //プレイヤー用オブジェクト
    public class DataPlayer : DataObject
    {
        public StringLocalize name;
        //浮動小数型
        public float hp;                    //最大ヒットポイント
        public float atk;                   //攻撃力
        public float movesp;                //移動スピード
        public float jump;                  //ジャンプ力
        public float knockPower;            //攻撃時のノックバック力
        public float knockSusceptible;      //ノックバック耐性
        //整数型
        public int spriteID;                //キャラクターのスプライトID

        public int[] helditemID;              //持っているアイテムのIDの格納リスト
        public int[] helditemID_sp;              //持っているアイテムのIDのSPの格納リスト
        public int[] helditemID_lv;              //持っているアイテムのIDのLVの格納リスト

        public int faceid;
        public int needpoint;
        public int flyFlag;                      //飛行フラグ
        public int comment;
        public float parameterRate;                   //LVUP時の変化率

        /// <summary>
        /// Columns 0–10 are plain values, column 11 is the held-item list, and columns 12–16 follow
        /// it.
        /// </summary>
        public DataPlayer()
        {
            id = CsvReader.Int(row[0]);

            name = new StringLocalize();
            name.mainText = string.Empty + row[1];
            name.settingLanguage[0].text = string.Empty +  row[2];

            hp = CsvReader.Float(row[3]);
            atk = CsvReader.Float(row[4]);
            movesp = CsvReader.Float(row[5]);
            jump = CsvReader.Float(row[6]);
            knockPower = CsvReader.Float(row[7]);
            knockSusceptible = CsvReader.Float(row[8]);

            spriteID = CsvReader.Int(row[9]);
            rare = CsvReader.Int(row[10]);

            // Column 11 is a comma list of entries, each "itemID@sp@lv" with the last two parts
            // optional. For example, "5@2@1,7" gives helditemID {5, 7}, helditemID_sp {2, 0} and
            // helditemID_lv {1, 0}; parts past the third in an entry are ignored.
            string[] heldItems = (row[11] as string).Split(new char[] { ',' });
            // A blank cell skips the else branch, so all three held-item arrays stay null rather
            // than empty, and code reading them has to handle null for players with no items.
            if (heldItems.Length == 1 &&
                heldItems[0] == string.Empty)
            {
                heldItems = new string[] { };
            }
            else
            {

            helditemID = new int[heldItems.Length];
            helditemID_sp = new int[heldItems.Length];
            helditemID_lv = new int[heldItems.Length];
                for (int j = 0; j < heldItems.Length; ++j)
                {

                    // Each entry is split on '@' and only parts 0–2 are assigned, so a missing
                    // part leaves that array slot at the default 0.
                    string[] itemFields = heldItems[j].Split(new char[] { '@' });

            for (int i = 0; i < itemFields.Length; i++)
                    {

                        if (i == 0) helditemID[j] = CsvReader.Int(itemFields[i]);
                        if (i == 1) helditemID_sp[j] = CsvReader.Int(itemFields[i]);
                        if (i == 2) helditemID_lv[j] = CsvReader.Int(itemFields[i]);
                      }
                }
            }

            faceid = CsvReader.Int(row[12]);
            needpoint= CsvReader.Int(row[13]);
            flyFlag= CsvReader.Int(row[14]);
            comment= CsvReader.Int(row[15]);
            parameterRate= CsvReader.Float(row[16]);

        }

    }//end プレイヤー

    //エネミー用オブジェクト
    public class DataEnemy : DataObject
    {
        public StringLocalize name;
        //浮動小数型
        public float hp;                    //最大ヒットポイント
        public float atk;                   //攻撃力
        public float movesp;                //移動スピード
        public float jump;                  //ジャンプ力
        public float exp;                   //経験値
        public float gold;                  //ゴールド
        public float knockPower;            //攻撃時のノックバック力
        public float knockSusceptible;      //ノックバック耐性

        public float floorRate;             //ランダム出現の際の出現ブロック率
        public string[] action;
        //整数型
        public int spriteID;                //キャラクターのスプライトID

        public int goldPercent;             //確定金出現と金のドロップ判定率
        public int itemPercent;             //確定アイテム出現率

        public int itemRareMin;             //確定アイテムのレア値

        public int itemRareMax;             //確定アイテムのレア値
        public float skillRate;             //クールタイム率
        public int[] encounterType;        //エンカウントが発生する場所
        public int bulletID;                     //弾ID
        public int specialLV;                     //スペシャルLV
        public int specialID;                     //スペシャルID

        public int isKnockBackTolerant;     //ノックバック耐性フラグ
        public int isPreliminaryAction;     //予備動作フラグ

        public int flyFlag;     //飛行フラグ

        public int bulletID2;                     //弾ID2
        public int specialLV2;                     //スペシャルLV2
        public int specialID2;                     //スペシャルID2

        public int noEnemy;



        /// <summary>
        /// Columns 0–11 are plain values, 12 is the floor range, 14 an action list kept as strings,
        /// 18 the item rare range, and 19 the encounter-type list. Columns 22 and 27 are the two
        /// bullet/special triples, and column 23 is not read.
        /// </summary>
        public DataEnemy()
        {
            id = CsvReader.Int(row[0]);
            name = new StringLocalize();
            name.mainText = string.Empty + row[1];
            name.settingLanguage[0].text = string.Empty + row[2];
            hp = CsvReader.Float(row[3]);
            atk = CsvReader.Float(row[4]);
            movesp = CsvReader.Float(row[5]);
            jump = CsvReader.Float(row[6]);
            exp = CsvReader.Float(row[7]);
            gold = CsvReader.Float(row[8]);
            knockPower = CsvReader.Float(row[9]);
            knockSusceptible = CsvReader.Float(row[10]);
            floorRate = CsvReader.Float(row[11]);
            floorMin = 0;
            floorMax = 0;
            CsvReader.IntSplit(ref floorMin, ref floorMax, row[12]);

            encounterRatio = CsvReader.Float(row[13]);
            // Action names are kept as raw strings; a blank cell gives an empty array through the
            // same single-empty-element check used in the other list columns.
            string[] aryString = (row[14] as string).Split(new char[] { ',' });
            if (aryString.Length == 1 && aryString[0] == string.Empty)
            {
                aryString = new string[] { };
            }
            action = new string[aryString.Length];
            for (int i = 0; i < aryString.Length; ++i)
            {
                action[i] = aryString[i];
            }

            spriteID = CsvReader.Int(row[15]);


            goldPercent = CsvReader.Int(row[16]);
            itemPercent = CsvReader.Int(row[17]);
            itemRareMin = 0;
            itemRareMax = 0;
            CsvReader.IntSplit(ref itemRareMin, ref itemRareMax, row[18]);
            string[] aryString2 = (row[19] as string).Split(new char[] { ',' });
            if (aryString2.Length == 1 && aryString2[0] == string.Empty)
            {
                aryString2 = new string[] { };
            }
            encounterType = new int[aryString2.Length];
            for (int i = 0; i < aryString2.Length; ++i)
            {
                // int.Parse here, unlike CsvReader.Int elsewhere, throws FormatException for any
                // element that isn't an integer, including an empty entry such as the middle one
                // in "1,,2".
                encounterType[i] = int.Parse(aryString2[i]);
            }
            rare = CsvReader.Int(row[20]);
            skillRate = CsvReader.Float(row[21]);

            //弾ID@スペシャルID@スペシャルLV
            string[] bulletFields = (row[22] as string).Split(new char[] { '@' });

            // Column 22 is "bulletID@specialID@specialLV": "12@3@2" sets 12, 3 and 2, while "12"
            // sets only bulletID and leaves both special fields at 0.
            for (int i = 0; i < bulletFields.Length; i++)
            {

                if (i == 0) bulletID = CsvReader.Int(bulletFields[i]);
                if (i == 1) specialID = CsvReader.Int(bulletFields[i]);
                if (i == 2) specialLV = CsvReader.Int(bulletFields[i]);

            }

            isKnockBackTolerant = CsvReader.Int(row[24]);
            isPreliminaryAction = CsvReader.Int(row[25]);
            flyFlag = CsvReader.Int(row[26]);

            //弾ID2@スペシャルID2@スペシャルLV2

            bulletFields = (row[27] as string).Split(new char[] { '@' });

            // Column 27 holds the second triple, in the same order and with the same defaults as
            // column 22.
            for (int i = 0; i < bulletFields.Length; i++)
            {

                if (i == 0) bulletID2 = CsvReader.Int(bulletFields[i]);
                if (i == 1) specialID2 = CsvReader.Int(bulletFields[i]);
                if (i == 2) specialLV2 = CsvReader.Int(bulletFields[i]);

            }
            noEnemy = CsvReader.Int(row[28]);


        }


    }//end エネミー


    //床のレア値によって異なる階層を取得する
    public static int GetFloor<T>(int floor, Dictionary<int, T> table) where T : DataObject
    {
        //IDと確率を持つリスト
        List<int> idList = new List<int>();
        // idList and encounterRatioList are parallel: index k in one matches index k in the other,
        // which is how the index returned by Choice.GetChoice is turned back into an id.
        List<float> encounterRatioList = new List<float>();

        //対象階層、レア値を満たしているものを抽出する
        foreach (KeyValuePair<int, T> data in table)
        {
            //今回参照しているID
            int id = data.Key;

            // Both floor bounds are inclusive, so a record with range 3–5 is a candidate on floors
            // 3, 4 and 5; a record whose floorMax is 0 can match only at floor 0 or below.
            if (table[id].floorMin <= floor && table[id].floorMax >= floor)
            {
                //IDと出現割合を抽出
                idList.Add(table[id].id);
                encounterRatioList.Add(table[id].encounterRatio);
            }
        }

        //抽出後の割合リスト,取得率リストをそれぞれ配列に変換
        float[] encounterRatioData = encounterRatioList.ToArray();

        if (encounterRatioData.Length > 0)
        {
            int candidateCount = encounterRatioData.Length;

            //抽出できた場合、IDを返す
            int chosenIndex = Choice.GetChoice(encounterRatioData);
            // Choice.GetChoice returns an index into the weight array, and that index selects from
            // idList directly.
            int chosenID = idList[chosenIndex];

            //ガチャで目的の品が出ないときに表示する
            string name="無し";
            // The name is used only for the log line. For items and enemies it is looked up in the
            // global dataItem or dataEnemy table by the chosen id, whatever table was passed in;
            // other types get fixed labels.
            if (typeof(T) == typeof(DataItem)) { name = dataItem[chosenID].name.GetText(); }
            if (typeof(T) == typeof(DataEnemy)) { name = dataEnemy[chosenID].name.GetText(); }
            if (typeof(T) == typeof(DataChest)) { name = "たからばこ"; }
            if (typeof(T) == typeof(DataPandora)) { name = "パンドラ"; }

            // The logged percent is the chosen weight's share of the total: weights {3, 1} with
            // index 0 chosen give 100 / 4 × 3 = 75.
            float percent;
            //合計を抽出する
            float tempTotal = 0;
            //合計を計算する
            foreach (float f in encounterRatioData) { tempTotal += f; }

            //一パーセントの価値
            float onePer = 100.0f / tempTotal;
            //対象の割合
            percent = onePer * encounterRatioData[chosenIndex];

            // logGetItemID keeps only the latest result of GetFloor, GetFloorRare or GetItemID,
            // and each call overwrites it.
            logGetItemID = ( string.Empty + "ID="+chosenID+":NAME="+name+":" + candidateCount + "個から" + percent + "％の確率で抽選");
            return chosenID;
        }
        // 0 comes back both when no record matches and when a record whose id is 0 is drawn, so
        // the result alone does not separate the two.
        logGetItemID = "取得失敗";
        //ガチャ失敗　何もIDが抽選に引っかからなかった場合
        return 0;
    }

    //床の階層によって異なる階層を取得する
    public static int GetFloorMin<T>(int floor, Dictionary<int, T> table) where T : DataObject
    {
        // Starting at 0 means a floor below every floorMin returns 0.
        int id = 0; //0番は常時何も出ないデータベースなのでそれからスタートすればよい

        //対象階層、レア値を満たしているものを抽出する
        foreach (KeyValuePair<int, T> data in table)
        {
            //今回参照しているID
            int key = data.Key;

            // There is no upper bound and no weighting. The result is the id of the last entry met
            // during enumeration whose floorMin is at or below floor, so with entries met in
            // ascending floorMin, floor 7 against floorMins 1, 5 and 10 gives the entry at 5.
            if (table[key].floorMin <= floor)
            {
                //何もなければ、idに足しておく
                id = table[key].id;
            }
        }
        return id;
    }


    //床の階層によって異なる階層を取得する
    public static int GetFloorRare<T>(int floor, int rareMin, int rareMax, Dictionary<int, T> table) where T : DataObject
    {

        //IDと確率を持つリスト
        List<int> idList = new List<int>();
        List<float> encounterRatioList = new List<float>();

        //対象階層、レア値を満たしているものを抽出する
        foreach (KeyValuePair<int, T> data in table)
        {
            //今回参照しているID
            int id = data.Key;

            // Same as GetFloor plus an inclusive rare window: rareMin 2 and rareMax 3 admit
            // records with rare 2 or 3, and rareMin above rareMax admits nothing and ends on the
            // failure path.
            if (table[id].floorMin <= floor &&
                 table[id].floorMax >= floor &&
                 rareMin <= table[id].rare &&
                 rareMax >= table[id].rare)
            {
                //IDと出現割合を抽出
                idList.Add(table[id].id);
                encounterRatioList.Add(table[id].encounterRatio);
            }
        }

        //抽出後の割合リスト,取得率リストをそれぞれ配列に変換
        float[] encounterRatioData = encounterRatioList.ToArray();

        if (encounterRatioData.Length > 0)
        {
            int candidateCount = encounterRatioData.Length;

            //抽出できた場合、IDを返す
            int chosenIndex = Choice.GetChoice(encounterRatioData);
            int chosenID = idList[chosenIndex];

            string name="無し";
            if (typeof(T) == typeof(DataItem)) { name = dataItem[chosenID].name.GetText(); }
            if (typeof(T) == typeof(DataEnemy)) { name = dataEnemy[chosenID].name.GetText(); }
            if (typeof(T) == typeof(DataChest)) { name = "たからばこ"; }
            if (typeof(T) == typeof(DataPandora)) { name = "パンドラ"; }

            float percent;
            //合計を抽出する
            float tempTotal = 0;
            //合計を計算する
            foreach (float f in encounterRatioData) { tempTotal += f; }

            //一パーセントの価値
            float onePer = 100.0f / tempTotal;
            //対象の割合
            percent = onePer * encounterRatioData[chosenIndex];

            logGetItemID = ( string.Empty + "ID="+chosenID+":NAME="+name+":" + candidateCount + "個から" + percent + "％の確率で抽選");
            return chosenID;
        }
        logGetItemID = "取得失敗";

        // Unlike GetFloor, a miss here also writes a warning to the Unity console.
        Debug.LogWarning("GetFloorRare 取得失敗 csvのレア値と階層を確認してください");
        //ガチャ失敗　何もIDが抽選に引っかからなかった場合
        return 0;
    }

    /// <summary>
    /// 指定したレア値を満たしたアイテムのIDを返す
    /// </summary>
    /// <param name="floor">階層</param>
    /// <param name="rareMin">振り分けたい最小のレア値</param>
    /// <param name="rareMax">振り分けたい最大のレア値</param>
    /// <param name="type">振り分けたい種類</param>
    /// <param name="isEnemy">敵の手持ちとして取得するか</param>
    /// <param name="isChest">宝箱から取得するか</param>
    /// <param name="isShop">露店から取得するか</param>
    /// <returns>取得したID</returns>
    public static int GetItemID(int floor, int rareMin, int rareMax, int[] type, bool isEnemy = false, bool isChest = false, bool isShop = false)
    {
        //IDと確率を持つリスト
        List<int> itemIDList = new List<int>();
        // GetItemID always searches dataItem and returns the dictionary key rather than a record's
        // id field.
        List<float> encounterRatioList = new List<float>();

        //対象階層、レア値、場所を満たしているものを抽出する
        foreach (KeyValuePair<int, DataItem> data in dataItem)
        {
            //今回参照しているID
            int id = data.Key;

            if (dataItem[id].floorMin <= floor &&
                 dataItem[id].floorMax >= floor &&
                 rareMin <= dataItem[id].rare &&
                 rareMax >= dataItem[id].rare)
            {
                //引数で渡された種類の数だけ確認を行う
                foreach (int itemType in type)
                {
                    // An item matches when its type equals any value in type; a type array listing
                    // the same value twice adds a matching item twice, which doubles its weight.
                    if (itemType == dataItem[id].type)
                    {
                        // An item is excluded only when both its flag is exactly 1 and the
                        // matching caller flag is set, so an item with noChest 1 is still a
                        // candidate when isChest is false.
                        bool flag = true;

                        //敵の場合
                        if (dataItem[id].noEnemy == 1 &&
                            isEnemy)
                        {
                            flag = false;
                        }

                        //宝箱の場合
                        if ( dataItem[id].noChest == 1 && isChest ) 
                        {
                            flag=false;
                        }
                        //露店の場合
                        if (dataItem[id].noShop == 1 && isShop)
                        {
                            flag = false;
                        }

                        if (flag)
                        {
                            //IDと出現割合を抽出
                            itemIDList.Add(id);
                            encounterRatioList.Add(dataItem[id].encounterRatio);
                        }
                    }
                }
            }
        }

        //抽出後の割合リスト,取得率リストをそれぞれ配列に変換
        float[] encounterRatioData = encounterRatioList.ToArray();

        if (encounterRatioData.Length > 0)
        {
            int candidateCount = encounterRatioData.Length;

            //抽出できた場合、IDを返す
            int chosenIndex = Choice.GetChoice(encounterRatioData);
            int chosenID = itemIDList[chosenIndex];

            // No type switch is needed here, because the table is always dataItem.
            string name=dataItem[chosenID].name.GetText();

            float percent;
            //合計を抽出する
            float tempTotal = 0;
            //合計を計算する
            foreach (float f in encounterRatioData) { tempTotal += f; }

            //一パーセントの価値
            float onePer = 100.0f / tempTotal;
            //対象の割合
            percent = onePer * encounterRatioData[chosenIndex];

            logGetItemID = ( string.Empty + "ID="+chosenID+":NAME="+name+":" + candidateCount + "個から" + percent + "％の確率で抽選");
            return chosenID;
        }
        logGetItemID = "取得失敗";

        Debug.LogWarning("GetItemID 取得失敗 csvのレア値と階層を確認してください");
        //ガチャ失敗　何もIDが抽選に引っかからなかった場合
        return 0;
    }

    //ベースパラメーターのロード
    public void LoadBaseParameter(TextAsset csvFile)
    {
        // The sheet is filtered by CsvReader.DeleteComment and DeleteHeadNull, and then each
        // setting comes from a fixed row index, column 1. Adding or removing a row that survives
        // the filter therefore shifts every later setting.
        ArrayList rows = null;
        CsvReader.NewArray(csvFile, ref rows);
        CsvReader.DeleteComment(ref rows);
        CsvReader.DeleteHeadNull(ref rows);
        // Rows are addressed by position only and column 0 is never checked, so the row order in
        // the file has to match these indices exactly.
        baseItemPower = CsvReader.Float((rows[0] as ArrayList)[1]);
        baseEnemyHP = CsvReader.Float((rows[1] as ArrayList)[1]);
        baseEnemyDAM = CsvReader.Float((rows[2] as ArrayList)[1]);
        baseEnemyMoveSP = CsvReader.Float((rows[3] as ArrayList)[1]);
        baseEnemyJump = CsvReader.Float((rows[4] as ArrayList)[1]);
        baseEnemyExp = CsvReader.Float((rows[5] as ArrayList)[1]);
        baseEnemyGold = CsvReader.Float((rows[6] as ArrayList)[1]);
        basePlayerHP = CsvReader.Float((rows[7] as ArrayList)[1]);
        basePlayerDAM = CsvReader.Float((rows[8] as ArrayList)[1]);
        basePlayerMoveSP = CsvReader.Float((rows[9] as ArrayList)[1]);
        basePlayerJump = CsvReader.Float((rows[10] as ArrayList)[1]);
        baseRollSP = CsvReader.Float((rows[11] as ArrayList)[1]);
        baseWeaponSP = CsvReader.Float((rows[12] as ArrayList)[1]);
        baseKnockBackVol = CsvReader.Float((rows[13] as ArrayList)[1]);
        // Row 13 is the only row that supplies two scalar settings, from columns 1 and 2.
        baseKnockBackVol2 = CsvReader.Float((rows[13] as ArrayList)[2]);
        baseHara = CsvReader.Float((rows[14] as ArrayList)[1]);
        // Rows 15–19 each give a Vector2, with x from column 1 and y from column 2.
        baseBulletMagic = new Vector2(CsvReader.Float((rows[15] as ArrayList)[1]), CsvReader.Float((rows[15] as ArrayList)[2]));
        baseBulletMagic2 = new Vector2(CsvReader.Float((rows[16] as ArrayList)[1]), CsvReader.Float((rows[16] as ArrayList)[2]));
        baseBulletThrow = new Vector2(CsvReader.Float((rows[17] as ArrayList)[1]), CsvReader.Float((rows[17] as ArrayList)[2]));
        baseBulletThrow2 = new Vector2(CsvReader.Float((rows[18] as ArrayList)[1]), CsvReader.Float((rows[18] as ArrayList)[2]));
        baseBulletBow = new Vector2(CsvReader.Float((rows[19] as ArrayList)[1]), CsvReader.Float((rows[19] as ArrayList)[2]));
        baseRateRateSP0 = CsvReader.Float((rows[20] as ArrayList)[1]);
        baseRateRateSP1 = CsvReader.Float((rows[21] as ArrayList)[1]);
        baseRateRateSP2 = CsvReader.Float((rows[22] as ArrayList)[1]);
        baseRateRateSP3 = CsvReader.Float((rows[23] as ArrayList)[1]);
        baseRateCure = CsvReader.Float((rows[24] as ArrayList)[1]);
        // Row 25 is not read, and neither are rows 55–57, 74–77 or 84–99. String settings are
        // built by concatenation with string.Empty, so a null cell becomes an empty string rather
        // than null.
        baseNCMBClassName = string.Empty+(rows[26] as ArrayList)[1];
        baseNCMBAppKey = string.Empty+(rows[27] as ArrayList)[1];
        baseNCMBClientKey = string.Empty+(rows[28] as ArrayList)[1];
        basePandoraInterval = CsvReader.Float((rows[29] as ArrayList)[1]);

        baseItemValueRate = CsvReader.Float((rows[30] as ArrayList)[1]);

        baseEnemyRate = CsvReader.Float((rows[31] as ArrayList)[1]);
        baseEnemyRateHP = CsvReader.Float((rows[32] as ArrayList)[1]);
        baseEnemyRateATK = CsvReader.Float((rows[33] as ArrayList)[1]);
        baseEnemyRateEXP = CsvReader.Float((rows[34] as ArrayList)[1]);
        baseEnemyRateGOLD = CsvReader.Float((rows[35] as ArrayList)[1]);

        baseDropItemLife =  CsvReader.Float((rows[36] as ArrayList)[1]);
        baseSpecialValue1 =  CsvReader.Float((rows[37] as ArrayList)[1]);
        baseSpecialValue2 =  CsvReader.Float((rows[38] as ArrayList)[1]);
        baseSpecialValue3 =  CsvReader.Float((rows[39] as ArrayList)[1]);
        baseSpecialValueLV = CsvReader.Float((rows[40] as ArrayList)[1]);
        baseKnockBackTime = CsvReader.Float((rows[41] as ArrayList)[1]);

        baseDebugSPRate = CsvReader.Float((rows[42] as ArrayList)[1]);
        baseNewControl = CsvReader.Int((rows[43] as ArrayList)[1]);
        baseURLAndroid = string.Empty+(rows[44] as ArrayList)[1];
        baseURLIOS = string.Empty+(rows[45] as ArrayList)[1];
        baseDebugMenu = CsvReader.Int((rows[46] as ArrayList)[1]);
        baseDebugOther = CsvReader.Int((rows[47] as ArrayList)[1]);

        basePandoraWaitTime = CsvReader.Float((rows[48] as ArrayList)[1]);
        baseCureInterval = CsvReader.Float((rows[49] as ArrayList)[1]);
        baseInnItemMax = CsvReader.Int((rows[50] as ArrayList)[1]);
        baseShopItemMax = CsvReader.Int((rows[51] as ArrayList)[1]);

        baseColorTimerInterval =  CsvReader.Float((rows[52] as ArrayList)[1]);
        baseLVUPTime =  CsvReader.Float((rows[53] as ArrayList)[1]);
        baseStrongValueRate =  CsvReader.Float((rows[54] as ArrayList)[1]);

        baseVer=string.Empty+(rows[58] as ArrayList)[1];
        baseSiteURL=string.Empty+(rows[59] as ArrayList)[1];
        baseTwitterURL=string.Empty+(rows[60] as ArrayList)[1];
        basePrivacyURL=string.Empty+(rows[61] as ArrayList)[1];

        baseMutekiTime = CsvReader.Float((rows[62] as ArrayList)[1]);
        baseTestItemFlag = CsvReader.Int((rows[63] as ArrayList)[1]);
        baseTestItem = string.Empty+(rows[64] as ArrayList)[1];
        baseFloorTime1 = CsvReader.Float((rows[65] as ArrayList)[1]);
        baseFloorTime2 = CsvReader.Float((rows[66] as ArrayList)[1]);


        baseAdsFlag = CsvReader.Int((rows[67] as ArrayList)[1]);
        baseAppID_and=string.Empty+(rows[68] as ArrayList)[1];

        baseAdsBanner=string.Empty+(rows[69] as ArrayList)[1];
        baseAdsInterstitial1=string.Empty+(rows[70] as ArrayList)[1];
        baseAdsInterstitial2=string.Empty+(rows[71] as ArrayList)[1];
        baseAdsReward1=string.Empty+(rows[72] as ArrayList)[1];
        baseAdsReward2=string.Empty+(rows[73] as ArrayList)[1];
 
        baseAppID_ios=string.Empty+(rows[78] as ArrayList)[1];
        baseAdsBanner_ios=string.Empty+(rows[79] as ArrayList)[1];
        baseAdsInterstitial1_ios=string.Empty+(rows[80] as ArrayList)[1];
        baseAdsInterstitial2_ios=string.Empty+(rows[81] as ArrayList)[1];
        baseAdsReward1_ios=string.Empty+(rows[82] as ArrayList)[1];
        baseAdsReward2_ios=string.Empty+(rows[83] as ArrayList)[1];
        // The highest index read is 100, so the filtered sheet needs at least 101 rows. A shorter
        // sheet makes the ArrayList indexer throw ArgumentOutOfRangeException, which stops Awake
        // before the tables after it are loaded, and loadone is already true, so Awake does not
        // retry.
        baseFallPointInterval = CsvReader.Int((rows[100] as ArrayList)[1]);
    
    }

    /// <summary>
    /// Picks a special effect and a level for an item. Candidates are sorted into four rarity
    /// buckets, each bucket's base rate is shared evenly among its members, and one candidate is
    /// drawn by weight. If nothing qualifies, spid and splv keep the values the caller passed in.
    /// </summary>
    public static void GetSpecial(ref int spid, ref int splv,int itemID)
    {

        //スペシャル効果付与のリストを準備
        List<int>[] grantList=new List<int>[4];
        // One list per rarity value 0–3, indexed by DataSpecial.rare.
        grantList[0]=new List<int>();
        grantList[1]=new List<int>();
        grantList[2]=new List<int>();
        grantList[3]=new List<int>();

        //IDと確率を持つリストを準備
        List<int> specialIDList = new List<int>();
        List<float> encounterRatioList = new List<float>(); 

        bool adjust=false;

        foreach (KeyValuePair<int, DataBase.DataSpecial> data in DataBase.dataSpecial)
        {

            //今回参照しているID
            int id = data.Key;
            //スペシャル効果を付与しないというものは無視する
            if(id==0)                continue;

            //スペシャルと付与対象の武器を切り離す
            int grantRareMin=dataSpecial[id].grantRareMin;
            int grantRareMax=dataSpecial[id].grantRareMax;

            //付与対象のアイテムが指定されていて、対象外の場合は除外する
            if (dataSpecial[id].grantItemID != 0 &&
                itemID != dataSpecial[id].grantItemID) 
                continue;

            // adjust becomes true once any special passes the item-ID test, even if it then fails
            // the rare or weapon check; it is used only in the print below.
            adjust=true;

                // The item's rare must lie inside the special's grant window, inclusive, and its
                // weaponType must be listed in grantWeaponType. dataItem[itemID] throws
                // KeyNotFoundException for an unknown itemID.
                if (grantRareMin <= dataItem[itemID].rare &&
                    grantRareMax >= dataItem[itemID].rare)
                {

                foreach (int weaponType in dataSpecial[id].grantWeaponType)
                {
                    if (weaponType == dataItem[itemID].weaponType)
                    {
                        // A weapon type listed twice in grantWeaponType adds the same special
                        // twice to its bucket.
                        grantList[dataSpecial[id].rare].Add(id);


                    }
                }
                }

        }


        // For example, buckets holding 4, 2, 1 and 0 specials with rates 79, 15, 5 and 1 give
        // per-special weights of 19.75, 7.5 and 5. The empty bucket gets 1 / 0 = Infinity in float
        // arithmetic, but that value is never used, because no id comes from that bucket.
        float[] percent= new float[4];
        percent[0]=baseRateRateSP0/grantList[0].Count;//79
        percent[1]=baseRateRateSP1/grantList[1].Count;//15
        percent[2]=baseRateRateSP2/grantList[2].Count;//5
        percent[3]=baseRateRateSP3/grantList[3].Count;//1

        // Ids are flattened bucket by bucket so that specialIDList and encounterRatioList stay
        // parallel for Choice.GetChoice.
        for(int j=0; j < 4; j++){
            foreach(int i in grantList[j]){
                specialIDList.Add(i);
                encounterRatioList.Add(percent[j]);
            }
        }

        // print is MonoBehaviour.print, which logs to the Unity console on every call.
        print("特殊効果付与 itemID="+itemID + "  "+adjust);
        
        //抽出後の割合リスト,取得率リストをそれぞれ配列に変換
        float[] encounterRatioData = encounterRatioList.ToArray();

        if (encounterRatioData.Length > 0)
        {
            //抽出できた場合、IDを返す
            int chosenIndex = Choice.GetChoice(encounterRatioData);
            // The level is drawn separately and uniformly. Random.Range with int arguments
            // excludes the upper bound, so splv is 0–5, which matches the splv / 5 scale in
            // GetSpecialPercent and GetSpecialValue.
            spid = specialIDList[chosenIndex]; //

            //アドバンスの場合はlv1から5まですべて出現させる
            splv = UnityEngine.Random.Range(0, 6); //

        }
    }


    /// <summary>
    /// Draws a shop row among those whose interval is at or below time and returns that row's
    /// adsItemID, or 0 if no row qualifies. For example, intervals 0, 30 and 60 with time 45 leave
    /// the first two rows as candidates.
    /// </summary>
    public static int GetShop(float time)
    {

        //IDと確率を持つリスト
        List<int> shopIDList = new List<int>();
        List<float> encounterRatioList = new List<float>(); 


        //対象時間の範囲内のものを表示
        foreach (KeyValuePair<int, DataBase.DataShop> data in DataBase.dataShop)
        {

            //今回参照しているID
            int id = data.Key;

            if (dataShop[id].interval <= time)
            {
                shopIDList.Add(dataShop[id].id); //
                encounterRatioList.Add(dataShop[id].encounterRatio); //
            }
        }
        
        //抽出後の割合リスト,取得率リストをそれぞれ配列に変換
        float[] encounterRatioData = encounterRatioList.ToArray();

        if (encounterRatioData.Length > 0)
        {
            //抽出できた場合、IDを返す
            int chosenIndex = Choice.GetChoice(encounterRatioData);
            int shopID = shopIDList[chosenIndex]; //
 
            // The chosen row is looked up again by its id field, which matches the key LoadData
            // set from column 0.
            return dataShop[shopID].adsItemID; //
        }
        return 0; //
    }


    //武器効果発動
    public static void GetWeaponPower(
        int id,
        int min,
        int max,
        int itemSp,
        int knock,
        ref int dataMin,
        ref int dataMax,
        ref float dataSp,
        ref float dataKnock
    )
    {
        // Combines an item's base stats with the caller's bonus values and writes the clamped
        // results to the ref outputs; speed and knockback are first scaled to whole-number
        // percent, then the bonus is added.
        int rateTemp;
        float tempSpRate = dataItem[id].spRate;
        float tempKnockBackRate = dataItem[id].knockBackRate;

        // Power is scaled by baseItemPower and truncated after adding 0.1, so values just under a
        // whole number come out as that number: 2.95 × 1.0 gives (int)3.05 = 3, while 2.8 gives 2.
        int tempMin = (int)((dataItem[id].powerMin * baseItemPower) + 0.1f);
        int tempMax = (int)((dataItem[id].powerMax * baseItemPower) + 0.1f);

        // spRate 1.2 becomes (int)120.0001 = 120, and with itemSp 5 the result is 125; the small
        // epsilon keeps a float result such as 119.99998 from truncating to 119.
        rateTemp = (int)((tempSpRate * 100) + 0.0001f)
            + itemSp;
        // Speed is held at 10 or more, and knockback below is held at 0 or more.
        if (rateTemp < 10) { rateTemp = 10; }//ある程度以下は出来なくする
        dataSp = rateTemp;

        rateTemp = (int)((tempKnockBackRate * 100) + 0.0001f)
            + knock;  //再計算
        if (rateTemp < 0) { rateTemp = 0; }//ある程度以下は出来なくする
        dataKnock = rateTemp;

        //攻撃力再計算
        dataMin = tempMin + min;
        // Bonuses add straight onto the scaled power: powerMin 3 and powerMax 5 with min −4 and
        // max 0 give −1 and 5, and the clamp below raises −1 to 1.
        dataMax = tempMax + max;

        if (dataMax <= 0) { dataMax = 1; }     //ある程度以下は出来なくする

        if (dataMin <= 0) { dataMin = 1; }     //ある程度以下は出来なくする

        // Clamping in this order keeps dataMin ≤ dataMax. For example, a 3–5 item with min 4 and
        // max −10 gives 7 and −5; dataMax becomes 1, and then dataMin is lowered from 7 to 1.
        if (dataMin > dataMax) { dataMin = dataMax; }
    }

    //ロード処理
    void LoadData<T>(TextAsset csvFile, Dictionary<int, T> data) where T : new()
    {
        // Each filtered row is put into the static row field before new T(), so the record's
        // constructor reads it; the key is parsed from column 0 separately from the constructor.
        ArrayList csvArray = null;
        CsvReader.NewArray(csvFile, ref csvArray);
        CsvReader.DeleteComment(ref csvArray);
        CsvReader.DeleteHeadNull(ref csvArray);
        for (int i = 0; i < csvArray.Count; ++i)
        {
            row = csvArray[i] as ArrayList;
            // Dictionary.Add throws ArgumentException on a repeated column-0 value, which ends
            // Awake partway through, and rows added before the repeat stay in the table.
            data.Add(CsvReader.Int(row[0]), new T());
        }
    }

    //リストにaddでロード
    void LoadData<T>(TextAsset csvFile, List<T> data) where T : new()
    {
        ArrayList csvArray = null;
        CsvReader.NewArray(csvFile, ref csvArray);
        CsvReader.DeleteComment(ref csvArray);
        CsvReader.DeleteHeadNull(ref csvArray);
        for (int i = 0; i < csvArray.Count; ++i)
        {
            row = csvArray[i] as ArrayList;
            // No key is used here, so repeated rows are all kept, in file order.
            data.Add(new T());
        }
    }



    /// <summary>
    /// Looks the id up in dataEnemy only; the enemy's spriteID is multiplied by 11 to form the
    /// sprite number in texture 1, so spriteID 3 gives char_new_33.
    /// </summary>
    public static Sprite GetCharSprite(int id)
    {

        //キャラクターの画面キーを設定
        int spriteID = dataEnemy[id].spriteID*11;

                return DataBase.GetSprite(1, spriteID);
    }

    public static Sprite GetItemSprite(int itemID)
    {
                // Returns only the first frame of an item's sprite run; GetSpriteAnime returns all
                // komaMax frames.
                return DataBase.GetSprite(0, dataItem[itemID].spriteID);
    }

    //アイテム使用テキスト取得
    public static string GetItemEffectMessage(int itemID)
    {
        // Two lookups: the item's useTextID selects a dataText row, and that row's localized text
        // is returned; a text id with no row throws KeyNotFoundException.
        int strID = dataItem[itemID].useTextID;
        return (dataText[strID].text.GetText());
    }

    public static string GetItemDataMessage(int itemID)
    {
        // Same two-step lookup as GetItemEffectMessage, but through dataTextID.
        int strID = dataItem[itemID].dataTextID;
        return dataText[strID].text.GetText();
    }

    //テキスト取得
    public static string GetDataText(int textID)
    {
        return dataText[textID].text.GetText();
    }

    public static string GetDataSpecialText(int specialID,int splv)
    {
        // The special's textID selects a template from dataText, and three placeholders in it are
        // replaced with the special's own name and its level-scaled percent and value.
        int strID = dataSpecial[specialID].textID;
        string text = dataText[strID].text.GetText();
        text = text.Replace("[sp_name]", string.Empty + dataSpecial[specialID].text.GetText());
        text = text.Replace("[sp_percent]", string.Empty + GetSpecialPercent(specialID,splv));
        text = text.Replace("[sp_volume]", string.Empty + GetSpecialValue(specialID,splv));

        return text;
    }

    public static int GetSpecialPercent(int specialID,int splv){

        // Level 0–5 maps to a 0–1 blend, so percentMin 10 and percentMax 30 at splv 2 give 10 + 20
        // × 0.4 = 18. Mathf.Lerp clamps t to 0–1, so levels above 5 give the max, and the int cast
        // truncates toward zero.
        float now = Mathf.Lerp(dataSpecial[specialID].percentMin, dataSpecial[specialID].percentMax, splv/5f );
        return (int)now;

    }
    public static int GetSpecialValue(int specialID,int splv){

        // Same scale for the value: valueAddMin 5 and valueAddMax 12 at splv 3 give 5 + 7 × 0.6 =
        // 9.2, returned as 9.
        float now = Mathf.Lerp(dataSpecial[specialID].valueAddMin, dataSpecial[specialID].valueAddMax, splv/5f );
        return (int)now;

    }


    /// <summary>
    /// Holds the text of the last draw from GetFloor, GetFloorRare or GetItemID: either a summary
    /// of id, name, candidate count and percent, or the failure label.
    /// </summary>
    public static string logGetItemID;
}
