/*
 * Info is the per-scene hub of the game: Awake makes the instance reachable through the static
 * main field, reads settings and saved progress from PlayerPrefs, and creates the player, and
 * Start places that player and the camera for the current Place. Each frame, Update spawns floor
 * graves, checks for falling out of the tower, counts down waits, and runs the fade that ends
 * every scene change. It also counts down the floor-name roll that starts FloorUpdate and door
 * generation, returns to the menu after a result, and works through the message queue. The boolean
 * properties mirror their values into the static Frame wait and frame flags, and actDont and
 * ctrDont read those flags back to decide whether input and updates are blocked. Static fields
 * such as pcx, saveDoorPos, floorCheck and isLoadOne carry data from one scene load to the next,
 * and DataInit resets them.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

/// <summary>
/// すべてのスクリプトの前に実行させたい情報スクリプト
/// </summary>
[DefaultExecutionOrder(200)]
public class Info : MonoBehaviour
{
    /// <summary>
    /// デバッグ機能をつけるか
    /// </summary>
    public bool isNormalMode = true;

    /// <summary>
    /// デバッグ用オブジェクト
    /// </summary>
    public GameObject[] debugObj;

    /// <summary>
    /// 現在の残機数
    /// </summary>
    public static int left;

    /// <summary>
    /// 残機の最大数
    /// </summary>
    public static int leftMax = 3;

    /// <summary>
    /// メッセージの色指定用
    /// </summary>
    int colorFlag;

    /// <summary>
    /// SetMessage reads this value: 1 wraps each later message in yellow rich-text colour tags, 2
    /// wraps it in red, and any other value leaves the text uncoloured. The value stays in effect
    /// until it is set again.
    /// </summary>
    public void SetMessageColorFlag(int flag) => colorFlag = flag;

    [HideInInspector]
    public bool rectMoveFlag = true;

    /// <summary>
    /// 背景つけるかのフラグ
    /// </summary>
    bool isBackSky;

    /// <summary>
    /// 落下演出のスタート位置
    /// </summary>
    public Transform fallpos;

    //シーンの状態
    public enum Place
    {
        /// <summary>
        /// With none, CharCreate starts fresh data instead of loading a save, and the end of the
        /// result countdown calls SetGoHome2 instead of starting the result roll.
        /// </summary>
        none,
        tower,
        shop,
        inn,
        /// <summary>
        /// In a fall scene the player is placed at fallpos with gravity switched off, and the
        /// super-cool toggle is turned off.
        /// </summary>
        fall,
        boss
    }
    /// <summary>
    /// Awake, Start and Update all branch on this value to pick per-scene behaviour, so a scene
    /// with the wrong value gets the wrong camera, roll and door handling.
    /// </summary>
    public Place place;                 //シーンの種類

    /// <summary>
    /// プレイヤーID(デバッグ用)
    /// </summary>
    public static int dbgcharID;

    /// <summary>
    /// アイテムID(デバッグ用)
    /// </summary>
    public static int dbgitemID;

    /// <summary>
    /// デバッグ表示をするか
    /// </summary>
    public static bool debug;

    /// <summary>
    /// カメラの引き具合
    /// </summary>
    public static int cameraVol;

    /// <summary>
    /// 難易度
    /// </summary>
    public static int difficultyVol;

    /// <summary>
    /// 倍速機能
    /// </summary>
    public static int fastforwardVol;

    /// <summary>
    /// オートアタック機能
    /// </summary>
    public static int autoattackVol;

    /// <summary>
    /// 敵の名前
    /// </summary>
    string killenemy;

    /// <summary>
    /// 今キャラを作っているかどうか
    /// </summary>
    public bool playerCreate;

    /// <summary>
    /// リトライかどうか
    /// </summary>
    public static bool isRetry;

    /// <summary>
    /// ドアスクリプト
    /// </summary>
    public DoorAppear door;

    /// <summary>
    /// EXPテーブル・エネミー
    /// </summary>
    public EXP exptable_enemy;

    /// <summary>
    /// EXPテーブル・キャラクター
    /// </summary>
    public EXP exptable;

    /// <summary>
    /// デバッグプレハブ―ル
    /// </summary>
    public GameObject roolDebug;

    /// <summary>
    /// スーパークールモードのトグル
    /// </summary>
    public Toggle superCool;

    /// <summary>
    /// 日本語化のトグル
    /// </summary>
    public Toggle japanese;

    /// <summary>
    /// FPS表示用テキスト
    /// </summary>
    public Text fpstext;

    /// <summary>
    /// UIの表示
    /// </summary>
    public Transform worldCanvas;

    /// <summary>
    /// お墓プレハブ
    /// </summary>
    public GameObject grave;

    /// <summary>
    /// お墓を作るか
    /// </summary>
    private bool isGrave = false;

    /// <summary>
    /// ドア発生デバッグ機能
    /// </summary>
    public static bool isDoorDbg = false;

    /// <summary>
    /// 無敵デバッグ機能
    /// </summary>
    public static bool muteki = false;

    /// <summary>
    /// スーパークールモードのテキスト
    /// </summary>
    public GameObject SuperCoolImage;

    /// <summary>
    /// インスタンス
    /// </summary>
    public static Info main;

    /// <summary>
    /// カメラコントロールスクリプト
    /// </summary>
    public CameraControl cameraCtrl;

    /// <summary>
    /// プレイヤー体力ゲージ
    /// </summary>
    public Slider lifemax;

    /// <summary>
    /// プレイヤー体力ゲージ
    /// </summary>
    public Slider life;

    /// <summary>
    /// プレイヤー体力ゲージ
    /// </summary>
    public Image lifeColor;

    /// <summary>
    /// 体力表示ゲージ色 緑
    /// </summary>
    public Color lifeColorA;

    /// <summary>
    /// 体力表示ゲージ色 黄
    /// </summary>
    public Color lifeColorB;

    /// <summary>
    /// 体力表示ゲージ色 赤
    /// </summary>
    public Color lifeColorD;

    /// <summary>
    /// CharCreate overwrites this with the selected slot's Player when CharSelectSlot.selectObj is
    /// set; otherwise the prefab assigned in the inspector is the one that gets instantiated.
    /// </summary>
    public Player pcData;       //キャラ選択スロットに格納されるプレイヤープレハブ

    /// <summary>
    /// スーパークールモードのトグル状態
    /// </summary>
    public static bool timeLocker;

    /// <summary>
    /// スーパークールモードの初期化済みか
    /// </summary>
    private static bool superCoolInit;

    /// <summary>
    /// ローカライズの初期化済みか
    /// </summary>
    private static bool localizeInit;

    /// <summary>
    /// プレイヤーの初期位置を記録済みか
    /// </summary>
    private static bool pcnew;

    /// <summary>
    /// プレイヤーのX座標
    /// </summary>
    private static float pcx;

    /// <summary>
    /// 通ったドアの位置
    /// </summary>
    private static Vector3 saveDoorPos;

    /// <summary>
    /// 通ったドアのスプライト
    /// </summary>
    private static Sprite saveDoorSprite;

    /// <summary>
    /// 通ったドアのエフェクト
    /// </summary>
    private static GameObject saveDoorEffect;

    /// <summary>
    /// プレイヤーの次のレベルアップまでのEXPゲージ
    /// </summary>
    public Slider exp;

    /// <summary>
    /// GameOverフェードで使う黒
    /// </summary>
    public Image imageBlack;

    /// <summary>
    /// FIN.の表示
    /// </summary>
    public Image imageGameOver;

    /// <summary>
    /// 家に帰るための処理
    /// </summary>
    public NextSceneVer2 nextScene;

    /// <summary>
    /// 経験値レベル表示
    /// </summary>
    public NumSprite lvNum;

    /// <summary>
    /// コイン数表示
    /// </summary>
    public NumSprite coinNum;

    /// <summary>
    /// ポイント数表示
    /// </summary>
    public NumSprite pointNum;

    /// <summary>
    /// ライフ数表示
    /// </summary>
    public NumSprite lifeNum;

    /// <summary>
    /// フロア数表示
    /// </summary>
    public NumSprite floorNumSprite;

    /// <summary>
    /// メッセージがでるデフォ設定
    /// </summary>
    public GameObject messagePos;

    /// <summary>
    /// メッセージのプレハブ
    /// </summary>
    public GameObject message;

    /// <summary>
    /// Canvasプレハブ
    /// </summary>
    public GameObject canvas;

    /// <summary>
    /// ロールプロダクションの落下位置
    /// </summary>
    public GameObject rollPos;

    /// <summary>
    /// フロア順ロール
    /// </summary>
    public GameObject rollNamePlace;

    /// <summary>
    /// 『Fin.』のロールプロダクション落下位置
    /// </summary>
    public GameObject rollResult;

    /// <summary>
    /// FallBlock設定
    /// </summary>
    public FallBlock fall;

    /// <summary>
    /// ロールプロダクションのRoll2スクリプト
    /// </summary>
    public Roll2 gameMenu;

    /// <summary>
    /// メニューのスクリプト
    /// </summary>
    public Menu gameMenu2;

    /// <summary>
    /// メッセージログのスクリプト
    /// </summary>
    public Message messages;

    /// <summary>
    /// キャラ選択スロットの詳細画面のドロップアイテムスクリプト
    /// </summary>
    public ItemDrop itemDrop;

    /// <summary>
    /// ボスのドロップアイテムスクリプト
    /// </summary>
    public ItemDropUp itemDropUp;

    /// <summary>
    /// 倍速機能時の時計のマークのImage
    /// </summary>
    public Image speedImage;

    /// <summary>
    /// レベルアップで上がったHP
    /// </summary>
    float keepuphp = 0f;

    /// <summary>
    /// レベルアップで上がったSTR
    /// </summary>
    float keepupstr = 0f;

    /// <summary>
    /// パンドラ装置倍率
    /// </summary>
    public static float pandoraRate = 1.0f;

    /// <summary>
    /// ベストスコアを更新したか
    /// </summary>
    private static bool isBestSave = false;

    /// <summary>
    /// ドアを触っているか
    /// </summary>
    bool doorTouch = false;

    /// <summary>
    /// Infoを触っているか
    /// </summary>
    bool infoTouch = false;

    /// <summary>
    /// スキップするか
    /// </summary>
    bool skipFlag = false;

    /// <summary>
    /// チュートリアル中か
    /// </summary>
    bool isTutorial = false;

    /// <summary>
    /// フロア数計算
    /// </summary>
    private static int floorCheck = -1;

    /// <summary>
    /// ゲームオーバーの結果表示中か
    /// </summary>
    bool isResult = false;

    /// <summary>
    /// フェード中かどうか
    /// </summary>
    private bool isFade = false;

    /// <summary>
    /// メニュー画面になっているか
    /// </summary>
    bool isMenu = false;

    /// <summary>
    /// イベント画面になっているか
    /// </summary>
    bool isMovie = false;

    /// <summary>
    /// 一定時間停止中か
    /// </summary>
    bool isWait = false;

    /// <summary>
    /// タイムストップモードの狙い停止中か
    /// </summary>
    bool isStopSub = false;

    /// <summary>
    /// フェードイベントを検知
    /// </summary>
    bool isFadePlay = false;

    /// <summary>
    /// スタッフロール中か
    /// </summary>
    [HideInInspector] public bool IsStaffRoll = false;

    /// <summary>
    /// GameOver sets this to 7 seconds, and Update counts it down in unscaled time, so the
    /// countdown still runs while the stop frame flag is set.
    /// </summary>
    float resultCnt = 0.0f;     //結果を表示するときのタイムまで

    /// <summary>
    /// ReplaceText substitutes this for the [gotobj] placeholder, so it must be set before the
    /// message that uses it is queued.
    /// </summary>
    private string gotobj = string.Empty;       //ゴールドを○個貰いましたみたいな

    /// <summary>
    /// ReplaceText substitutes this for the [volume] placeholder.
    /// </summary>
    private float volume = 0;

    /// <summary>
    /// 何階にいるかの数字
    /// </summary>
    int floorNum;

    /// <summary>
    /// 最終経験値
    /// </summary>
    int expNum;

    /// <summary>
    /// もらったポイント
    /// </summary>
    int keepPoint;

    /// <summary>
    /// FixedUpdate clears this flag again, so a true value lasts at most until the next physics
    /// step.
    /// </summary>
    [HideInInspector] public bool allKillFlag;        //１フロアの敵を全部殺したか

    /// <summary>
    /// プレイヤー
    /// </summary>
    [HideInInspector] public Player pc;

    /// <summary>
    /// ドア受け渡し
    /// </summary>
    NextSceneVer2 nextSceneDoor;

    /// <summary>
    /// セーブしてから遷移するかどうか
    /// </summary>
    bool isFadeOutSave = false;

    /// <summary>
    /// プレイヤーの種類
    /// </summary>
    public int playerID;

    /// <summary>
    /// フェードの時間
    /// </summary>
    float fadeCnt = 0f;

    /// <summary>
    /// フェードアウトしてるかどうか
    /// </summary>
    bool fadeOut;

    /// <summary>
    /// ドアを出さないか
    /// </summary>
    bool isNotDoor = false;

    /// <summary>
    /// ロード時に最初にロードされているかどうか
    /// </summary>
    public static bool isLoadOne = true;

    /// <summary>
    /// 言語選択済みか
    /// </summary>
    public static int languageFlag;

    /// <summary>
    /// 言語選択(0は英語)
    /// </summary>
    public static int languageType;

    /// <summary>
    /// 退場演出の残り時間
    /// </summary>
    float doorByeCnt = 0.0f;

    /// <summary>
    /// 退場演出のドア
    /// </summary>
    GameObject doorBye;

    /// <summary>
    /// 背景プレハブ
    /// </summary>
    public GameObject backSkyObj;

    /// <summary>
    /// 背景
    /// </summary>
    GameObject backSky;

    /// <summary>
    /// フロア名表示までの時間
    /// </summary>
    float rollStartCnt;

    /// <summary>
    /// True from PushDownD until PushUpD.
    /// </summary>
    [HideInInspector] public bool notBoundKeyD = false; //D-KEy抑止

    /// <summary>
    /// 最近会った人の履歴
    /// </summary>
    public List<string> history = new List<string>();

    /// <summary>
    /// LoadPlayerID and SavePlayerID set this to true, and InitPlayerID sets it to false; it stays
    /// false when no positive ID has been stored.
    /// </summary>
    [HideInInspector] public bool isPlayerOK; //セーブデータ存在チェック

    /// <summary>
    /// チュートリアルフラグ
    /// </summary>
    [HideInInspector] public bool isTutorial1 = false;

    /// <summary>
    /// チュートリアルフラグ
    /// </summary>
    [HideInInspector] public bool isTutorial2 = false;

    /// <summary>
    /// チュートリアルフラグ
    /// </summary>
    [HideInInspector] public bool isTutorial3 = false;

    /// <summary>
    /// プレイヤーデータ
    /// </summary>
    [HideInInspector] public PlayerData playerData = new PlayerData();

    /// <summary>
    /// マウスログ
    /// </summary>
    private string logMouse = string.Empty;

    /// <summary>
    /// フェード用Image
    /// </summary>
    public Image fadeImage;

    /// <summary>
    /// 待機解除時の残り時間
    /// </summary>
    public float waitTime2 = 0.0f;

    /// <summary>
    /// 時間
    /// </summary>
    private float waitTime = 0.0f;

    /// <summary>
    /// ドアを出入りするのに扉開く音を再生
    /// </summary>
    [HideInInspector] public bool isDoorInSe = false;

    /// <summary>
    /// チュートリアルをロードするか
    /// </summary>
    public static bool isLoadTutorial = false;

    /// <summary>
    /// FloorUpdate fills this from door.GetGravePos, and Update indexes it with 0 to 2 for the
    /// three grave slots, so it needs at least three entries once a grave is spawned.
    /// </summary>
    Vector3[] gravePos;

    /// <summary>
    /// 自分のお墓の番号
    /// </summary>
    int mygraveid = -1;

    #region 崩壊情報
    /// <summary>
    /// 塔崩壊スプライトオブジェクト
    /// </summary>
    [HideInInspector] public List<GameObject> fallobj;

    /// <summary>
    /// 広告ウインドウ
    /// </summary>
    public GameObject adsWindow;

    /// <summary>
    /// 塔崩壊中
    /// </summary>
    [HideInInspector] public bool isFall = false;

    /// <summary>
    /// 塔崩壊演出の落下ステージ状態
    /// ここがONになっても下に落ちるわけではなく、ステージに到達しましたと確定することが目的
    /// </summary>
    bool isFallStage = false;

    /// <summary>
    /// 塔崩壊演出の落下状態
    /// </summary>
    [HideInInspector] public int isFallFlag = 0;
    #endregion

    /// <summary>
    /// ボス戦状態
    /// </summary>
    bool isFinal = false;

    int doorPosIndex;

    /// <summary>
    /// テスト用の値
    /// </summary>
    int testValue;

    public static bool isLeftUP;

    #region メッセージ関係

    /// <summary>
    /// 左上のメッセージログ
    /// </summary>
    MessageLog topMessage;

    /// <summary>
    /// メッセージに流す獲得経験値
    /// </summary>
    int getexpNum = 0;

    /// <summary>
    /// メッセージ
    /// </summary>
    float messageCnt = 0;

    /// <summary>
    /// 最高記録
    /// </summary>
    [HideInInspector] public int best = 0;

    /// <summary>
    /// 合計時間
    /// </summary>
    [HideInInspector] public float totalTime = 0.0f;

    /// <summary>
    /// プレイヤーの名前
    /// </summary>
    [HideInInspector] public string myname;

    /// <summary>
    /// A first-in, first-out queue whose head is the message on screen. Index for index it pairs
    /// with messageLife, so the two lists are always added to and removed from together.
    /// </summary>
    List<string> messageList = new List<string>(); //表示メッセージの配列

    /// <summary>
    /// Lifetime in seconds of the message at the same index in messageList.
    /// </summary>
    List<float> messageLife = new List<float>();

    #endregion

    /// <summary>
    /// ポイント
    /// </summary>
    [HideInInspector] public Point pointData = new Point();

    [SerializeField] List<int> test = new List<int>();

    /// <summary>
    /// These setters only store values that ReplaceText later puts into placeholders, so they must
    /// be called before the SetMessage call whose text refers to them.
    /// </summary>
    public void SetGotobj(string txt) => gotobj = txt;
    public void SetVolume(float volume) => this.volume = volume;
    /// <summary>
    /// totalExp fills [exp] and gained fills [getexp].
    /// </summary>
    public void SetExp(int totalExp, int gained) { expNum = totalExp; getexpNum = gained; }
    public void SetEnemyName(string name) => killenemy = name;
    /// <summary>
    /// Starts a countdown that Update runs in unscaled time. While it runs, the wait flag in Frame
    /// is set, so actDont and ctrDont both report true and player actions are held back.
    /// </summary>
    public void SetWait(float time)
    {
        IsWait = true;
        waitTime = time;
        Debug.LogWarning("SetWaitは極力使わないように、yield return new WaitForSecondsRealtimeと組み合わせると1フレームずれる問題あり");
    }
    /// <summary>
    /// Sets or clears the flag without touching waitTime. If waitTime is already zero or less,
    /// Update never clears the flag, so a wait started here lasts until SetWait2(false) is called.
    /// </summary>
    public void SetWait2(bool flag) => IsWait = flag;

    /// <summary>
    /// ゲームオーバーになるか
    /// </summary>
    [HideInInspector] public bool IsResult
    {
        // Besides storing the value, the setter mirrors it into the static Frame state: the result
        // wait bit plus the stop frame bit.
        get { return isResult; }
        set
        {
            isResult = value;
            if (value)
            {
                Frame.SetWaitState(Frame.WaitState.result, true);
                Frame.SetFrameState(Frame.FrameState.stop, true);
            }
            else
            {
                Frame.SetWaitState(Frame.WaitState.result, false);
                Frame.SetFrameState(Frame.FrameState.stop, false);
                // Leaving the result also clears the cool frame bit, in the same way as closing
                // the menu in IsMenu.
                Frame.SetFrameState(Frame.FrameState.cool, false);
            }
        }
    }

    /// <summary>
    /// チュートリアルかどうか
    /// </summary>
    [HideInInspector] public bool IsTutorial
    {
        get { return isTutorial; }
        set
        {
            // Entering the tutorial sets the tutorial wait bit and the stop frame bit, which
            // blocks player actions through actDont and ctrDont.
            isTutorial = value;
            if (value)
            {
                Frame.SetWaitState(Frame.WaitState.tutorial, true);
                Frame.SetFrameState(Frame.FrameState.stop, true);
            }
            else
            {
                Frame.SetWaitState(Frame.WaitState.tutorial, false);
                Frame.SetFrameState(Frame.FrameState.stop, false);

                // When the tutorial ends, the player's key state is reinitialised, so any input
                // held during the tutorial does not carry into play.
                if (pc)
                {
                    pc.KeyInit();
                }
            }
        }
    }

    /// <summary>
    /// フェード中かどうか
    /// </summary>
    [HideInInspector] public bool IsFade
    {
        get { return isFade; }
        set
        {
            // Setting the value to true also raises isFadePlay, which is what makes Update animate
            // the fade image. Setting it to false does not stop an animation that is already
            // running.
            isFade = value;
            if (value)
            {
                isFadePlay = true;
                Frame.SetWaitState(Frame.WaitState.fade, true);
                Frame.SetFrameState(Frame.FrameState.fade, true);
            }
            else
            {
                Frame.SetWaitState(Frame.WaitState.fade, false);
                Frame.SetFrameState(Frame.FrameState.fade, false);
            }
        }
    }

    /// <summary>
    /// イベント中かどうか
    /// </summary>
    [HideInInspector] public bool IsMovie
    {
        get { return isMovie; }
        set
        {
            // Only the movie wait bit is set here, and that bit is not one that actDont or ctrDont
            // test. SetCameraSize also reads isMovie to force the closer camera size.
            isMovie = value;
            if (value)
            {
                Frame.SetWaitState(Frame.WaitState.movie, true);
            }
            else
            {
                Frame.SetWaitState(Frame.WaitState.movie, false);
            }
        }
    }

    /// <summary>
    /// メニュー中かどうか
    /// </summary>
    [HideInInspector] public bool IsMenu
    {
        get { return isMenu; }
        set
        {
            // Opening the menu sets the stop frame bit. Because actDont includes the menu bit and
            // ctrDont does not, an open menu blocks updates but still allows control input.
            isMenu = value;
            if (value)
            {
                Frame.SetWaitState(Frame.WaitState.menu, true);
                Frame.SetFrameState(Frame.FrameState.stop, true);
            }
            else
            {
                Frame.SetWaitState(Frame.WaitState.menu, false);
                Frame.SetFrameState(Frame.FrameState.stop, false);
                Frame.SetFrameState(Frame.FrameState.cool, false);
            }
        }
    }

    /// <summary>
    /// 一定時間停止中
    /// </summary>
    [HideInInspector] public bool IsWait
    {
        get { return isWait; }
        set
        {
            // Only the wait bit is changed here. Update's countdown, or SetWait2(false), is what
            // later clears it.
            isWait = value;
            if (value)
            {
                Frame.SetWaitState(Frame.WaitState.wait, true);
            }
            else
            {
                Frame.SetWaitState(Frame.WaitState.wait, false);
            }
        }
    }

    /// <summary>
    /// タイムストップモードで倍速更新中か
    /// </summary>
    [HideInInspector] public bool IsStopSub
    {
        get { return isStopSub; }
        set
        {
            // Mirrors the value into both the stopSub wait bit and the stopSub frame bit. Neither
            // actDont nor ctrDont tests the stopSub bit.
            isStopSub = value;
            if (value)
            {
                Frame.SetWaitState(Frame.WaitState.stopSub, true);
                Frame.SetFrameState(Frame.FrameState.stopSub, true);
            }
            else
            {
                Frame.SetWaitState(Frame.WaitState.stopSub, false);
                Frame.SetFrameState(Frame.FrameState.stopSub, false);
            }
        }
    }

    /// <summary>
    /// Update停止用 禁止
    /// </summary>
    [HideInInspector]
    public static bool actDont
    {
        get
        {
            // This is true when any one of seven wait bits is set: fade, menu, result, wait,
            // tutorial, equipRack or status. For example, a waitState with only movie or stopSub
            // set gives false.
            return (Frame.WaitState.fade & Frame.waitState) == Frame.WaitState.fade ||
            (Frame.WaitState.menu & Frame.waitState) == Frame.WaitState.menu ||
            (Frame.WaitState.result & Frame.waitState) == Frame.WaitState.result ||
            (Frame.WaitState.wait & Frame.waitState) == Frame.WaitState.wait ||
            (Frame.WaitState.tutorial & Frame.waitState) == Frame.WaitState.tutorial ||
            (Frame.WaitState.equipRack & Frame.waitState) == Frame.WaitState.equipRack ||
            (Frame.WaitState.status & Frame.waitState) == Frame.WaitState.status;
        }
        // The setter is empty, so assignments are discarded and the value always comes from
        // Frame.waitState.
        set { }
    }

    /// <summary>
    /// Action操作位置禁止
    /// </summary>
    [HideInInspector]
    public static bool ctrDont
    {
        get
        {
            // This checks five of the seven bits that actDont checks; menu and status are left
            // out, so an open menu or status screen does not block control input on its own.
            return (Frame.WaitState.fade & Frame.waitState) == Frame.WaitState.fade ||
            (Frame.WaitState.result & Frame.waitState) == Frame.WaitState.result ||
            (Frame.WaitState.wait & Frame.waitState) == Frame.WaitState.wait ||
            (Frame.WaitState.tutorial & Frame.waitState) == Frame.WaitState.tutorial ||
            (Frame.WaitState.equipRack & Frame.waitState) == Frame.WaitState.equipRack;
        }
        set { }
    }

    /// <summary>
    /// Releases the left, right, jump and pause on-screen buttons by calling Up on each one. The
    /// parent object must contain these four paths, each with an ActionButton component.
    /// </summary>
    public void ButtonKeyInit()
    {
        transform.parent.Find("Canvas/ButtonUI/ButtonLeft").GetComponent<ActionButton>().Up();
        transform.parent.Find("Canvas/ButtonUI/ButtonRight").GetComponent<ActionButton>().Up();
        transform.parent.Find("Canvas/ButtonUI/ButtonJump").GetComponent<ActionButton>().Up();
        transform.parent.Find("Canvas/ButtonUI/ButtonPause").GetComponent<ActionButton>().Up();
    }


    /// <summary>
    /// When the application pause message arrives, all on-screen buttons are released, so a touch
    /// held at that moment does not stay pressed.
    /// </summary>
    void OnApplicationPause()
    {
        ButtonKeyInit();
    }

    /// <summary>
    /// A null sceneDoor leaves the previous target in place. DoorTouch(false, null) therefore
    /// clears only the touch state and keeps the door that Update will use once a fade has
    /// finished.
    /// </summary>
    public void DoorTouch(bool touch, NextSceneVer2 sceneDoor)
    {
        if (sceneDoor)
        {
            nextSceneDoor = sceneDoor;
        }
        doorTouch = touch;
    }
    public void InfoTouch(bool touch)
    {
        infoTouch = touch;
    }

    /// <summary>
    /// ドアを通る演出
    /// </summary>
    public void DoorEnter(bool save = true)
    {
        // Starts a fade to black. IsFade raises isFadePlay, fadeOut false makes Update increase
        // the alpha, and when the alpha reaches 1, Update calls SetNextFlag on nextSceneDoor. The
        // save argument decides whether SavePlayerData runs just before that call.
        IsFade = true;
        fadeOut = false;
        fadeCnt = 0.0f;
        isFadeOutSave = save;
    }

    /// <summary>
    /// フェードの状態
    /// </summary>
    /// <returns></returns>
    public bool GetFade()
    {
        return isFade;
    }

    /// <summary>
    /// ドアを触っているかどうか
    /// </summary>
    /// <returns></returns>
    public bool GetDoorTouch()
    {
        // While the skip flag is set this reports no door touch; in that mode PushDownD starts the
        // door transition instead.
        if (skipFlag)
        {
            return false;
        }
        return doorTouch;
    }

    /// <summary>
    /// Infoを触っているかどうか
    /// </summary>
    /// <returns></returns>
    public bool GetInfoTouch()
    {
        return infoTouch;
    }

    /// <summary>
    /// プレイヤー作成
    /// </summary>
    public void CharCreate(bool camInit = false)
    {
        // The player instance comes from the selected slot's prefab if one is selected, and from
        // pcData otherwise. After that, place decides whether to start with fresh data or with
        // loaded data.
        if (CharSelectSlot.selectObj)
        {
            pcData = CharSelectSlot.selectObj.GetComponent<Player>();
        }

        Debug.LogWarning("プレイヤー作成開始");
        GameObject obj = Instantiate(pcData.gameObject);
        pc = obj.GetComponent<Player>();
        pc.tempID = playerID;
        print("playerID " + playerID);

        if (place == Place.none)
        {
            Debug.LogWarning("新規キャラ選択");
            // With Place.none, DataInit clears all carried static data, and the player ID is
            // forced to 1 on both this object and the new player.
            main.DataInit();

            pc.isLoadFirst = true;
            playerID = 1;
            pc.tempID = playerID;
        }
        else
        {
            // LoadPlayerData runs only after pc has been assigned, because it applies the loaded
            // data through playerData.Load only when a player exists.
            main.LoadPlayerData();   //ここで前の残機を取得
            pc.isFirstSave = true;
            Debug.LogWarning("ロードキャラ選択");
            Debug.LogWarning("残機 = " + left);
        }
        // Tower, inn, shop and boss scenes reset the camera size right away; the tower scene first
        // initialises the FillIn camera.
        if (place == Place.tower || place == Place.inn || place == Place.shop || place == Place.boss)
        {
            if (place == Place.tower)
            {
                FillIn.main.InitCamera();
            }
            SetCameraSize(true);
        }

        if (place == Place.fall)
        {
            // The fall scene forces the super-cool toggle off before the camera size is set.
            superCool.isOn = false;
            SetCameraSize(true);
        }
    }

    /// <summary>
    /// The current state is saved before the old player is destroyed, so that CharCreate can load
    /// it into the new instance; the world position is carried across by hand. With Place.none,
    /// CharCreate calls DataInit instead of loading the save.
    /// </summary>
    public void PlayerChange()
    {
        SavePlayerData();
        Vector3 pos = pc.transform.position;
        Destroy(pc.gameObject);
        CharCreate(true);
        pc.transform.position = pos;
    }

    public void SetCameraSize(bool first = false)
    {
        // Takes the world point at a fixed viewport height before the size changes, so the camera
        // can then be shifted until that point is back at the same world height.
        Vector3 viewPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 285.41666f / 1000f, Camera.main.nearClipPlane));
        if (playerCreate)
        {
            // Only with a created player, cameraVol other than 0 and no movie running does the
            // camera use the wider size of 340; every other case uses 240.
            if (cameraVol == 0 || isMovie)
            {
                Camera.main.orthographicSize = 240f;
            }
            else
            {
                Camera.main.orthographicSize = 340f;
            }
        }
        else
        {
            Camera.main.orthographicSize = 240f;
        }
        {
            Vector3 viewPos2 = Camera.main.ViewportToWorldPoint(new Vector3(0, 285.41666f / 1000f, Camera.main.nearClipPlane));
            // For an orthographic camera, world y at viewport v is camera y plus (v - 0.5) * 2 *
            // size, which for this v is about -0.4292 * size. Going from 240 to 340 moves that
            // point from about -103.0 to -145.9, so the camera is raised by about 42.9 and the
            // point stays in place.
            cameraCtrl.transform.position += Vector3.up * (viewPos.y - viewPos2.y);
        }
    }

    /// <summary>
    /// The order here matters. main is assigned before anything uses it, the player ID and best
    /// floor are loaded before CharCreate reads playerID, and the fade is armed before the player
    /// is created.
    /// </summary>
    void Awake()
    {
        // Clears the player's static debug rate at the start of each scene.
        Player.debugSPRate = false;

        //ボタン入力初期化
        Key2.InitKey();

        //初回
        if (DataBase.baseDebugOther == 0)
        {
            // When the debug setting is 0, every debug object is hidden.
            foreach (GameObject obj in debugObj)
            {
                obj.SetActive(false);
            }
        }

        //ゲームのメイン化
        main = this;
        print("Info Awake");


        //レベルアップ情報再計算
        exptable.ExpUpdate();
        // Both experience tables are recalculated on each scene load, before the player is created
        // and can read them.
        exptable_enemy.ExpUpdate();

        //プレイヤーとベストのロード
        LoadBest();
        LoadPlayerID();

        //ゲームの動作条件
        cameraVol = PlayerPrefs.GetInt("cameraVol", 0);
        // Defaults used when a key is missing: cameraVol 0, difficultyVol 2, fastforwardVol 1,
        // autoattackVol 1, and language flag and type 0.
        difficultyVol = PlayerPrefs.GetInt("difficultyVol", 2);
        fastforwardVol = PlayerPrefs.GetInt("fastforwardVol", 1);
        autoattackVol = PlayerPrefs.GetInt("autoattackVol", 1);
        languageFlag = PlayerPrefs.GetInt("languageFlag", 0);
        languageType = PlayerPrefs.GetInt("languageType", 0);

        //言語化フラグ
        if (languageFlag == 0)
        {
            // This runs only while languageFlag is 0. A Japanese system language selects type 1;
            // any other language keeps the stored type, which defaults to 0. The flag is then
            // saved as 1, so later launches keep whatever type was chosen.
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                languageType = 1;
            }
            PlayerPrefs.SetInt("languageFlag", 1);
            PlayerPrefs.SetInt("languageType", languageType);
        }

        //日本語か英語化
        if (languageType == 0)
        {
            // Type 0 sets StringLocalize.none to false, and any other type sets it to true;
            // Localize flips the same flag at run time.
            StringLocalize.none = false;
        }
        else
        {
            StringLocalize.none = true;
        }

        //塔崩壊のフラグをロード
        LoadIsFallFlag();

        //ポイントの取得
        LoadPoint();

        //最近あった人
        LoadHistory();

        // isLoadOne is static, so only the first Awake after it is set uses it. That Awake sets
        // isNotDoor, so the first FloorUpdate spawns no door, unless this load is a retry. The
        // retry methods set isLoadOne back to true.
        if (isLoadOne)
        {
            isLoadOne = false;
            isNotDoor = true;
            if (isRetry)
            {
                isNotDoor = false;
            }
        }

        // Every scene starts fully black and fades in: with fadeOut true, Update lowers the alpha
        // from 1 to 0.
        fadeCnt = 0;
        IsFade = true;
        fadeOut = true;
        fadeImage.enabled = true;

        // timeLocker is static, so it outlives the scene. After the first Awake, the toggle is
        // flipped whenever its value in the new scene differs from the value timeLocker held on
        // entry.
        bool locker = timeLocker;
        timeLocker = superCool.isOn;

        if (!superCoolInit)
        {
            superCoolInit = true;
        }
        else
        {
            if (timeLocker != locker)
            {
                superCool.isOn = !superCool.isOn;
            }
        }

        // When super-cool is on, the cool frame bit is cleared.
        if (superCool.isOn)
        {
            print("Info スーパークール");
            Frame.SetFrameState(Frame.FrameState.cool, false);
        }

        // pcx is recorded only for the first player created after DataInit, because pcnew is
        // static; later tower scenes reuse the stored x position.
        if (playerCreate)
        {
            CharCreate();

            //1度目のキャラ誕生
            if (!pcnew)
            {
                pcx = pc.transform.position.x;
                pcnew = true;
            }
        }
    }

    void Start()
    {
        // Frame state is static, so this clears any result and stop bits that are still set from
        // the previous scene.
        IsResult = false;

        if (!debug)
        {
            superCool.gameObject.SetActive(false);
            japanese.gameObject.SetActive(false);
            fpstext.gameObject.SetActive(false);
            // As well as being hidden, the super-cool and language toggles are moved 500 units
            // down.
            superCool.gameObject.GetComponent<RectTransform>().anchoredPosition3D = superCool.gameObject.GetComponent<RectTransform>().anchoredPosition3D + Vector3.down * 500f;
            japanese.gameObject.GetComponent<RectTransform>().anchoredPosition3D = japanese.gameObject.GetComponent<RectTransform>().anchoredPosition3D + Vector3.down * 500f;
        }

        #region UI

        messagePos.GetComponent<Text>().enabled = false;
        imageBlack.enabled = false;
        imageGameOver.enabled = false;

        #endregion

        #region フロアの初期配置
        if (playerCreate)
        {
            if (place == Place.tower)
            {
                // In the tower, the player returns to the remembered x position, and if a door was
                // passed through, a 2x copy of its sprite is placed where that door was. Update
                // removes the copy after 0.5 seconds and plays the door's effect.
                pc.transform.position = new Vector3(pcx, pc.transform.position.y, pc.transform.position.z);
                cameraCtrl.Approaches(true);
                if (saveDoorSprite)
                {
                    doorBye = new GameObject();
                    doorBye.transform.localScale = new Vector3(2f, 2f, 2f);
                    doorBye.transform.position = saveDoorPos;
                    doorBye.AddComponent<SpriteRenderer>().sprite = saveDoorSprite;
                    doorByeCnt = 0.5f;
                }
            }

            if (place == Place.fall)
            {
                // The player starts at fallpos with gravity scale 0.
                pc.transform.position = new Vector3(fallpos.position.x, fallpos.position.y, pc.transform.position.z);
                pc.GetComponent<Rigidbody2D>().gravityScale = 0f;
            }
            #endregion
        }

        #region フロア順ロールプロダクションの表示

        // The inn, shop and boss scenes show their name roll at once; the tower's floor roll is
        // created later by FloorUpdate.
        if (rollNamePlace)
        {
            if (place == Place.inn)
            {
                GameObject roll = Instantiate(rollNamePlace, rollPos.transform, false);
                roll.GetComponent<MenuRoomName>().type = MenuRoomName.NameType.inn;
                roll.GetComponent<MenuRoomName>().SetType();
            }
            if (place == Place.shop)
            {
                GameObject roll = Instantiate(rollNamePlace, rollPos.transform, false);
                roll.GetComponent<MenuRoomName>().type = MenuRoomName.NameType.shop;
                roll.GetComponent<MenuRoomName>().SetType();
            }
            if (place == Place.boss)
            {
                GameObject roll = Instantiate(rollNamePlace, rollPos.transform, false);
                roll.GetComponent<MenuRoomName>().type = MenuRoomName.NameType.boss;
                roll.GetComponent<MenuRoomName>().SetType();
            }
        }
        #endregion


        #region フロアの背景 プレイヤーの初期位置

        if (playerCreate)
        {

            // Snaps the camera straight to the player with a time of 0 before the first Update.
            cameraCtrl.SetDestination(pc.transform.position, 0f);

            //塔の場合背景を作成
            if (place == Place.tower)
            {

                // The background height is taken from the top floor: with floorMax 10 it uses
                // GetElevation(9), plus 32 above FillIn's position.
                int floor = (int)(exptable.floorMax - 1);
                float bgposy = FillIn.main.transform.position.y + 32 + FillIn.main.GetElevation(floor);

                if (isBackSky)
                {
                    backSky = Instantiate(backSkyObj, transform.parent, false);
                    backSky.transform.localScale = new Vector3(4, 4, 4);
                    backSky.transform.position = new Vector3(127f, bgposy, 50f);
                }

            }
        }
        #endregion
    }
    #region フロア情報

    /// <summary>
    /// フロアのポイント回収処理
    /// </summary>
    /// <param name="point"></param>
    public void GetPoint(int point)
    {
        // keepPoint keeps the raw change for [getpoint], and the total is clamped to 0 through
        // 99999. For example, 99990 plus 20 gives 99999, and 5 plus -10 gives 0.
        keepPoint = point;
        main.pointData.point += point;
        if (main.pointData.point <= 0)
        {
            main.pointData.point = 0;
        }
        if (main.pointData.point > 99999)
        {
            main.pointData.point = 99999;
        }
        if (pc)
        {
            pc.StatusUpdate();
        }
    }

    /// <summary>
    /// プレイヤーHPゲージ
    /// </summary>
    /// <param name="hp"></param>
    /// <param name="max"></param>
    public void TakeHP(int hp, int max)
    {
        // The lifemax slider always shows full as the back bar, while life shows the current HP.
        lifemax.maxValue = max;
        lifemax.value = max;
        life.maxValue = max;
        life.value = hp;
        // The percentage is truncated to an integer. At 70 or above the gauge is green, from 35 to
        // 69 it is yellow, and below 35 it is red; with max 100, an HP of 69 is yellow and 34 is
        // red.
        int percent = (int)(life.value / lifemax.value * 100f);
        lifeColor.color = lifeColorA;
        if(percent<70)
        {
            lifeColor.color = lifeColorB;
        }
        if (percent < 35)
        {
            lifeColor.color = lifeColorD;
        }
    }

    /// <summary>
    /// プレイヤー経験値ゲージ
    /// </summary>
    /// <param name="levelExp"></param>
    /// <param name="max"></param>
    public void TakeEXP(int levelExp, int max)
    {
        // The EXP gauge shows progress inside the current level, using max as the level's span.
        exp.maxValue = max;
        exp.value = levelExp;
    }
    public void SetUpState(float hp, float str)
    {
        // ReplaceText stores these for [lvhp] and [lvatk], truncated to integers.
        keepuphp = hp;
        keepupstr = str;
    }
    #endregion
    #region フロア進化

    /// <summary>
    /// ゲームオーバー処理
    /// </summary>
    public void GameOver()
    {
        // Shows the game-over message and the black and FIN images, then starts a 7-second
        // unscaled countdown. IsResult stops the frame while that countdown runs in Update.
        print("GameOver処理");
        SetMessageSel(Message.MessageType.GameOver);
        imageBlack.enabled = true;
        imageGameOver.enabled = true;
        resultCnt = 7.0f;
        IsResult = true;
    }

    void FixedUpdate()
    {
        // Clears the all-kill flag once per physics step, so readers see it only until then.
        if (allKillFlag)
        {
            allKillFlag = false;
        }
    }
    #endregion

    public void SetF(int num)
    {
        // Calls from scenes with no player are ignored.
        if (!playerCreate)
        {
            return;
        }
        floorNum = num;
        // floorNum is zero-based and the display is one-based: SetF(4) shows 5, and if best was 3
        // it becomes 5 and is saved at once.
        floorNumSprite.Value = num + 1;
        if (best < num + 1)
        {
            best = (num + 1);
            isBestSave = true;
            main.SaveBestFloor();
        }
        // Update waits this 1.5 seconds of unscaled time before comparing floors and starting
        // FloorUpdate; the fall blocks get the same 1.5 seconds added to their start delay.
        rollStartCnt = 1.5f;
        fall.AddStartCnt(1.5f);
        fall.PandoraFallInit();

        // Starts loading the graves for this floor; Update and FloorUpdate wait on
        // GraveOnline.oneLoad before using the list.
        StartCoroutine(GraveOnline.Load(num));
    }

    public int GetF()
    {
        return floorNum;
    }

    /// <summary>
    /// 自分のお墓の番号取得
    /// </summary>
    void GetGraveID()
    {
        // The search covers the three grave slots that start at FillIn.f * 3, so with f equal to 2
        // it checks entries 6, 7 and 8. A slot counts only if its cause is above 0 and its name
        // equals myname; the last such slot wins, and the ID stays -1 when none matches or the
        // list is not loaded.
        mygraveid = -1;
        if (GraveOnline.oneLoad)
        {
            for (int i = 0; i < 3; i++)
            {
                if ((GraveOnline.graveList.Count > ((FillIn.f * 3) + i)) && GraveOnline.graveList[(FillIn.f * 3) + i].cause > 0)
                {
                    if (main.myname == GraveOnline.graveList[(FillIn.f * 3) + i].name)
                    {
                        mygraveid = i;
                    }
                }
            }
            Debug.LogWarning("mygraveid " + mygraveid);
        }
    }


    /// <summary>
    /// Update works through its sections in a fixed order, with some sections using unscaled time
    /// so they keep running while time is scaled down. Later sections can react to state changed
    /// earlier in the same frame.
    /// </summary>
    void Update()
    {
        #region お墓を作る処理

        if (place == Place.tower)
        {
            // isGrave is set by FloorUpdate and cleared as soon as the list has loaded and the
            // graves are spawned, so each floor spawns its graves only once.
            if (isGrave)
            {
                if (GraveOnline.oneLoad)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // A slot exists only if the list is long enough and its cause is above 0.
                        if ((GraveOnline.graveList.Count > ((FillIn.f * 3) + i)) && GraveOnline.graveList[(FillIn.f * 3) + i].cause > 0)
                        {
                            GameObject graveObj;
                            graveObj = Instantiate(grave, worldCanvas);
                            // Each grave is spawned under the world canvas, 16 units to the right
                            // of its slot position.
                            graveObj.transform.position = gravePos[i] + Vector3.right * 16;
                            graveObj.GetComponent<Grave>().username.text = GraveOnline.graveList[(FillIn.f * 3) + i].name.SafeSubstringInByte(16);
                            // The name passes through SafeSubstringInByte(16), and the cause picks
                            // text entry 1000 + cause; a cause of 3, for example, uses entry 1003.
                            graveObj.GetComponent<Grave>().text = GraveOnline.graveList[(FillIn.f * 3) + i].name.SafeSubstringInByte(16) + " " + DataBase.dataText[1000 + GraveOnline.graveList[(FillIn.f * 3) + i].cause].text.GetText();
                            // Grave.index stores cause - 1, which is zero-based.
                            graveObj.GetComponent<Grave>().index = GraveOnline.graveList[(FillIn.f * 3) + i].cause - 1;
                        }
                    }

                    isGrave = false;
                }
            }
        }
        #endregion

        #region 塔崩壊死亡判定

        if (isFall)
        {
            // Once the player drops more than 500 units below rectDown's position, fullness and HP
            // are refilled and the fall scene is entered through the normal door fade, which also
            // saves the data.
            if (pc.transform.position.y < (CharAttach.main.rectDown.transform.position.y - 500f) && !isFallStage)
            {
                pc.RecoverFullness(100);
                pc.RecoverPercent(100f);
                nextScene.nextScene = SceneCtrl.SceneType.Fall;
                nextScene.SetNextScene();
                main.DoorTouch(true, nextScene);
                main.DoorEnter();
                isFallStage = true;
                // isFallStage keeps this check from firing again. isFallFlag 1 is written to
                // PlayerPrefs by the SavePlayerData call at the end of the fade.
                isFallFlag = 1;
            }
        }
        #endregion

        #region wait解除
        if (isWait)
        {
            // The countdown uses unscaled time. waitTime2 keeps the overshoot, which is zero or
            // negative: with 0.01 left and a 0.016 frame, it holds -0.006.
            if (waitTime > 0.0f)
            {
                waitTime -= Time.unscaledDeltaTime;
                if (waitTime <= 0f)
                {
                    IsWait = false;
                    waitTime2 = waitTime;    //ここで残り時間を覚えておけば1フレームのタイミングがずれる問題を回避できる
                    print("wait解除" + Time.unscaledTime);
                }
            }
        }
        #endregion

        #region フェードイベント

        if (isFadePlay)
        {
            // The counter is clamped so the alpha never goes above 1.
            if (fadeCnt > 1.0f)
            {
                fadeCnt = 1.0f;
            }
            // While fading out, the alpha rises with fadeCnt; while fading in, it falls as 1 -
            // fadeCnt.
            if (fadeOut == false)
            {
                fadeImage.color = new Color(0, 0, 0, fadeCnt);
            }
            else
            {
                fadeImage.color = new Color(0, 0, 0, 1.0f - fadeCnt);
                // During a fade-in the fade flags are cleared on the first frame, so play is not
                // blocked while the image clears.
                IsFade = false;
            }

            // At full progress the direction flips. Only when a fade-out has just finished, which
            // leaves fadeOut true, does the scene change run; a finished fade-in simply stops.
            if (fadeCnt >= 1)
            {
                fadeOut = !fadeOut;
                isFadePlay = false;
                if (fadeOut)
                {
                    // When leaving a tower floor through a door, its x position, location, sprite
                    // and effect are stored in statics, for the next tower scene's Start and its
                    // door exit effect.
                    if (place == Place.tower && !isResult)
                    {
                        if (nextSceneDoor.gameObject.GetComponent<Door>())
                        {
                            pcx = pc.transform.position.x;
                            saveDoorPos = nextSceneDoor.gameObject.transform.position;
                            saveDoorSprite = nextSceneDoor.gameObject.GetComponent<SpriteRenderer>().sprite;
                            saveDoorEffect = nextSceneDoor.gameObject.GetComponent<Door>().effectObj;
                        }
                    }
                    print("nextSceneDoor " + nextSceneDoor);
                    #region シーン遷移

                    // Without a target door the fade ends with no scene change. With one, the save
                    // happens before SetNextFlag, so the next scene loads the new data.
                    if (nextSceneDoor)
                    {
                        if (isFadeOutSave)
                        {
                            SavePlayerData();
                        }
                        nextSceneDoor.SetNextFlag();
                    }

                    //ドア通る時の音
                    if (isDoorInSe)
                    {
                        // The door sound plays only once, after which the request flag is cleared.
                        Sound.Play(23, 5, true);

                        isDoorInSe = false;
                    }
                    #endregion
                }
            }
            else
            {
                // At a rate of 0.7692308 per second, a fade takes about 1.3 seconds of unscaled
                // time each way.
                fadeCnt += Time.unscaledDeltaTime * 0.7692308f;
            }
        }
        #endregion

        #region オーディオ変化の自動化
        bool cool = false;
        // Audio goes to the cool mode only while super-cool is on, the cool frame bit is clear and
        // difficultyVol is not 2. The stop bit turns it off again.
        if (main.superCool.isOn && (Frame.frameState & Frame.FrameState.cool) == 0 && difficultyVol != 2)
        {
            cool = true;
        }

        if ((Frame.frameState & Frame.FrameState.stop) == Frame.FrameState.stop)
        {
            cool = false;
        }

        Sound.AutoVolume(cool, false);
        #endregion

        #region 登場退場演出
        if (doorByeCnt > 0.0f)
        {
            // This counter uses scaled time, unlike the fade, so the door copy stays longer while
            // time is slowed.
            doorByeCnt -= Time.deltaTime;
            if (doorByeCnt <= 0.0f)
            {
                Destroy(doorBye, 0.3f);
                // The effect's lifetime is its particle duration plus its start lifetime; for
                // example, 1.0 plus 0.5 destroys it after 1.5 seconds.
                float effectTime = saveDoorEffect.GetComponent<ParticleSystem>().main.duration + saveDoorEffect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier;
                GameObject effect = Instantiate(saveDoorEffect, doorBye.transform, false);
                // The effect is spawned on the door copy and then detached, so it survives the
                // copy being destroyed 0.3 seconds later.
                effect.transform.SetParent(null, true);
                Destroy(effect, effectTime);
                Sound.Play(44, 3, true);
            }
        }

        #endregion

        if (place == Place.tower && rollStartCnt > 0.0f)
        {
            // The floor roll timer runs only in the tower. A changed floorNum means a new floor,
            // so FloorUpdate runs. The same floor number on the top floor means the player came
            // back through a door, so the boss scene follows after 2 seconds.
            rollStartCnt -= Time.unscaledDeltaTime;
            if (rollStartCnt <= 0.0f)
            {
                Debug.LogWarning("@+`+`" + floorCheck + " " + floorNum);
                if (floorCheck != floorNum)
                {
                    StartCoroutine(FloorUpdate());
                }
                else if (exptable.floorMax <= floorNum + 1)
                {
                    Debug.LogWarning("ドアから出てきてボスシーンに突入");
                    StartCoroutine(BossGo(2.0f));
                }
            }
        }
        #region 結果を出してからメインメニューに帰るアクション
        // The branch runs only until resultCnt drops below zero, so the ending action starts just
        // once.
        if (isResult && resultCnt >= 0)
        {
            resultCnt -= Time.unscaledDeltaTime;
            if (resultCnt < 0)
            {
                if (place == Place.none)
                {
                    StartCoroutine(main.SetGoHome2());
                }
                else
                {
                    rollResult.GetComponent<Roll2>().SetRoll(true);
                }
            }
        }
        #endregion

        // While actDont holds, messages expire in unscaled time, so they still advance during
        // menus, fades and waits.
        if (actDont)
        {
            messageCnt -= Time.unscaledDeltaTime;
        }
        else
        {
            messageCnt -= Time.deltaTime;
        }

        #region メッセージログの表示設定
        // The head is dropped once it has less than 0.5 seconds left, and the next one appears at
        // that moment. A 1.5-second message is therefore replaced after 1.0 second, while its own
        // object is destroyed 0.5 seconds later.
        if (messageCnt < 0.5f && messageList.Count > 0)
        {
            messageLife.Remove(messageLife[0]);
            messageList.Remove(messageList[0]);
            if (messageList.Count > 0)
            {
                NewMessage();
            }
        }

        // The camera follows the player except while the menu is open.
        if (!IsMenu && pc)
        {
            cameraCtrl.SetDestination(pc.transform.position, 0f); //普通のカメラ
        }
        #endregion
    }

    /// <summary>
    /// A dead player stops the routine before floorCheck is updated, so nothing here runs for that
    /// floor.
    /// </summary>
    IEnumerator FloorUpdate()
    {
        if (main.pc.GetDeath())
        {
            yield break;
        }

        print("isRetry " + isRetry);

        #region フロア名表示
        if (rollNamePlace)
        {
            if (place == Place.tower)
            {
                GameObject roll = Instantiate(rollNamePlace, rollPos.transform, false);
                roll.GetComponent<MenuRoomName>().type = MenuRoomName.NameType.floor;
                roll.GetComponent<MenuRoomName>().SetType();
            }
        }
        #endregion

        #region ドア生成

        print("Floor " + floorNum);

        bool longWait = false; //待ち時間を長くするか

        if (playerCreate)
        {
            #region ドア生成判定
            // No door appears on the first load after isLoadOne, unless the door debug flag is
            // set.
            if (!isNotDoor || isDoorDbg)
            {
                Debug.LogWarning("扉発生 isNotDoor=" + isNotDoor + " isDoorDbg=" + isDoorDbg);
                // The stage row is picked by floor. A retry forces a certain door, split 50/50
                // between inn and shop with no boss, and uses up isRetry.
                int stageId = DataBase.GetFloorMin<DataBase.DataStage>(floorNum, DataBase.dataStage);
                float doorPercente = DataBase.dataStage[stageId].doorPercente;
                float innRatio = DataBase.dataStage[stageId].innRatio;
                float shopRatio = DataBase.dataStage[stageId].shopRatio;
                float bossRatio = DataBase.dataStage[stageId].bossRatio;

                if (isRetry)
                {
                    doorPercente = 100f;
                    isRetry = false;
                    innRatio = 50f;
                    shopRatio = 50f;
                    bossRatio = 0f;
                }

                // A stage row whose door chance is 0 keeps it at 0 even on a retry.
                if (DataBase.dataStage[stageId].doorPercente == 0)
                {
                    doorPercente = 0;
                }

                // Range(0, 100) gives 0 to 99, so a chance of 30 spawns a door for 30 of the 100
                // values; the debug flag skips the roll and is used up.
                if ((UnityEngine.Random.Range(0, 100) < doorPercente) || isDoorDbg)
                {
                    isDoorDbg = false;
                    float[] ratios = { innRatio, shopRatio, bossRatio };
                    // The ratios are weighted in the order inn, shop, boss, and the chosen index
                    // is passed on as the door type. Any index of 3 or more spawns nothing.
                    int doorType = Choice.GetChoice(ratios);
                    if (doorType < ratios.Length)
                    {
                        door.NewDoor(DataBase.baseFloorTime2, doorType);
                        print("ドア発生");
                        longWait = true;
                    }
                }
            }
            #endregion
        }

        // If graves are still loading, the longer wait is used.
        if (!GraveOnline.oneLoad)
        {
            longWait = true;
        }
        #endregion

        #region お墓を作る処理

        // The grave positions come from the door object, and Update spawns the graves once the
        // list has loaded.
        gravePos = door.GetGravePos();
        isGrave = true;

        mygraveid = -1;

        for (int i = 0; i < 3; i++)
        {
            // Any existing grave in the three slots also extends the wait.
            if ((GraveOnline.graveList.Count > ((FillIn.f * 3) + i)) && GraveOnline.graveList[(FillIn.f * 3) + i].cause > 0)
            {
                longWait = true;
            }
        }


        print("isWaitTime" + GraveOnline.graveList.Count);

        // The fall blocks' start delay and the banner ad's display time use the same duration: the
        // long one when a door or grave is present, the short one otherwise.
        if (longWait)
        {
            fall.AddStartCnt(DataBase.baseFloorTime2);
            StartCoroutine(AdTime(DataBase.baseFloorTime2));
        }
        else
        {
            fall.AddStartCnt(DataBase.baseFloorTime1);
            StartCoroutine(AdTime(DataBase.baseFloorTime1));
        }
        #endregion

        // On the top floor, the boss scene follows after the long wait plus 2 seconds.
        if (exptable.floorMax <= floorNum + 1)
        {
            StartCoroutine(BossGo(DataBase.baseFloorTime2 + 2.0f));
        }

        // Recording the floor stops Update from starting this routine again for the same floor,
        // and clearing isNotDoor lets later floors spawn doors.
        floorCheck = floorNum;
        isNotDoor = false;
    }

    /// <summary>
    /// Requests a banner and hides it after the given time in scaled seconds.
    /// </summary>
    IEnumerator AdTime(float time)
    {
        print("AdMob表示");
        StartCoroutine(main.GetComponent<AdMob>().RequestBanner());
        yield return new WaitForSeconds(time);
        main.GetComponent<AdMob>().HideBanner();
    }

    void OnEnable()
    {
        // Clears the result's ad flag whenever this object is enabled.
        if (Result.isAdsShow)
        {
            Result.isAdsShow = false;
            if (place == Place.none)
            {
                print("AdMob表示");
            }
        }
    }
    void OnDisable()
    {
        // Hides the banner and stores the total play time whenever this object is disabled, scene
        // unloads included.
        GetComponent<AdMob>().HideBanner();
        print("広告消す");
        PlayerPrefs.SetFloat("totalTime", main.totalTime);
    }

    #region 塔崩壊演出
    /// <summary>
    /// Seeding the shuffle with 1 makes the blocks fall in the same order every time. They turn
    /// dynamic one by one, 0.4 seconds apart, so 10 blocks take about 4 seconds before the shaking
    /// stops.
    /// </summary>
    public IEnumerator FallGo()
    {
        superCool.isOn = false;
        yield return new WaitForSeconds(2f);

        Sound.Stop(0);
        Sound.Play(46, 0, false);
        isFall = true;
        Camera.main.GetComponent<ShakeCamera>().SetData(30f, new Vector3(2, 2, 0));
        Camera.main.GetComponent<ShakeCamera>().Shake();
        yield return new WaitForSeconds(2f);
        Fisher_Yates_CardDeck_Shuffle(fallobj, 1);
        foreach (GameObject group in fallobj)
        {
            group.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            yield return new WaitForSeconds(.4f);
        }
        Camera.main.GetComponent<ShakeCamera>().SetData(0, new Vector3(0, 0, 0));
        Camera.main.GetComponent<ShakeCamera>().Shake();
    }

    /// <summary>
    /// A plain method that starts FallGo, for callers that cannot start a coroutine themselves.
    /// </summary>
    public void SetFall()
    {
        StartCoroutine(FallGo());
    }
    #endregion
    #region 時間計算 塔ではボス戦
    /// <summary>
    /// The wait is in scaled time. The player's velocity is zeroed and the boss scene is entered
    /// through the usual door fade, which saves the data.
    /// </summary>
    IEnumerator BossGo(float time)
    {
        yield return new WaitForSeconds(time);
        pc.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        nextScene.nextScene = SceneCtrl.SceneType.Boss;
        nextScene.SetNextScene();
        main.DoorTouch(true, nextScene);
        main.DoorEnter();
    }
    #endregion
    #region Shuffleさん

    /// <summary>
    /// Shuffles the list in place and returns the same list. With a fixed seed, equal lists always
    /// come out in the same permutation.
    /// </summary>
    public static List<GameObject> Fisher_Yates_CardDeck_Shuffle(List<GameObject> list, int seed)
    {

        System.Random rng = new System.Random(seed);

        GameObject tmp;
        int numCards = list.Count;

        for (int n = 0; n < numCards; n++)
        {
            // r lies between n and count - 1, because NextDouble is below 1. For example, with 4
            // items, n of 1 and a draw of 0.9, r is 1 + (int)2.7, which is 3.
            int r = n + (int)(rng.NextDouble() * (numCards - n));
            tmp = list[r];
            list[r] = list[n];
            list[n] = tmp;
        }

        return list;

    }

    #endregion
    /// <summary>
    /// シーン初期化 次ロードするプレイヤーのデータは破棄
    /// </summary>
    public void DataInit()
    {
        // Resets the statics carried across scenes. pcnew false makes the next player record a new
        // x position, floorCheck -1 makes any floor count as new, and clearing the door sprite
        // skips the door exit effect.
        pcnew = false;
        floorCheck = -1; //フロア数計算初期化

        saveDoorSprite = null;
        saveDoorEffect = null;
        playerData = new PlayerData();
        ItemList.DataInit();
        Player.DataInit();
        UIBag.DataInit();
        FillIn.DataInit();
    }

    #region シーン遷移
    public IEnumerator SetGoHome()
    {
        // Clears data and fades to nextScene without saving.
        DataInit();
        main.DoorTouch(true, nextScene);
        main.DoorEnter(false);
        yield break;
    }

    //クリアした時はこっち
    public IEnumerator SetGoHome2()
    {
        // On top of SetGoHome's steps, it stores player ID 0, which LoadPlayerID later reads as 1
        // with isPlayerOK false, and requests the tutorial.
        DataInit();
        main.InitPlayerID();
        isLoadTutorial = true;
        NewTitle.autoStartFlag = false;
        main.DoorTouch(true, nextScene);
        main.DoorEnter(false);
        yield break;
    }

    public void SetRetry2()
    {
        // Total EXP and coins are kept from the current player across the reload of saved data; HP
        // is refilled and fullness set to 100.9, then everything is saved before the retry scene
        // loads.
        float totalEXP = main.pc.totalEXP;
        int myCoin = main.pc.myCoin;
        main.LoadPlayerData();
        main.pc.hp = pc.GetHpMax();
        main.pc.fullness = 100.9f;
        main.pc.totalEXP = totalEXP;
        main.pc.myCoin = myCoin;
        SavePlayerData();
        DataInit();
        nextScene.nextScene = SceneCtrl.SceneType.Play;
        nextScene.SetNextScene();
        main.DoorTouch(true, nextScene);
        main.DoorEnter(false);
        // isLoadOne with isRetry makes the next Awake allow doors, and FloorUpdate then forces a
        // certain inn or shop door.
        isLoadOne = true;
        isRetry = true;
    }

    /// <summary>
    /// リトライでシーンを呼び出す
    /// </summary>
    /// <param name="onDone"></param>
    /// <returns></returns>
    public IEnumerator SetRetry3(System.Action onDone)
    {
        Debug.LogWarning("???");
        print("サーバーに登録開始");
        // The grave is registered before anything else, using the ID currently in mygraveid; the
        // player's HP and fullness are then refilled and saved.
        yield return GraveOnline.SetGrave2(FillIn.f, main.myname, main.pc.deathType, mygraveid);
        print("サーバーに登録完了 "+ mygraveid);
        isBestSave = false;
        main.pc.hp = pc.GetHpMax();
        main.pc.fullness = 100.9f;
        SavePlayerData();      //ここでキャラのステータスを再更新することによって再ロード
        DataInit();           //ここで古いデータを破棄
        print("待つ " + mygraveid);
        yield return new WaitForSecondsRealtime(0.5f);
        print("待つ完了 " + mygraveid);
        nextScene.nextScene = SceneCtrl.SceneType.Play;
        nextScene.SetNextScene();
        main.DoorTouch(true, nextScene);
        main.DoorEnter(false);
        isLoadOne = true;
        isRetry = true;
        // onDone runs after the scene change is requested. Clearing oneLoad makes the next floor
        // wait for a new grave list.
        onDone.Invoke();
        GraveOnline.oneLoad = false;
    }

    /// <summary>
    /// 時間を置いて実行
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    static IEnumerator TestWait(System.Action action)
    {
        // Waits 10 seconds of real time before calling the action.
        yield return new WaitForSecondsRealtime(10.0f);
        action.Invoke();
    }

    public void OnHinshi()
    {
        // The value is logged by the delayed action 10 seconds later, after the player handler has
        // run.
        testValue = 9;
        StartCoroutine(TestWait(() =>
        {
            print("testValue=" + testValue);
        }));
        pc.OnHinshi();
    }

    public void OnHarapeko()
    {
        pc.OnHarapeko();
    }


    public void OnShibou()
    {
        pc.OnShibou();
    }

    public IEnumerator SaveHaka()
    {
        // The player's own grave ID is looked up first, so an existing slot is passed to the
        // server. Messages are shown before and after the request, followed by 1.5 seconds of real
        // time.
        GetGraveID();
        print("サーバーに登録開始");
        main.SetMessage(DataBase.dataText[554].text.GetText());
        yield return GraveOnline.SetGrave2(FillIn.f, main.myname, main.pc.deathType, mygraveid);
        print("サーバーに登録完了 " + mygraveid);
        main.SetMessage(DataBase.dataText[551].text.GetText());
        yield return new WaitForSecondsRealtime(1.5f);
    }

    public IEnumerator SetRetry(bool isBonus)
    {
        // The bonus flag only changes what playerData.Retry receives; both branches then save and
        // clear in the same way.
        if (isBonus)
        {
            playerData.Retry(true);
            SavePlayerData();
            DataInit();
        }
        else
        {

            playerData.Retry(false);
            SavePlayerData();
            DataInit();
        }
        print("待つ " + mygraveid);
        yield return new WaitForSecondsRealtime(0.5f);
        print("待つ完了 " + mygraveid);
        nextScene.nextScene = SceneCtrl.SceneType.Play;
        nextScene.SetNextScene();
        main.DoorTouch(true, nextScene);
        main.DoorEnter(false);
        isLoadOne = true;
        isRetry = true;
    }
    #endregion
    //GUIを使って情報を表示（デバッグ用）
    private void OnGUI()
    {
        // The debug overlay draws only when the debug setting is on and no menu, tutorial or
        // result is showing.
        if (DataBase.baseDebugOther == 0)
        {
            return;
        }
        if (isMenu)
        {
            return;
        }
        if (isTutorial)
        {
            return;
        }
        if (isResult)
        {
            return;
        }
        Rect rect = new Rect(13, 90, Screen.width, Screen.height);
        GUIStyle style = new GUIStyle();
        style.fontSize = 12;
        style.fontStyle = FontStyle.Normal;
        style.normal.textColor = Color.white;
        // Shows the static logs of weapons and chests, followed by the last touch log.
        GUI.Label(rect, Weapons.log + "\n\n" + Chest.logChest + "\n\n" + Chest.logGetItem + "\n\n" + logMouse, style);

        //タッチしたときのログ
        if (Input.GetMouseButtonDown(0))
        {

            // Each click clears the old touch log, then tests the point under the cursor against
            // five layers.
            logMouse = string.Empty;
            int layerMask = LayerMask.GetMask("FallBlock", "Block", "Takara", "Body", "DropItem");

            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            Collider2D hit = Physics2D.OverlapPoint(mousePosition, layerMask);
            if (hit)
            {
                Debug.Log(hit.gameObject.name);

                // The first matching component in this order fills the log: Block, chest,
                // ItemDrop, Enemy, RatioDamage, Mimic.
                if (hit.gameObject.GetComponent<Block>())
                {
                    logMouse = "タッチ情報:" + "\n" + hit.gameObject.GetComponent<Block>().log;
                }
                else if (hit.GetComponent<ChestTrigger>() || hit.GetComponent<Chest>())
                {
                    if (hit.GetComponent<ChestTrigger>())
                    {
                        // A ChestTrigger reports its parent's Chest. If the object also carries a
                        // Chest itself, the second assignment wins.
                        logMouse = "タッチ情報:" + "\n" + hit.transform.parent.GetComponent<Chest>().log + "\n" + "中身:" + hit.transform.parent.GetComponent<Chest>().itemlog;
                    }
                    if (hit.GetComponent<Chest>())
                    {
                        logMouse = "タッチ情報:" + "\n" + hit.GetComponent<Chest>().log + "\n" + "中身:" + hit.GetComponent<Chest>().itemlog;
                    }
                }
                else if (hit.gameObject.GetComponent<ItemDrop>())
                {
                    logMouse = "タッチ情報:" + "\n" + hit.gameObject.GetComponent<ItemDrop>().log;
                }
                else if (hit.gameObject.GetComponent<Enemy>())
                {
                    logMouse = "タッチ情報:" + "\n" + hit.gameObject.GetComponent<Enemy>().log + "\n" + hit.gameObject.GetComponent<Enemy>().sublog;
                }
                else if (hit.gameObject.GetComponent<RatioDamage>())
                {
                    logMouse = "タッチ情報:" + "\n" + hit.gameObject.GetComponent<RatioDamage>().log;
                }
                else if (hit.gameObject.GetComponent<Mimic>())
                {
                    logMouse = "タッチ情報:" + "\n" + hit.gameObject.GetComponent<Mimic>().log;
                }
            }
        }
    }


    /// <summary>
    /// ステータスに応じたテキストの置き換え
    /// </summary>
    /// <param name="source"></param>
    public string ReplaceText(string source)
    {
        // Each placeholder is replaced by the current value. The player-based ones change only
        // while a player exists; otherwise they stay in the text as written.
        FastString text = new FastString(32);
        text.Append(source);
        // [floor] is one-based: floorNum 4 shows 5.
        text = text.Replace("[floor]", "" + (floorNum + 1));
        text = text.Replace("[exp]", "" + expNum);
        text = text.Replace("[getpoint]", "" + keepPoint);
        text = text.Replace("[enemy]", "" + killenemy);
        text = text.Replace("[getexp]", "" + getexpNum);
        text = text.Replace("[gotobj]", "" + gotobj);
        text = text.Replace("[volume]", "" + volume);
        text = text.Replace("[left]", "" + left);
        text = text.Replace("[lvhp]", "" + (int)keepuphp);
        text = text.Replace("[lvatk]", "" + (int)keepupstr);
        if (main.pc)
        {
            text = text.Replace("[leftmax]", "" + main.pc.leftMax);
            text = text.Replace("[hara]", "" + (int)main.pc.GetFullness());
            text = text.Replace("[lv]", "" + main.pc.LV);
            text = text.Replace("[hp]", "" + main.pc.GetHPText());
            text = text.Replace("[hpmax]", "" + (int)main.pc.HPMAX);
            text = text.Replace("[hara]", "" + (int)main.pc.GetFullness());
            text = text.Replace("[kekka]", "" + DataBase.GetDataText((int)main.pc.deathType));
            // [bonus] shows text entry 507 when no lives are left, and otherwise left out of the
            // player's maximum, for example 2/3.
            if (left <= 0)
            {
                text = text.Replace("[bonus]", DataBase.dataText[507].text.GetText());
            }
            else
            {
                text = text.Replace("[bonus]", "" + left + "/" + main.pc.leftMax);
            }

        }
        // [char] indexes dataPlayer with playerID, so playerID must be a valid index in that
        // table.
        text = text.Replace("[char]", "" + DataBase.dataPlayer[main.playerID].name.GetText());
        text = text.Replace("[surl]", "" + DataBase.baseURLAndroid);
        text = text.Replace("[ver]", "" + Application.version);
        if (playerData != null)
        {
            // The _s placeholders read from saved playerData instead of the live player, and
            // [bonus_s] follows the same rule as [bonus].
            text = text.Replace("[lv_s]", "" + playerData.GetLV());
            text = text.Replace("[left_s]", "" + playerData.GetLeft());
            text = text.Replace("[floor_s]", "" + playerData.GetFloor());
            text = text.Replace("[leftmax_s]", "" + playerData.GetLeftMax());
            if (playerData.GetLeft() <= 0)
            {
                text = text.Replace("[bonus_s]", DataBase.dataText[507].text.GetText());
            }
            else
            {
                text = text.Replace("[bonus_s]", "" + playerData.GetLeft() + "/" + playerData.GetLeftMax());
            }

        }
        return text.ToString();
    }

    #region Message of the message 01 = message:Text
    /// <summary>
    /// 新規メッセージ
    /// </summary>
    /// <param name="source"></param>
    public void SetMessage(string source, bool important = false, float life = 1.5f, bool doubleFlag = false)
    {
        // Empty text is ignored. Placeholders are filled in before colouring, so the duplicate
        // check compares the final coloured text.
        if (source == string.Empty)
        {
            return;
        }

        string text;
        text = ReplaceText(source);
        if (colorFlag == 1)
        {
            text = "<color=#ffff00>" + text + "</color>";
        }
        if (colorFlag == 2)
        {
            text = "<color=#ff0000>" + text + "</color>";
        }
        // With doubleFlag, any identical queued text, including the one on screen, drops the new
        // message.
        if (doubleFlag)
        {
            foreach (string t in messageList)
            {
                if (text == t)
                {
                    Debug.Log("メッセージが被った:" + text);
                    return;
                }
            }
        }



        // An important message with others queued shortens the one on screen and replaces the
        // whole queue, so pending messages are discarded.
        if (important)
        {
            if (messageList.Count >= 1)
            {
                if (topMessage)
                {
                    topMessage.SetLife2();
                }
                messageLife = new List<float>();
                messageList = new List<string>();
                messageLife.Add(life);
                messageList.Add(text);

                if (messageCnt > 0.5f)
                {
                    messageCnt = 0.5f;
                }

            }
            else
            {
                messageLife.Add(life);
                messageList.Add(text);
            }

        }
        else
        {
            messageLife.Add(life);
            messageList.Add(text);
        }

        // A message that becomes the only entry is shown at once; others wait for Update to reach
        // them.
        if (messageList.Count == 1)
        {
            NewMessage();
        }
    }

    private void NewMessage()
    {
        // Shows the head of the queue under messagePos. Text containing a newline gets a box of
        // double height.
        GameObject message = Instantiate(this.message, messagePos.transform, false);

        #region '\n'が含まれているテキストに対して
        Vector2 size = message.GetComponent<RectTransform>().sizeDelta;
        if (messageList[0].Contains("\n"))
        {
            message.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y * 2);
        }
        #endregion

        print("Message=" + messageList[0] + " MessageLifeTime=" + messageLife[0]);

        // topMessage is kept so a later important message can shorten this one.
        topMessage = message.GetComponent<MessageLog>();
        message.GetComponent<MessageLog>().SetLife(messageLife[0]);

        message.GetComponent<Text>().text = messageList[0];
        message.GetComponent<RichtextAlphaAdapter>().SetUpdate();
        // The object is destroyed after its lifetime, and messageCnt starts from the same value
        // for Update's queue handling.
        Destroy(message, messageLife[0]);
        messageCnt = messageLife[0];
    }

    public void SetMessageSel(Message.MessageType type, bool doubleFlag = false)
    {
        // The enum value indexes dataText for the importance and display time; an example is type
        // 3 reading entry 3.
        bool important = DataBase.dataText[(int)type].important;
        float time = DataBase.dataText[(int)type].time;
        SetMessage(DataBase.GetDataText((int)type), important, time, doubleFlag);
    }

    /// <summary>
    /// ローカライズの切り替え
    /// </summary>
    public void Localize()
    {
        StringLocalize.none = !StringLocalize.none;
        print(StringLocalize.none);
    }

    public void SetMessageSelDeath(Message.MessageType type)
    {
        // Same lookup as SetMessageSel, but duplicates are never checked.
        bool important = DataBase.dataText[(int)type].important;
        float time = DataBase.dataText[(int)type].time;
        SetMessage(DataBase.GetDataText((int)type), important, time, false);
    }
    #endregion
    public void SetTimeLocker()
    {
        // The normal frame bit is set while super-cool is off and cleared while it is on.
        Frame.SetFrameState(Frame.FrameState.normal, !main.superCool.isOn);
    }

    #region ボタン連携

    public void PushDownL()
    {
        // The key state is always recorded; the press is sent on to the player only if one exists.
        Key2.Down(Key2.Type.l);
        if (pc)
        {
            main.pc.PushDownL();
        }
    }
    public void PushUpL()
    {
        Key2.Up(Key2.Type.l);
        if (pc)
        {
            main.pc.PushUpL();
        }
    }
    public void PushDownR()
    {
        Key2.Down(Key2.Type.r);
        if (pc)
        {
            main.pc.PushDownR();
        }
    }
    public void PushUpR()
    {
        Key2.Up(Key2.Type.r);
        if (pc)
        {
            main.pc.PushUpR();
        }
    }

    public void SetSkipFlag()
    {
        // After this, GetDoorTouch reports false and the attack key starts the door transition.
        skipFlag = true;
    }

    #endregion

    void LateUpdate()
    {
    }

    #region キー入力

    /// <summary>
    /// メニューキー入力
    /// </summary>
    public void PushDownMenuKey()
    {
        // Ignored while a wait or fade is running.
        if (isWait)
        {
            return;
        }
        if (isFade)
        {
            return;
        }

        // In play, with no result, tutorial, movie, staff roll or game over, the key opens the
        // menu, or closes it or the talk in progress; otherwise only the key state is recorded.
        if (playerCreate && !isResult && !isTutorial && !main.isMovie && !IsStaffRoll && (Frame.frameState & Frame.FrameState.gameover) != Frame.FrameState.gameover)
        {
            if (isWait)
            {
                return;
            }
            Key2.Down(Key2.Type.m);
            if (!isTutorial1)
            {
                if (isFade)
                {
                    return;
                }
                if (!isMenu)
                {
                    gameMenu2.StartMenu();
                }
                else if (TalkSwitch.main == null)//TalkがまだStartにない場合エラーなのでNullを判定する必要あり
                {
                    gameMenu2.ForceQuit();
                }
                else if (TalkSwitch.main.startFlag)
                {
                    TalkSwitch.main.ForceQuit();
                }
                else
                {
                    gameMenu2.ForceQuit();
                }
            }
        }
        else
        {
            print("Down M");
            Key2.Down(Key2.Type.m);
        }
    }

    /// <summary>
    /// メニューボタン解除キー入力
    /// </summary>
    public void PushUpMenuKey()
    {
        print("UP M");
        Key2.Up(Key2.Type.m);
    }


    /// <summary>
    /// 攻撃キー入力
    /// </summary>
    public void PushDownD()
    {
        // In skip mode the key starts the door fade with a save and stops sound channel 1, without
        // recording the key.
        notBoundKeyD = true;
        if (skipFlag)
        {
            DoorEnter();
            Sound.Stop(1);
            return;
        }

        if (!isMenu && playerCreate && !isResult && !IsStaffRoll && (Frame.frameState & Frame.FrameState.gameover) != Frame.FrameState.gameover)
        {
            // While actDont holds, only the key is recorded and no attack starts.
            if (actDont)
            {
                Key2.Down(Key2.Type.d);
                return;
            }
            if (pc)
            {
                main.pc.PushDownAttack();
            }
        }
        else
        {
            print("D 3");
            Key2.Down(Key2.Type.d);
        }
    }

    /// <summary>
    ///  攻撃解除キー入力
    /// </summary>
    public void PushUpD()
    {
        // The release is always recorded and passed on, whatever state is current.
        notBoundKeyD = false;
        Key2.Up(Key2.Type.d);
        if (pc)
        {
            main.pc.PushUpAttack();
        }
    }


    /// <summary>
    /// ジャンプキー入力
    /// </summary>
    public void PushDownU()
    {
        // A press sends both jump-down calls to the player; a release sends only the second.
        Key2.Down(Key2.Type.u);
        if (pc)
        {
            main.pc.PushDownJ();
            main.pc.PushDownJ2();
        }
    }

    /// <summary>
    /// ジャンプキー解除
    /// </summary>
    public void PushUpU()
    {
        Key2.Up(Key2.Type.u);
        if (pc)
        {
            main.pc.PushUpJ2();
        }
    }
    #endregion

    #region HPの広告

    /// <summary>
    /// リワード広告を表示し、終わるまで待つ
    /// </summary>
    /// <returns></returns>
    public CustomYieldInstruction ShowRewardedAd()
    {

        // If the placement is not ready, the returned WaitWhile ends at once, because its
        // condition is false.
        if (!Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
            return new WaitWhile(() => false);
        }

        print("UNITY_ADS");

        if (!Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
            return new WaitWhile(() => false);
        }

        // show is cleared by the callback for any result, finished, skipped or failed, so a caller
        // that yields on the returned instruction resumes once the ad closes.
        var show = true;
        var options = new ShowOptions
        {
            resultCallback = result =>
            {
                switch (result)
                {
                    case ShowResult.Finished:
                        Debug.Log("The ad was successfully shown.");
                        break;
                    case ShowResult.Skipped:
                        Debug.Log("The ad was skipped before reaching the end.");
                        break;
                    case ShowResult.Failed:
                        Debug.LogError("The ad failed to be shown.");
                        break;
                }

                show = false;
            },
        };
        Advertisement.Show("rewardedVideo", options);
        return new WaitWhile(() => show);
    }


    #endregion
    #region セーブとロード

    /// <summary>
    /// Fallフラグをロード
    /// </summary>
    public void LoadIsFallFlag()
    {
        // Defaults to 0 when no value is stored.
        isFallFlag = PlayerPrefs.GetInt("isFallFlag", 0);
        print("LOAD IsFallFlag " + isFallFlag);
    }

    /// <summary>
    /// ポイントをロード
    /// </summary>
    public void LoadPoint()
    {
        // Missing or unreadable data gives a new Point, so pointData is never null after this.
        pointData = PlayerPrefsUtils.GetObject<Point>("pointData");
        if (pointData == null)
        {
            pointData = new Point();
        }
        print("LOAD Point");
    }

    /// <summary>
    /// ポイントをセーブ
    /// </summary>
    public void SavePoint()
    {
        Debug.Log("SAVE Point" + pointData.point);
        PlayerPrefsUtils.SetObject<Point>("pointData", pointData);
    }

    /// <summary>
    /// プレイヤーIDをロード
    /// </summary>
    public void LoadPlayerID()
    {
        // A missing or non-positive ID becomes 1 and leaves isPlayerOK unchanged; a stored ID of 3
        // gives dbgcharID 2.
        playerID = PlayerPrefs.GetInt("playerID");
        if (playerID <= 0)
        {
            playerID = 1;
        }
        else
        {
            isPlayerOK = true;
        }
        dbgcharID = playerID - 1;
        print("LOAD PlayerID " + playerID);
    }

    /// <summary>
    /// プレイヤーIDを初期化
    /// </summary>
    public void InitPlayerID()
    {
        // Stores 0 so the next LoadPlayerID falls back to 1 and reports no saved player.
        playerID = 0;
        print("INIT playerID" + main.playerID);
        PlayerPrefs.SetInt("playerID", main.playerID);
        isPlayerOK = false;
    }

    /// <summary>
    /// プレイヤーIDをセーブ
    /// </summary>
    public void SavePlayerID()
    {
        print("SAVE playerID" + main.playerID);
        PlayerPrefs.SetInt("playerID", main.playerID);
        isPlayerOK = true;
    }

    /// <summary>
    /// 履歴をロード
    /// </summary>
    public void LoadHistory()
    {
        // An empty stored string keeps the current list; otherwise the list is read from its JSON
        // wrapper, and null becomes an empty list.
        if (PlayerPrefs.GetString("history") != string.Empty)
        {
            history = JsonUtility.FromJson<Serialization<string>>(PlayerPrefs.GetString("history")).ToList();
        }
        if (history == null)
        {
            history = new List<string>();
        }
        print("LOAD History " + PlayerPrefs.GetString("history"));
    }
    /// <summary>
    /// 履歴をセーブ
    /// </summary>
    public void SaveHistory()
    {
        print("SAVE History" + JsonUtility.ToJson(new Serialization<string>(main.history)));
        // Writes the list as JSON inside a Serialization wrapper, the same form LoadHistory reads.
        PlayerPrefs.SetString("history", JsonUtility.ToJson(new Serialization<string>(main.history)));
    }
    /// <summary>
    /// ベスト階数ロード
    /// </summary>
    public void LoadBestFloor()
    {
        best = PlayerPrefs.GetInt("best", 0);
    }
    /// <summary>
    /// ベストスコアと合計時間と名前ロード
    /// </summary>
    public void LoadBest()
    {
        best = PlayerPrefs.GetInt("best", 0);
        totalTime = PlayerPrefs.GetFloat("totalTime", 0.0f);
        // The name defaults to NO NAME and passes through SafeSubstringInByte(16), the same limit
        // used for grave names.
        myname = PlayerPrefs.GetString("myname", "NO NAME").SafeSubstringInByte(16);
    }

    public void SaveBestFloor()
    {
        print("SAVE BestFloor " + best);
        PlayerPrefs.SetInt("best", best);
    }

    public void LoadTutorial()
    {
        // A missing or 0 value requests the tutorial; SaveTutorial stores 1.
        if (PlayerPrefs.GetInt("isLoadTutorial") == 0)
        {
            isLoadTutorial = true;
        }
        else
        {
            isLoadTutorial = false;
        }
        print("LOAD Tutorial " + isLoadTutorial);
    }

    public void SaveTutorial()
    {
        isLoadTutorial = false;
        print("SAVE Tutorial " + isLoadTutorial);
        PlayerPrefs.SetInt("isLoadTutorial", 1);
    }

    /// <summary>
    /// プレイヤーデータをロード
    /// </summary>
    public void LoadPlayerData()
    {
        // Missing data is replaced by new data and marks the player as a first load. The data is
        // applied through Load only when a player exists, and points and the fall flag are
        // reloaded from their own keys.
        playerData = PlayerPrefsUtils.GetObject<PlayerData>("playerData");
        if (playerData == null)
        {
            playerData = new PlayerData();
            if (pc) pc.isLoadFirst = true;
        }
        if (pc) playerData.Load();

        LoadPoint();

        //塔崩壊フラグロード
        LoadIsFallFlag();
        if (pc)
        {
            Debug.LogWarning("isLoadFirst" + pc.isLoadFirst);
        }

        Debug.LogWarning("LOAD PlayerData");
    }

    /// <summary>
    /// プレイヤーデータ破棄
    /// </summary>
    public void DeletePlayerData()
    {
        // Stores an empty string under the key and replaces the in-memory data with a new
        // PlayerData.
        print("DELETE PlayerData");
        PlayerPrefs.SetString("playerData", string.Empty);
        playerData = new PlayerData();
    }

    public void DeleteFallFlag()
    {
        // Clears the flag both in memory and in PlayerPrefs.
        isFallFlag = 0;
        PlayerPrefs.SetInt("isFallFlag", isFallFlag);
        print("Fallフラグ 破棄 " + isFallFlag);
    }

    /// <summary>
    /// プレイヤーデータ保存
    /// </summary>
    public void SavePlayerData()
    {
        // The Save step runs only while a player exists. The fall flag, points and total time are
        // written in both branches.
        if (playerData != null)
        {
            print("SAVE PlayerData");
            if (pc) playerData.Save();
            PlayerPrefsUtils.SetObject<PlayerData>("playerData", playerData);
        }
        else
        {
            Debug.LogWarning("SAVE PlayerData Null Create");
            playerData = new PlayerData();
            PlayerPrefsUtils.SetObject<PlayerData>("playerData", playerData);
            if (pc) pc.isLoadFirst = true;
        }

        print("Fallフラグ 設定 " + isFallFlag);
        PlayerPrefs.SetInt("isFallFlag", main.isFallFlag);
        main.SavePoint();
        PlayerPrefs.SetFloat("totalTime", main.totalTime);
    }
    #endregion

    //タイトルのオプションボタンから連携
    /// <summary>
    /// データの全破棄
    /// </summary>
    public void AllInit()
    {
        // DeleteAll removes every PlayerPrefs key, settings and language choice included. Static
        // values such as cameraVol keep their values until the next Awake reads the defaults.
        isRetry = false;
        main.DataInit();
        PlayerPrefs.DeleteAll();
        print("全記録データ破棄");
    }
}
