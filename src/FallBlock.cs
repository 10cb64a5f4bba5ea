/*
 * Spawns falling blocks above the play field on a timer. FixedUpdate waits out startCnt, then
 * every interval seconds reloads the per-floor rates with SetData, draws a block type by weight,
 * picks an ID for it and drops it into a random unmarked column. FillIn marks full columns through
 * InitDontFallHere and DontFallHere, and pauses or resumes spawning with StopFall and SetWaitTime.
 * Pandora blocks join the draw only after pandoraTime reaches DataBase.basePandoraInterval and the
 * static pandoraWait has run out, or whenever Info.pandoraRate is above 1. On endFloor it lays a
 * row of endBlock instead and slides endText into view.
 */
using UnityEngine;

public class FallBlock : MonoBehaviour
{
    /// <summary>
    /// Copied endBlockMax times, 32 units apart, when FillIn.Floor equals endFloor.
    /// </summary>
    [Header("体験版用設定")] public GameObject endBlock;
    public GameObject endText;
    public int endBlockMax;
    /// <summary>
    /// Seconds the end text has been moving; UpdateEndText lerps over 4 seconds, and Lerp clamps,
    /// so later values keep the text at its final spot.
    /// </summary>
    private float endCnt;
    public int endFloor = 4;
    /// <summary>
    /// Once set, FixedUpdate only animates the end text and spawns nothing more; nothing in this
    /// class clears it.
    /// </summary>
    private bool endFlag;

    /// <summary>
    /// Its y plus 430 is the spawn height of every normal block.
    /// </summary>
    public Transform fallpivot;

    /// <summary>
    /// Indexed by the drawn type: 0 stone, 1 enemy, 2 chest, 3 pandora, 4 trap, 5 mimic, in the
    /// same order as the rate array and the log labels.
    /// </summary>
    [Header("テンプレブロック")] public GameObject[] block;

    [Header("確定パンドラ設定")] public GameObject pandoraOnly;

    [Header("ステージ広さ")] public Enemy tempEnemy;

    /// <summary>
    /// パンドラが落下してからの経過時間
    /// </summary>
    private float pandoraTime;

    /// <summary>
    /// Static, so it is shared by every FallBlock and Start does not reset it; it counts down each
    /// physics step, and only PandoraFallInit2 sets it back to DataBase.basePandoraWaitTime.
    /// </summary>
    private static float pandoraWait;

    /// <summary>
    /// Seconds since the last PandoraFallInit2; read only by log messages.
    /// </summary>
    private static float pandoraWaitElapsed;

    /// <summary>
    /// 計測開始フラグ
    /// </summary>
    private bool isPandoraTiming;

    /// <summary>
    /// Delay that SetWaitTime copies into startCnt before spawning resumes.
    /// </summary>
    public float startTime = 5f;
    /// <summary>
    /// Seconds after Start on floor 0 until one forced pandoraOnly drop.
    /// </summary>
    public float pandoraCountdown = 30f;

    /// <summary>
    /// Column count and the size of dontFall, so every index passed to DontFallHere must be below
    /// it.
    /// </summary>
    [Header("ステージ広さ")] public int sideMax = 8;
    private float startCnt;


    /// <summary>
    /// Overwritten each physics step with FillIn.main's position; a spawn's x is firstPos.x plus
    /// column times 32.
    /// </summary>
    private Vector3 firstPos;

    private int probabilityMax;
    private int[] probabilityType;
    /// <summary>
    /// Text describing the last draw, handed to the spawned Block.
    /// </summary>
    private string log = string.Empty;

    private bool fallStop;

    /// <summary>
    /// A true entry marks a column that must not receive a normal block.
    /// </summary>
    private bool[] dontFall;

    // 確率変数
    private float spRate;

    /// <summary>
    /// Seconds between spawns, read per floor from DataBase.
    /// </summary>
    private float interval;
    private float stoneRate;
    private float enemyRate;
    private float chestRate;
    private float pandoraRate;
    private float trapRate;
    private float mimicRate;
    private float innRate;
    private float shopRate;
    private float bossRate;
    private float doorPercente;

    /// <summary>
    /// Set when pandoraOnlyCnt reaches zero; the next spawn is pandoraOnly, and then the flag
    /// clears.
    /// </summary>
    private bool isPandoraOnly;
    private float pandoraOnlyCnt;

    /// <summary>
    /// Physics time gathered since the last spawn; compared with interval.
    /// </summary>
    private float time;

    /// <summary>
    /// Resumes spawning after a startTime delay; FillIn calls this once a new floor is reached.
    /// </summary>
    public void SetWaitTime()
    {
        fallStop = false;
        startCnt = startTime;
    }

    /// <summary>
    /// Positive seconds postpone the next spawn further.
    /// </summary>
    public void AddStartCnt(float seconds)
    {
        startCnt += seconds;
    }

    public void StopFall()
    {
        fallStop = true;
    }

    /// <summary>
    /// A new array clears every mark; FillIn calls this before rescanning columns each physics
    /// step.
    /// </summary>
    public void InitDontFallHere()
    {
        dontFall = new bool[sideMax];
    }

    /// <summary>
    /// x must be in 0..sideMax-1, or the array access throws.
    /// </summary>
    public void DontFallHere(int x)
    {
        dontFall[x] = true;
    }

    /// <summary>
    /// データベースから確率の情報を追加
    /// </summary>
    /// <param name="floor"></param>
    private void SetData(int floor)
    {
        // The key from DataBase.GetFloorMin selects one dataStage entry, and every rate below is
        // read from that one entry.
        var minFloor = DataBase.GetFloorMin(floor, DataBase.dataStage);

        spRate = DataBase.dataStage[minFloor].spRate;
        interval = DataBase.dataStage[minFloor].interval;
        stoneRate = DataBase.dataStage[minFloor].stoneRatio;
        enemyRate = DataBase.dataStage[minFloor].enemyRatio;
        chestRate = DataBase.dataStage[minFloor].chestRatio;
        pandoraRate = DataBase.dataStage[minFloor].pandoraRatio;
        trapRate = DataBase.dataStage[minFloor].trapRatio;
        mimicRate = DataBase.dataStage[minFloor].mimicRatio;
        doorPercente = DataBase.dataStage[minFloor].doorPercente;
        innRate = DataBase.dataStage[minFloor].innRatio;
        shopRate = DataBase.dataStage[minFloor].shopRatio;
        bossRate = DataBase.dataStage[minFloor].bossRatio;
    }

    private void Awake()
    {
        // dontFall is built here so DontFallHere works even before Start runs.
        InitDontFallHere();
    }

    private void Start()
    {
        SetData(FillIn.Floor);

        firstPos = transform.position;
        // Only this object's position matters, so its sprite is hidden.
        GetComponent<SpriteRenderer>().enabled = false;

        var offsetX = (int) firstPos.x / 32;

        print("CameraSizeTestoffsetX" + offsetX);

        // Nothing spawns until startTime has passed; on floor 0 the forced pandora countdown
        // starts as well.
        SetWaitTime();

        // ゲーム開始時にパンドラカウント開始
        if (FillIn.Floor == 0) pandoraOnlyCnt = pandoraCountdown;
    }

    /// <summary>
    /// Moves endText from y 330 to y 100 over 4 seconds of fixed steps. Example: endCnt 2 gives t
    /// 0.5 and y 215.
    /// </summary>
    private void UpdateEndText()
    {
        endCnt += Time.fixedDeltaTime;
        endText.GetComponent<RectTransform>().anchoredPosition3D =
            Vector3.Lerp(Vector3.zero + Vector3.up * 330f, Vector3.zero + Vector3.up * 100f, endCnt / 4f);
    }

    /// <summary>
    /// Restarts only the pandoraTime half of the gate; pandoraWait is left as it is.
    /// </summary>
    public void PandoraFallInit()
    {
        pandoraTime = 0f;
    }

    /// <summary>
    /// Restarts the wait half of the gate and lets the one-time log below fire again; called when a
    /// pandora is drawn.
    /// </summary>
    public void PandoraFallInit2()
    {
        isPandoraTiming = false;
        // 加算カウントを基底値に戻す
        pandoraWait = DataBase.basePandoraWaitTime;
        pandoraWaitElapsed = 0f;

        Debug.LogWarning("パンドラ　カウントリセット");
    }

    private void FixedUpdate()
    {
        // Columns are measured from FillIn.main every step, so spawns follow it.
        firstPos = FillIn.main.transform.position;

        if (endFlag)
        {
            UpdateEndText();
            return;
        }

        // Stops spawning once the next floor would reach floorMax. Example: floorMax 10 and Floor
        // 9 gives 10 <= 10, so nothing falls.
        if (Info.main.exptable.floorMax <= FillIn.Floor + 1) return;
        if (fallStop) return;

        startCnt -= Time.fixedDeltaTime;
        // A positive startCnt means the start delay is still running.
        if (startCnt > 0f) return;

        var offsetX = 0;
        if (Info.main.pc == null) return;
        if (Info.actDont) return;

        if (Info.main.pc.transform.localPosition.x < 0f)
            offsetX = -16 +
                      (int) Info.main.pc.transform.localPosition.x / 32 * 32 + 1;
        else
            offsetX = 16 +
                      (int) Info.main.pc.transform.localPosition.x / 32 * 32 + 1;

        // パンドラ無条件落下が開始する
        if (pandoraOnlyCnt > 0f)
        {
            pandoraOnlyCnt -= Time.deltaTime;
            // When the countdown reaches zero, the next spawn is forced to be a pandora.
            if (pandoraOnlyCnt <= 0f) isPandoraOnly = true;
        }

        // Logs only the first step on which both pandora conditions hold; isPandoraTiming blocks
        // repeats until PandoraFallInit2.
        if (pandoraTime >= DataBase.basePandoraInterval && pandoraWait <= 0f && !isPandoraTiming)
        {
            // 一度きり有効にする
            isPandoraTiming = true;
            Debug.LogWarning($"{pandoraWaitElapsed}秒経過 パンドラがレートに加わります");
        }
        
        // パンドラがすでに落下してるかどうかを考慮しない処理に変更
        pandoraTime += Time.fixedDeltaTime;
        pandoraWait -= Time.fixedDeltaTime;
        pandoraWaitElapsed += Time.fixedDeltaTime;

        time += Time.fixedDeltaTime;

        // Spawn step, taken once time exceeds the per-floor interval.
        if (time > interval)
        {
            // Reloads the rates so a floor change since the last spawn takes effect.
            SetData(FillIn.Floor);

            // 体験版の場合ここでゲームを終了する
            // ステージを終了
            if (FillIn.Floor == endFloor)
            {
                // ゲーム終了 終了ブロック生成

                print("おわり" + startCnt);

                if (endText)
                {
                    endText.SetActive(true);
                    UpdateEndText();
                }

                // Lays endBlockMax end blocks side by side from firstPos.x, 32 apart, at this
                // object's height.
                for (var i = 0; i < endBlockMax; i++)
                {
                    var pirEnd = Instantiate(endBlock);
                    pirEnd.GetComponent<Block>().SetFallSPRatio(spRate);
                    pirEnd.transform.localPosition = new Vector3(firstPos.x + i * 32,
                        transform.position.y);
                }

                endFlag = true;
                return;
            }

            bool pandoraFallStop = false;

            time = 0f;
            // idを取る宝箱などに設定するID情報
            int idSubstitute = -1;
            GameObject tempBlock;

            if (isPandoraOnly)
            {
                // pandoraOnly is the only candidate, so it is always the block chosen.
                tempBlock = DropRate.Choose2(new[] { pandoraOnly });
                idSubstitute = DataBase.GetFloor(FillIn.Floor, DataBase.dataPandora);
                Debug.LogWarning("パンドラのみ落下");
                isPandoraOnly = false;
            }
            else
            {
                float[] rate;

                // && binds tighter than ||, so pandora's weight counts when both timers allow it,
                // or whenever Info.pandoraRate is above 1. Otherwise it is multiplied by zero, so
                // slot 3 stays in place but cannot be drawn.
                if (pandoraTime >= DataBase.basePandoraInterval && pandoraWait <= 0f || Info.pandoraRate > 1f)
                    // パンドラが加算時間を経過していれば、確率リストにパンドラを加える
                    rate = new[]
                        {stoneRate, enemyRate, chestRate, pandoraRate * Info.pandoraRate, trapRate, mimicRate};
                else
                    // パンドラが経過時間中は、確率リストからパンドラを除く
                    rate = new[] {stoneRate, enemyRate, chestRate, pandoraRate * 0, trapRate, mimicRate};

                // The returned index is used both to read rate and to pick from block, so both
                // must share the same order.
                var fallblockType =
                    Choice.GetChoice(rate);

                // percentTemp is the drawn type's share of the total weight in percent, used for
                // the log only. Example: weights 50,30,20,0,0,0 with type 1 give 100/100*30 = 30.
                var percentTemp = 0f;
                float sum = 0;
                foreach (var r in rate) sum += r;
                float per = 100 / sum;
                percentTemp = per * rate[fallblockType];
                print("落下ブロックの種類 " + fallblockType);
                tempBlock = block[fallblockType];
                switch (fallblockType)
                {
                    case 0:
                        log = "石:" + percentTemp + "％の確率で抽選";
                        idSubstitute = 0;
                        break;
                    case 1:
                        // Enemy IDs come from GetFloorRare with bounds 0 and 5; mimics below use 6
                        // and 10.
                        idSubstitute = DataBase.GetFloorRare<DataBase.DataEnemy>(FillIn.Floor,
                            0, 5, DataBase.dataEnemy);
                        log = "敵:" + percentTemp + "％の確率で抽選\n" + DataBase.logGetItemID;
                        break;
                    case 2:
                        idSubstitute = DataBase.GetFloor(FillIn.Floor, DataBase.dataChest);
                        log = "宝:" + percentTemp + "％の確率で抽選\n" + DataBase.logGetItemID;
                        break;
                    case 3:
                        pandoraFallStop = true;
                        Debug.LogWarning(
                            $"パンドラが落下してきます！ time1={pandoraTime}s time2={pandoraWaitElapsed}s {pandoraRate * Info.pandoraRate}");
                        // 落下したら削除
                        PandoraFallInit2();
                        idSubstitute = DataBase.GetFloor(FillIn.Floor,
                            DataBase.dataPandora);
                        log = "パンドラ:" + percentTemp + "％の確率で抽選\n" + DataBase.logGetItemID;
                        break;
                    case 4:
                        log = "罠:" + percentTemp + "％の確率で抽選";
                        idSubstitute = 0;
                        break;
                    case 5:
                        log = "ミミック:" + percentTemp + "％の確率で抽選";
                        idSubstitute = DataBase.GetFloorRare<DataBase.DataEnemy>(FillIn.Floor,
                            6, 10, DataBase.dataEnemy);
                        break;
                }
            }

            // A missing prefab skips this spawn; time has already been reset, so the next try
            // comes one interval later.
            if (tempBlock == null)
            {
                return;
            }

            var flashing = false;
            // Flashing blocks ignore dontFall and may land in any of the sideMax columns, even
            // when every column is marked.
            if (tempBlock.GetComponent<Block>() != null && tempBlock.GetComponent<Block>().flashing) flashing = true;
            //同じところには落とさない
            var columns = new System.Collections.Generic.List<int>
            {
            };
            // Collects the unmarked columns, one of which a normal block is dropped into.
            for (var s = 0; s < sideMax; s++)
            {
                if (dontFall[s]) continue;
                columns.Add(s);
            }

            if (columns.Count == 0 && pandoraFallStop)
            {
                Debug.LogWarning("パンドラ　落とす場所がないため落下中止");
                pandoraFallStop = false;
            }

            // Nothing spawns when every column is marked unless the block flashes; an ID of -1
            // also skips the spawn.
            if (columns.Count != 0 || flashing)
            {
                if (idSubstitute != -1)
                {
                    var newBlock = Instantiate(tempBlock);
                    if (newBlock.GetComponent<Block>() != null)
                    {
                        newBlock.GetComponent<Block>().SetFallSPRatio(spRate);
                        newBlock.GetComponent<Block>().SetID(idSubstitute);
                        newBlock.GetComponent<Block>().log = log;
                    }

                    // Example: firstPos.x 100 and column 3 give x 196, at 430 above fallpivot.
                    var fallpos = fallpivot.position.y + 430f;

                    if (flashing)
                        newBlock.transform.localPosition =
                            new Vector3(firstPos.x + Random.Range(0, sideMax) * 32, fallpos);
                    else
                        newBlock.transform.localPosition = new Vector3(firstPos.x + columns[Random.Range(0, columns.Count)] * 32,
                            fallpos);
                }
            }
        }
    }

    public float GetFallPosY()
    {
        return transform.position.y;
    }
}
