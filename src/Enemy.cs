/*
 * Drives an enemy whose stats, sprites and behaviour come from DataBase.dataEnemy. Start loads
 * this data, and each frame Update runs one scripted action as a coroutine. The behaviour is a
 * list of phases, and each phase holds weighted patterns of action ids. SelectAction steps through
 * the current pattern and PlayAction performs one id; clearing actCoroutine at the end lets the
 * next frame pick the following step. Damage applies the knockback rules, interrupts the running
 * action and may move to a later phase as HP falls, while Death gives out gold, item drops and
 * messages. actPhase, actPattern and actorder are the state these paths share, and InitAction is
 * the reset they all use.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity runs this script's callbacks after those of scripts with a lower execution order value.
/// </summary>
[DefaultExecutionOrder(251)]
public class Enemy : CharBase
{
    public enum StateType
    {
        wait,//待つ
        approach,//近づく
        leave,//離れる
        advance,//予備動作
        attack,//攻撃
        moveIn,//範囲内へ移動
        moveOut,//範囲外へ移動
        back,//後ろに下がる
        autoAttackON,//連続攻撃ON
        autoAttackOFF,//連続攻撃OFF
        autoJumpON,//連続ジャンプON
        autoJumpOFF,//連続ジャンプOFF
        flyON,//飛行ON
        flyOFF,//飛行OFF
        warp//ワープ
    }
    public enum AttackType
    {
        bullet,
        clone,
        explosion,
        none
    }
    /// <summary>
    /// Japanese display names in the same order as StateType, so a StateType cast through its
    /// integer value gives the matching label.
    /// </summary>
    public enum StateTypeJP
    {
        待つ,//待つ
        近付く,//近づく
        逃げる,//離れる
        予備動作,//予備動作
        攻撃,//攻撃
        範囲内へ移動,//範囲内へ移動
        範囲外へ移動,//範囲外へ移動
        後ろに下がる,//後ろに下がる
        連続攻撃ON,//連続攻撃ON
        連続攻撃OFF,//連続攻撃OFF
        連続ジャンプON,//連続ジャンプON
        連続ジャンプOFF,//連続ジャンプOFF
        浮遊ON,//飛行ON
        浮遊OFF,//飛行OFF
        ワープ//ワープ

    }

    public bool isBoss;
    public bool isFallTest;

    public float floorRateHP = 1;
    public float floorRateSTR = 2;
    public float floorRateEXP = 2;
    public float floorRateGold = 1.1f;
    public int baseGold = 3;

    public int goldDropRate = 30;
    public int itemDropRate = 30;

    [HideInInspector]
    public string log;
    public GameObject soul;
    [Space(10)]
    public bool isCrashNotSoul;
    private bool isTama2;
    /// <summary>
    /// One behaviour phase parsed from a data string. acthp is the HP percentage at or below which
    /// the phase becomes active, and each int[] in actid is one pattern: an ordered list of action
    /// ids for PlayAction.
    /// </summary>
    public class Acts
    {
        public int acthp;
        public System.Collections.Generic.List<int[]> actid=new System.Collections.Generic.List<int[]>();
        public Acts()
        {
            actid = new System.Collections.Generic.List<int[]>();
        }
    }
    private float speedRate = 1;
    /// <summary>
    /// Phases in data order; LifeAction only ever moves actPhase forward through this list.
    /// </summary>
    private System.Collections.Generic.List<Acts> acts = new System.Collections.Generic.List<Acts>();
    /// <summary>
    /// Indexes into the frameIndices and animeSprites lists built in SetTempData, so the member
    /// order must match the order those lists are filled.
    /// </summary>
    private enum AnimeSprite
    {
        walk = 0,
        jump = 1,
        damage = 2,
        tubure = 3,
        death = 4,
        reserve = 5,
        attack = 6,
        extra = 7,
    }

    //アニメーション用ゲームオブジェクト
    public GameObject warpEffect;
    public GameObject warpchipEffect;
    public GameObject reserveEffect;

    /// <summary>
    /// Template cloned for id 16's bullet and passed to BulletSpecial2 by AttackAction.
    /// </summary>
    public Bullet bulletTemp;

    private float aiCnt = 0;
    private float stopCnt = 0;//停止カウント
    private float starter;

    private bool isWalkReverse;

    //予備動作エフェクト
    private bool reserveEffectFlag;
    /// <summary>
    /// The current windup effect instance; Damage destroys it on any hit.
    /// </summary>
    private GameObject reserveEffectCash;


    //ジャンプ判定用距離
    private float directionY;

    //予備動作エフェクト時間
    private float reserveEffectTime;

    /// <summary>
    /// Gold dropped on a kill. It stays 0 unless the roll in InitStatus succeeds, and CopySet
    /// clears it for clones.
    /// </summary>
    private int gold;
    private HPBar hpbar;
    private bool knock;

    private float exprate = 1;
    private float flyY;
    private float autoAttackCnt;

    public int itemRareMin;
    public int itemRareMax;
    public float skillRate;
    public float floorRate;

    private int encounterRareMin;
    private int encounterRareMax;
    private int[] encounterType;

    private StateType state;

    /// <summary>
    /// Set only at the end of SetTempData; until then Damage ignores every hit.
    /// </summary>
    private bool isLoadComplete = false;


    /// <summary>
    /// Index into acts of the phase in use.
    /// </summary>
    private int actPhase = 0;
    /// <summary>
    /// Index of the pattern chosen within the current phase.
    /// </summary>
    private int actPattern = 0;




    /// <summary>
    /// Loaded from data. When set, Damage never knocks this enemy back, whatever the caller passes.
    /// </summary>
    private bool isKnockBackTolerant;
    private bool isPreliminaryAction;
    private string itemlog = string.Empty;
    [HideInInspector]
    public string sublog
    {
        get
        {
            return "LV=" + lv + ":HP=" + hp + "/" + hpMax + ":EXP=" + exp;
        }
    }
    /// <summary>
    /// Runs CharBase's Init at creation, then wakes the rigidbody and clears its velocity.
    /// </summary>
    private void Awake()
    {
        Init();
        rb2d.WakeUp();
        rb2d.velocity = Vector2.zero;
    }

    /// <summary>
    /// Scales each base value by floor level as base * (1 + lv * floorRate * typeRate) *
    /// baseEnemyRate. With baseHP 10, lv 3, floorRate 1 and both DataBase rates at 1, hpMax is 10 +
    /// 30 = 40. Gold is only computed when a 0–99 roll falls below goldDropRate, so 30 gives a 30%
    /// chance; otherwise gold keeps its current value. HP starts full.
    /// </summary>
    private void InitStatus()
    {
        lv = Info.main.exptable_enemy.GetFloorLV(FillIn.Floor);

        hpMax = (baseHP + baseHP * lv * floorRate * DataBase.baseEnemyRateHP) * DataBase.baseEnemyRate;
        str = (baseSTR + baseSTR * lv * floorRate * DataBase.baseEnemyRateATK) * DataBase.baseEnemyRate;
        exp = (baseEXP + (baseEXP * lv * floorRate * DataBase.baseEnemyRateEXP)) * DataBase.baseEnemyRate;
        if (UnityEngine.Random.Range(0,100)< goldDropRate)
        {           
            gold = (int)((baseGold + (baseGold * lv * floorRate * DataBase.baseEnemyRateGOLD)) * DataBase.baseEnemyRate);
        }
        hp = hpMax;


    }

    private int bulletID;
    private int specialID;
    private int specialLV;
    private int bulletID2;
    private int specialID2;
    private int specialLV2;
    private int noEnemy;
    /// <summary>
    /// Copies one DataBase.DataEnemy record into this enemy, parses its behaviour script and fills
    /// the sprite arrays, then calls InitStatus. It must finish before any action or damage logic
    /// runs, which isLoadComplete guards.
    /// </summary>
    private void SetTempData(DataBase.DataEnemy temp)
    {
        Debug.Log("敵ロード開始" + temp.name.mainText);

        charName = temp.name;
        // Each scaled value gets 0.1 added, so a zero entry becomes 0.1; gold is truncated to int
        // after the addition.
        baseHP = temp.hp * DataBase.baseEnemyHP+0.1f;
        baseSTR = temp.atk * DataBase.baseEnemyDAM+0.1f;
        baseMoveSP = temp.movesp * DataBase.baseEnemyMoveSP + 0.1f;
        baseJump = temp.jump * DataBase.baseEnemyJump + 0.1f;
        baseEXP = temp.exp * DataBase.baseEnemyExp + 0.1f;
        baseGold = (int)(temp.gold * DataBase.baseEnemyGold + 0.1f);
        knockPower = temp.knockPower;
        knockSusceptible = temp.knockSusceptible;
        floorRate = temp.floorRate;

        bulletID = temp.bulletID;
        specialID = temp.specialID;
        specialLV = temp.specialLV;
        bulletID2 = temp.bulletID2;
        specialID2 = temp.specialID2;
        specialLV2 = temp.specialLV2;
        noEnemy = temp.noEnemy;

        isKnockBackTolerant = (temp.isKnockBackTolerant == 0) ? false : true;
        isPreliminaryAction = (temp.isPreliminaryAction == 0) ? false : true;

        // Undoes the 0.1 offset when the record has no experience, so exp computes to exactly 0 in
        // InitStatus and no soul is dropped.
        if (temp.exp == 0)
        {
            baseEXP = 0;
        }
        // Each action string has the form "hp-pattern+pattern", with a pattern's ids joined by
        // '>'. For example "50-1>4+0" adds a phase with acthp 50 and the patterns {1,4} and {0}. A
        // string without '-' or with non-numeric parts throws here.
        for (int i = 0; i < temp.action.Length; i++)
        {
            Debug.Log(temp.action[i]);
            string[] phaseParts = temp.action[i].Split('-');
            acts.Add(new Acts() { acthp = int.Parse(phaseParts[0]) });
            string[] patterns = phaseParts[1].Split('+');
            for (int j = 0; j < patterns.Length; j++)
            {
                int[] steps = patterns[j].Split('>').Select(int.Parse).ToArray();
                acts[i].actid.Add(steps);
            }
        }


        // Frame numbers within the enemy's 12-sprite block, listed in AnimeSprite order: walk uses
        // 0–3, jump uses 10–11, and so on.
        var frameIndices = new System.Collections.Generic.List<int[]>();

        frameIndices.Add(new int[] { 0, 1, 2, 3 });
        frameIndices.Add(new int[] { 10, 11 });
        frameIndices.Add(new int[] { 4 });
        frameIndices.Add(new int[] { 4, 5, 6, 7 });
        frameIndices.Add(new int[] { 4 });
        frameIndices.Add(new int[] { 8, 9 });
        frameIndices.Add(new int[] { 10 });
        frameIndices.Add(new int[] { 10 });


        // Each line assigns a CharBase animation array and also adds that same array to
        // animeSprites, so filling animeSprites below fills those fields.
        var animeSprites = new System.Collections.Generic.List<Sprite[]>();
        animeSprites.Add(animeWalk = new Sprite[frameIndices[(int)AnimeSprite.walk].Length]);
        animeSprites.Add(animeJump = new Sprite[frameIndices[(int)AnimeSprite.jump].Length]);
        animeSprites.Add(animeDamage = new Sprite[frameIndices[(int)AnimeSprite.damage].Length]);
        animeSprites.Add(animeTubure = new Sprite[frameIndices[(int)AnimeSprite.tubure].Length]);
        animeSprites.Add(animeDeath = new Sprite[frameIndices[(int)AnimeSprite.death].Length]);
        animeSprites.Add(animeReserve = new Sprite[frameIndices[(int)AnimeSprite.reserve].Length]);
        animeSprites.Add(animeAttack = new Sprite[frameIndices[(int)AnimeSprite.attack].Length]);
        animeSprites.Add(animeExtra = new Sprite[frameIndices[(int)AnimeSprite.extra].Length]);

        // Each enemy owns 12 consecutive sprites in sheet 1. spriteID 2 starts at 24, so its walk
        // frames are sprites 24 to 27.
        int spriteHead = temp.spriteID * 12;

        for (int i = 0; i < frameIndices.Count; i++)
        {
            for (int j = 0; j < frameIndices[i].Length; j++)
            {
                animeSprites[i][j] = DataBase.GetSprite(1, spriteHead + frameIndices[i][j]);
            }
        }

        goldDropRate = temp.goldPercent;
        itemDropRate = temp.itemPercent;
        itemRareMin = temp.itemRareMin;
        itemRareMax = temp.itemRareMax;
        rare = temp.rare;
        skillRate = temp.skillRate;

        // Item drops on death reuse the item rarity bounds from the record.
        encounterRareMin = temp.itemRareMin;
        encounterRareMax = temp.itemRareMax;
        encounterType = temp.encounterType;
        // Flying enemies fall with gravity scale 0.4; others keep fallG from CharBase. InitAction
        // later restores gravityScale to this value.
        if (temp.flyFlag==1)
        {
            fallG = 0.4f;           
        }
        rb2d.gravityScale = fallG;
        InitStatus();
        isLoadComplete = true;
    }



    /// <summary>
    /// Loads the data for tempID, attaches a fresh HP bar and hides it while this enemy is a clerk.
    /// </summary>
    void Start()
    {

        rb2d.sleepMode = RigidbodySleepMode2D.NeverSleep;

        Debug.Log("ENEMY " + tempID);


        SetTempData(DataBase.dataEnemy[tempID]);
        // A clone made with Instantiate(this.gameObject) carries the original's HPBar child, so
        // any existing bar is destroyed before a new one is attached.
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.GetComponent<HPBar>())
            {
                Destroy(child.gameObject);
            }
        }

        hpbar = Instantiate(CharAttach.main.hpBar, transform, false).GetComponent<HPBar>();
        hpbar.SetUpdate(hpMax, hp);
        if (clerk)
        {
            hpbar.gameObject.SetActive(false);
        }
        flyY = transform.position.y + 64f;

        Anime();
        // A boss with isFallTest set triggers the floor fall as soon as it spawns.
        if (isBoss)
        {
            if (isFallTest)
            {
                Info.main.SetFall();
            }
        }
    }




    /// <summary>
    /// Prepares the next step of the current pattern without starting it; Update starts
    /// actCoroutine. Once actorder runs past the pattern's end, InitAction resets it to 0. At step
    /// 0 a new pattern is drawn by Choice.GetChoice, weighted by each pattern's first id: patterns
    /// starting with 1 and 3 weigh 1 and 0.02, so the clone pattern is rarely chosen. Clearing
    /// reserveFlag and actionFlag2 ends any windup or attack lock left by the previous step.
    /// </summary>
    void SelectAction()
    {

        if (acts[actPhase].actid[actPattern].Length <= actorder)
        {
            InitAction();
        }
        if (actorder == 0)
        {
            float[] rates = new float[acts[actPhase].actid.Count];
            for (int i = 0; i < acts[actPhase].actid.Count; i++)
            {
                rates[i] = GetActionRate(acts[actPhase].actid[i][0]);
            }
            actPattern = Choice.GetChoice(rates);
        }
        actCoroutine = PlayAction(acts[actPhase].actid[actPattern][actorder]);
        actorder++;
        reserveFlag = false;
        actionFlag2 = false;
    }

    /// <summary>
    /// Weight of a pattern, taken from its first action id. Ids not listed weigh 1, and ids 9 and
    /// 10 share 0.4.
    /// </summary>
    private float GetActionRate(int id)
    {
        switch (id)
        {
            case 3: return 0.02f;//分裂
            case 4: return 0.4f;//突撃
            case 5: return 0.08f;//ジャンプ
            case 1: return 1f;//移動
            case 9://壁を背に移動ジャンプ
            case 10://壁を背に移動
                return 0.4f;
            default:
                return 1f;
        }
    }
    /// <summary>
    /// With first true, pattern selection restarts at step 0 and the bullet set and lock flags are
    /// cleared. With first false, as after knockback, actorder is kept, so the next SelectAction
    /// resumes at the following step of the same pattern. Stopping coroutines also ends any walk,
    /// flight or bullet coroutine running on this component. Gravity is restored in case FlyMove
    /// changed it.
    /// </summary>
    private void InitAction(bool first = true)
    {
        if (first)
        {
            actorder = 0;
            actPattern = 0;
            isTama2 = false;
            reserveFlag = false;
            actionFlag2 = false;
        }

        if (actCoroutine != null)
        {
            StopAllCoroutines();
            actCoroutine = null;
        }
        rb2d.gravityScale = fallG;
    }



    /// <summary>
    /// Moves to later phases as HP drops. per is the HP percent, truncated. With phases at 100 and
    /// 50 and hp 45 of 100, per is 45: phase 0 fails actPhase &lt; 0, phase 1 passes, so actPhase
    /// becomes 1 and the current action is reset. If one hit crosses several thresholds, the last
    /// matching phase wins.
    /// </summary>
    void LifeAction()
    {

        int per = (int)((hp / hpMax) * 100f);

        for (int i = 0; i < acts.Count; i++)
        {
            if (per <= acts[i].acthp && actPhase < i)
            {
                actPhase = i;
                InitAction();
            }
        }

    }



    /// <summary>
    /// Index of the next step within acts[actPhase].actid[actPattern].
    /// </summary>
    int actorder = 0;

    void Update()
    {
        // Frame logic is skipped before the player exists, while Info.actDont is set, during
        // tutorial 3 and while this enemy is a clerk.
        if (!Info.main.playerCreate)
        {
            return;
        }
        if (Info.actDont)
        {
            return;
        }
        if (Info.main.isTutorial3)
        {
            return;
        }

        if (clerk)
        {
            return;
        }


        if (nockBackTimer > 0)
        {
            nockBackTimer -= Time.deltaTime;
        }


        // jumpFlag, set by WalkAction, is cleared once the ground check succeeds again.
        if (jumpFlag && JumpGroundCheck())
        {
            jumpFlag = false;
        }

        HitListUpdate();
        UpdateState();

        // When the death fall has finished, this drops a soul carrying exp if exp is at least 1.
        // It then spawns the fall effect on the arena's bottom edge, shakes the camera and removes
        // the enemy.
        if (DeathFallEnd())
        {
            if ((int)this.exp > 0)
            {
                GameObject obj = Instantiate(soul, transform, false);
                obj.transform.SetParent(null, true);
                obj.GetComponent<SoulEffect>().Drop(exp);
                Destroy(obj, 20f);
            }

            GameObject effect = Instantiate(CharAttach.main.fallEffect, transform, false);
            effect.transform.SetParent(null, true);
            effect.transform.position = new Vector3(effect.transform.position.x, CharAttach.main.rectDown.transform.position.y, effect.transform.position.z);
            Destroy(effect, 2);

            Camera.main.GetComponent<ShakeCamera>().SetData(0.2f, new Vector3(3, 3, 0));
            Camera.main.GetComponent<ShakeCamera>().Shake();

            Destroy(this.gameObject);
            testDeath += 10;
        }





        // A dead enemy runs no AI and no edge checks.
        if (deathFlag)
        {
            return;
        }
        Tenmetu();
        // While knockback time remains, no new action starts. Otherwise a step is chosen only when
        // none is running and the enemy is not stunned.
        if (knockbackCnt > 0)
        {
            knockbackCnt -= Time.deltaTime;
        }
        else
        {
            if (actCoroutine == null && !stan)
            {
                SelectAction();
                if (actCoroutine != null)
                {
                    StartCoroutine(actCoroutine);
                }
            }

        }



        // Edge turning is off during a windup (reserveFlag) or an attack lock (actionFlag2).
        // Within 16 units of the arena's left or right edge the enemy turns around. While backing
        // away (isBack) it flips the walk direction instead, so it keeps its facing. wallTurnCnt
        // then blocks another turn for 1 second.
        if (!reserveFlag && !actionFlag2)
        {
            if (wallTurnCnt <= 0)
            {
                if (CharAttach.main.rectLeft.transform.position.x + 16 > transform.position.x)
                {
                    if (isBack)
                    {
                        isWalkReverse = !isWalkReverse;
                    }
                    else
                    {
                        Turn(!dirBool);
                    }
                    wallTurnCnt = 1;
                }
                if (CharAttach.main.rectRight.transform.position.x - 16 < transform.position.x)
                {
                    if (isBack)
                    {
                        isWalkReverse = !isWalkReverse;
                    }
                    else
                    {
                        Turn(!dirBool);
                    }
                    wallTurnCnt = 1;
                }
            }
            else
            {
                wallTurnCnt -= Time.deltaTime;
            }
        }


        RectMove();
        // If the enemy moved down since last frame and is now on the ground, its horizontal
        // velocity is cleared.
        if (yold - this.transform.position.y > 0)
        {
            if (JumpGroundCheck())
            {
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
            }
        }
        yold = this.transform.position.y;
    }

    private float yold=0;
    private float wallTurnCnt=0;

    private bool clerk;

    /// <summary>
    /// While a clerk, reserveFlag is held true, which blocks edge turning and knockback. Leaving
    /// clerk mode shows the HP bar, and reserveFlag is cleared by the next SelectAction.
    /// </summary>
    public void SetClerk(bool isClerk)
    {
        clerk = isClerk;
        reserveFlag = isClerk;
        if (hpbar && !isClerk)
        {
            hpbar.gameObject.SetActive(true);
        }
    }

    void FixedUpdate()
    {
        // While Info.main.allKillFlag is set, Death is called on every physics step.
        if (Info.main.allKillFlag)
        {
            Death();
        }
        HeadDeath();
        Anime();

        if (deathFlag)
        {
            DeathFrameHit();
        }
    }
    /// <summary>
    /// Contact damage: a Player-tagged object takes str scaled by pwRate, with this enemy's
    /// knockPower, for every physics step of contact. Nothing is dealt during a screen fade.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        if (Info.main.GetFade())
        {
            return;
        }
        if (collision.gameObject.tag == "Player")
        {
            float damage = str / 1f * pwRate;
            collision.gameObject.GetComponent<CharBase>().Damage(this.gameObject, damage, 0, knockPower);
        }
    }
    /// <summary>
    /// Deals the same damage as OnCollisionStay2D, on the first frame of contact.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (Info.main.GetFade())
        {
            return;
        }
        if (collision.gameObject.tag == "Player")
        {
            float damage = str / 1f * pwRate;
            collision.gameObject.GetComponent<CharBase>().Damage(this.gameObject, damage, 0, knockPower);
        }
    }


    private int testDeath = 0;

    private float nockBackTimer;

    /// <summary>
    /// Stops the current action, faces the player, then defers to CharBase.Death; the branch below
    /// reads deathType after that call. Rewards are given only for Kill deaths. Door state and the
    /// HP bar update happen for any death type.
    /// </summary>
    public override void Death(Message.MessageType type = Message.MessageType.Unknown)
    {
        InitAction();

        TargetTurn(true);


        base.Death(type);


        if (deathType == Message.MessageType.Kill)
        {
            Info.main.SetEnemyName(charName.GetText());

            Info.main.SetMessageSel(Message.MessageType.KillEnemy, false);

            if (GetComponent<Gold>())
            {
                // Gold is raised by the player's addgold percent: gold 10 with addgold 50 gives 10
                // + 5 = 15.
                GetComponent<Gold>().DropGold(gold + (int)(gold * (ItemList.main.addgold / 100f)));
            }



            if (Random.Range(0, 100) < itemDropRate)
            {
                // Each drop is spawned at the enemy, detached from it and tossed with a random
                // velocity of 0–59 to the right and 300–399 up. It disappears after
                // DataBase.baseDropItemLife.
                int itemID = DataBase.GetItemID(FillIn.Floor, encounterRareMin, encounterRareMax, encounterType, noEnemy == 0);
                itemlog = DataBase.logGetItemID;
                Debug.Log("敵アイテムドロップ:" + itemlog);
                GameObject item = Instantiate(Info.main.itemDrop.gameObject, base.gameObject.transform);
                item.transform.SetParent(null, true);
                item.GetComponent<Rigidbody2D>().velocity = new Vector3(Random.Range(0, 60), Random.Range(300, 400), 0);
                item.GetComponent<ItemDrop>().tempID = itemID;
                item.GetComponent<SpriteAnimation>().SetSprite(DataBase.dataItem[itemID].GetSpriteAnime());
                item.GetComponent<ItemDrop>().log = itemlog;
                item.GetComponent<SpriteAnimation>().destroyTime = DataBase.baseDropItemLife;
            }
            // A nonzero additem adds a second, separate drop of that item id.
            if (additem != 0)
            {
                GameObject item = Instantiate(Info.main.itemDrop.gameObject, base.gameObject.transform);
                item.transform.SetParent(null, true);
                item.GetComponent<Rigidbody2D>().velocity = new Vector3(Random.Range(0, 60), Random.Range(300, 400), 0);
                item.GetComponent<ItemDrop>().tempID = additem;
                item.GetComponent<SpriteAnimation>().SetSprite(DataBase.dataItem[additem].GetSpriteAnime());
                item.GetComponent<ItemDrop>().log = "武器特殊効果でのドロップアイテム";
                item.GetComponent<SpriteAnimation>().destroyTime = DataBase.baseDropItemLife;
            }
            testDeath += 1;
            Info.main.pc.totalKickass++;

            if (isBoss)
            {
                Info.main.SetFall();
            }
        }
        Info.main.pc.SetDoor(false);
        hpbar.SetUpdate(hpMax, 0);
    }

    private bool isBack;
    /// <summary>
    /// The caller's noNockBack is replaced by isKnockBackTolerant. Knockback is also suppressed
    /// during a windup and while nockBackTimer from the previous knockback is still running.
    /// Knockback strength is scaled by knockSusceptible.
    /// </summary>
    public override void Damage(GameObject target, float damage, int type = 0, float knockRate = 1, bool noNockBack = false, int spid = 0, int splv = 0, bool isMuteki = true, float hitDir = 0f)
    {
        if (!isLoadComplete)
        {
            return;
        }
        testDeath += 1000;

        noNockBack = isKnockBackTolerant;

        if (!noNockBack)
        {
            if (reserveFlag)
            {
                noNockBack = true;
            }
        }


        if (nockBackTimer > 0)
        {
            noNockBack = true;
        }
        base.Damage(target, damage, type, knockRate * knockSusceptible, noNockBack, spid, splv, true, hitDir);





        // A knockback or stun cancels the running step with InitAction(false), keeping actorder so
        // the pattern continues with its next step. It also starts nockBackTimer, so for
        // DataBase.baseKnockBackTime seconds no further hit knocks back. A stun without knockback
        // also stops horizontal motion unless knockback time is still running.
        if (!noNockBack || stan)
        {
            InitAction(false);
            nockBackTimer = DataBase.baseKnockBackTime;
            if (noNockBack)
            {
                if (knockbackCnt <= 0)
                {
                    rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                }
            }
        }
        // Every hit removes the windup effect, resets the counters and refreshes the bar;
        // LifeAction then checks for a phase change.
        if (reserveEffectCash)
        {
            Destroy(reserveEffectCash);
        }
        stopCnt = 0;
        aiCnt = 0;
        if (hpbar)
        {
            hpbar.SetUpdate(hpMax, hp);
        }
        testDeath += 100;
        LifeAction();
    }

    /// <summary>
    /// Iterator of the step in progress; null lets Update pick the next one. PlayAction clears it
    /// when finished, and InitAction clears it when interrupted.
    /// </summary>
    private System.Collections.IEnumerator actCoroutine;

    /// <summary>
    /// Performs one action id. isBack is cleared first, so only the backing-away ids 17, 18, 20 and
    /// 22 set it. Ids not listed end at once and let the next step run.
    /// </summary>
    IEnumerator PlayAction(int actid)
    {
        isBack = false;


        switch (actid)
        {
            case 0:
                TargetTurn(Random.Range(0, 2) == 0 ? true : false);
                yield return StartCoroutine(WalkAction(1.5f));
                break;
            case 1:
                TargetTurn(true);
                yield return StartCoroutine(WalkAction(1.5f));
                break;
            case 2:
                TargetTurn(false);
                yield return StartCoroutine(WalkAction(1.5f));
                break;
            // Splits: after landing, it clones this object only while fewer than 8 Enemy-tagged
            // objects exist. Waiting one frame lets the clone's Start load its stats before
            // CopySet halves its HP and removes its rewards.
            case 3:

                yield return WaitDescend();
                GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

                if (enemies.Length < 8)
                {
                    GameObject ghost = Instantiate(this.gameObject);
                    ghost.transform.position = this.gameObject.transform.position;
                    yield return null;
                    ghost.GetComponent<Enemy>().CopySet();
                }
                break;

            // Ids 4 and 5 behave the same: lock edge turning, land, face the player, stop, pause
            // 0.3 s, then fire.
            case 4:


                actionFlag2 = true;
                yield return WaitDescend();

                TargetTurn(true);

                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                yield return new WaitForSeconds(0.3f);

                yield return StartCoroutine(AttackAction());
                break;
            case 5:

                actionFlag2 = true;
                yield return WaitDescend();

                TargetTurn(true);
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                yield return new WaitForSeconds(0.3f);

                yield return StartCoroutine(AttackAction());
                break;
            case 6:
                TargetTurn(Random.Range(0, 2) == 0 ? true : false);
                yield return StartCoroutine(FlyMove(1.5f));
                break;
            case 7:
                TargetTurn(true);
                yield return StartCoroutine(FlyMove(1.5f));
                break;
            // Stands still for 1 second (ids 8 and 9) or 2 seconds (id 10).
            case 8:
            case 9:
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);

                yield return new WaitForSeconds(1);
                break;
            case 10:
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);

                yield return new WaitForSeconds(2);
                break;
            // Ids 11–13 walk with a jump allowed even without a wall ahead.
            case 11:
                TargetTurn(Random.Range(0, 2) == 0 ? true : false);
                yield return StartCoroutine(WalkAction(1.5f, true));
                break;
            case 12:
                TargetTurn(true);
                yield return StartCoroutine(WalkAction(1.5f, true));
                break;
            case 13:
                TargetTurn(false);
                yield return StartCoroutine(WalkAction(1.5f, true));
                break;
            case 14://ワープ
                yield return WaitDescend();
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                yield return StartCoroutine(WarpAction());
                break;
            case 15://ランダムワープ
                yield return WaitDescend();
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                yield return StartCoroutine(WarpAction(true));
                break;
            // Fires bullet template 400 from 8 units above the centre in the facing direction,
            // then removes this enemy. The bullet is detached first so it is not destroyed with
            // its parent.
            case 16:
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                Bullet bullet = Instantiate(bulletTemp, transform, false);
                bullet.tempID = 400;
                bullet.transform.localPosition += new Vector3(0, 8, 0);
                bullet.Turn(dirBool);
                bullet.SetParent(this.gameObject);
                bullet.transform.SetParent(null, true);
                bullet.SetData((int)str, (int)str, (int)knockPower);
                Destroy(this.gameObject);
                break;
            // Ids 17 and 18 face the player but walk away from it.
            case 17:
                TargetTurn(true);
                isBack = true;
                yield return StartCoroutine(WalkAction(1.5f, false, true));
                break;
            case 18:
                TargetTurn(true);
                isBack = true;
                yield return StartCoroutine(WalkAction(1.5f, true, true));
                break;

            // Ids 19–22 walk briefly, fire and walk again, in forward, backing, jumping and
            // backing-jumping variants.
            case 19:
                TargetTurn(true);
                yield return StartCoroutine(WalkAction(0.5f));
                yield return StartCoroutine(AttackAction());
                yield return StartCoroutine(WalkAction(0.5f));
                break;
            case 20:
                TargetTurn(true);
                isBack = true;
                yield return StartCoroutine(WalkAction(0.5f, false, true));
                yield return StartCoroutine(AttackAction());
                yield return StartCoroutine(WalkAction(0.5f, false, true));
                break;
            case 21:
                TargetTurn(true);
                yield return StartCoroutine(WalkAction(0.5f, true));
                yield return StartCoroutine(AttackAction());
                yield return StartCoroutine(WalkAction(0.5f, true));
                break;
            case 22:
                TargetTurn(true);
                isBack = true;
                yield return StartCoroutine(WalkAction(0.5f, true, true));
                yield return StartCoroutine(AttackAction());
                yield return StartCoroutine(WalkAction(0.5f, true, true));
                break;
            // Windup only: land, face the player and play the windup effect.
            case 23:

                yield return WaitDescend();
                TargetTurn(true);
                yield return StartCoroutine(PreliminaryAction());
                break;
            // Moves toward the player at double speed for 1 second, then stops horizontally.
            case 24:
                yield return WaitDescend();
                TargetTurn(true);
                yield return StartCoroutine(WalkAction(1f, false, false, 2));
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
                break;
            // Ids 25 and 26 only choose which bullet set AttackAction uses; InitAction(true)
            // returns it to the first set.
            case 25://attack通常モード

                isTama2 = false;
                break;
            case 26://attack赤鬼モード

                isTama2 = true;
                break;
        }
        actCoroutine = null;
    }

    /// <summary>
    /// Waits until the ground check succeeds or 0.5 s pass, whichever comes first, so an airborne
    /// enemy gets a short chance to land before acting.
    /// </summary>
    IEnumerator WaitDescend()
    {
        float cnt = 0;
        while (true)
        {

            if (JumpGroundCheck())
            {
                break;
            }
            cnt += Time.deltaTime;
            if (cnt > 0.5f)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Called on a clone after its Start: max HP is halved and refilled, so 100 becomes 50, and
    /// exp, gold and item drops are zeroed so the copy gives no rewards.
    /// </summary>
    public void CopySet()
    {

        hpMax = hpMax / 2;
        hp = hpMax;

        if (hpbar)
        {
            hpbar.SetUpdate(hpMax, hp);
        }

        exp = 0;
        gold = 0;
        itemDropRate = 0;
    }
    /// <summary>
    /// Vanishes for 1 second with physics and rendering off, then reappears at the top of the
    /// camera view with zero velocity. A non-random warp lands 48 units inside the left view edge
    /// when dirBool is false, or inside the right edge otherwise, then faces the player. A random
    /// warp picks an x within the arena, 16 units in from each side, and faces away.
    /// </summary>
    IEnumerator WarpAction(bool random = false)
    {
        TargetTurn(true);
        float effectDuration = warpEffect.GetComponent<ParticleSystem>().main.duration + warpEffect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier;
        GameObject warpEffectCash = Instantiate(warpEffect, transform, false);
        Destroy(warpEffectCash, effectDuration);

        rb2d.simulated = false;
        GetComponent<SpriteRenderer>().enabled = false;

        yield return new WaitForSeconds(1);

        rb2d.simulated = true;
        GetComponent<SpriteRenderer>().enabled = true;
        rb2d.velocity = Vector2.zero;

        Vector2 max = Camera.main.ViewportToWorldPoint(Vector2.one);
        if (!random)
        {
            Vector2 min = Camera.main.ViewportToWorldPoint(Vector2.zero);


            if (!dirBool)
            {
                transform.position = new Vector3(min.x + 48, max.y, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(max.x - 48, max.y, transform.position.z); ;
            }
            TargetTurn(true);
        }
        else
        {
            var px = Random.Range(CharAttach.main.rectLeft.transform.position.x + 16, CharAttach.main.rectRight.transform.position.x - 16);

            transform.position = new Vector3(px, max.y, transform.position.z);
            TargetTurn(false);
        }

        effectDuration = warpEffect.GetComponent<ParticleSystem>().main.duration + warpEffect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier;
        GameObject effectCash = Instantiate(warpchipEffect, transform, false);
        Destroy(effectCash, effectDuration);



    }
    /// <summary>
    /// Calls Turn(true) when the player is to the right and toward is true, or to the left and
    /// toward is false. Nothing changes without a player.
    /// </summary>
    private void TargetTurn(bool toward)
    {
        if (Info.main.pc != null)
        {
            if (toward)
            {
                if (Info.main.pc.transform.position.x > transform.position.x)
                {
                    Turn(true);
                }
                else
                {
                    Turn(false);
                }
            }
            else
            {
                if (Info.main.pc.transform.position.x < transform.position.x)
                {
                    Turn(true);
                }
                else
                {
                    Turn(false);
                }
            }
        }
    }


    /// <summary>
    /// Walks for time seconds, setting velocity once per frame; forward is -dir on the x axis,
    /// matching the wall probe. If a wall is ahead or auto is set, the enemy jumps at most once per
    /// call, only when grounded and rising no faster than 16. reverse walks backwards, and sprate
    /// multiplies speed, as with id 24's value of 2.
    /// </summary>
    IEnumerator WalkAction(float time, bool auto = false, bool reverse = false, float sprate = 1)
    {
        bool onejump = false;
        isWalkReverse = reverse;
        float cnt = time;


        while (cnt > 0)
        {
            cnt -= Time.deltaTime;
            if (cnt <= 0)
            {
                break;
            }
            directionY = 0;

            bool grounded = JumpGroundCheck();
            // Probe on layerBlock from 16 units up to 20 units ahead at the same height.
            bool wallHit = Physics2D.Linecast(transform.position + transform.up * 16, transform.position + transform.right * -dir * 20f + transform.up * 16, layerBlock);
            if (wallHit || auto)
            {
                if (grounded)
                {
                    if (rb2d.velocity.y <= 16)
                    {
                        if (!onejump)
                        {
                            directionY = 1;
                            jumpFlag = true;
                            onejump = true;
                        }
                    }
                }
            }




            // On the jump frame baseJump is added to the current vertical velocity. Update's edge
            // checks may flip isWalkReverse mid-walk.
            if (isWalkReverse)
            {
                rb2d.velocity = new Vector2(baseMoveSP * sprate * dir * 1f * speedRate * spRate, rb2d.velocity.y + directionY * baseJump);
            }
            else
            {
                rb2d.velocity = new Vector2(baseMoveSP * sprate * dir * -1f * speedRate * spRate, rb2d.velocity.y + directionY * baseJump);
            }
            yield return null;
        }
    }


    /// <summary>
    /// Flies forward for time seconds with vertical velocity zeroed each frame. When a block lies
    /// within 64 units below, gravity scale -4 pushes the enemy up; otherwise gravity is 0 and it
    /// holds its height. Gravity stays 0 afterwards, so the enemy keeps hovering until InitAction
    /// restores fallG.
    /// </summary>
    IEnumerator FlyMove(float time)
    {
        float cnt = time;
        while (cnt > 0)
        {
            cnt -= Time.deltaTime;
            if (cnt <= 0)
            {
                break;
            }
            directionY = 0;

            bool grounded = Physics2D.Linecast(transform.position, transform.position - transform.up * 64, layerBlock);

            if (grounded)
            {
                rb2d.gravityScale = -4f;
            }
            else
            {
                rb2d.gravityScale = 0;
            }

            rb2d.velocity = new Vector2(baseMoveSP * dir * -1f * speedRate * spRate, 0);
            yield return null;
        }
        rb2d.gravityScale = 0;
    }





    /// <summary>
    /// Windup: stops the enemy and sets reserveFlag (no knockback, no edge turns) until
    /// SelectAction clears it on the next step. It then waits for the effect's duration plus its
    /// start lifetime. For the gravity values 0, -4 and 0.4 used in flight, vertical speed is
    /// cleared too, so the enemy hangs in place.
    /// </summary>
    IEnumerator PreliminaryAction()
    {
        if (rb2d.gravityScale == 0 || rb2d.gravityScale == -4 || rb2d.gravityScale == 0.4f)
        {
            rb2d.velocity = new Vector2(0, 0);
        }
        else
        {
            rb2d.velocity = new Vector2(0, rb2d.velocity.y);
        }

        reserveFlag = true;
        float duration = reserveEffect.GetComponent<ParticleSystem>().main.duration + reserveEffect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier;
        reserveEffectCash = Instantiate(reserveEffect, transform, false);
        Destroy(reserveEffectCash, duration);
        yield return new WaitForSeconds(duration);
    }


    /// <summary>
    /// Starts CharBase's bullet coroutine with the first or second bullet, special id and level,
    /// chosen by isTama2, at offset (-14, 8) from the centre. It returns without waiting for the
    /// bullet coroutine. Because that coroutine runs on this component, InitAction's
    /// StopAllCoroutines can cut it short.
    /// </summary>
    IEnumerator AttackAction()
    {
        if (!isTama2)
        {
            StartCoroutine(BulletSpecial2(pwRate, false, specialLV, specialID, bulletTemp, transform, new Vector3(-14, 8, 0), bulletID, transform.gameObject, dirBool, str, str, knockPower));
        }
        else
        {
            StartCoroutine(BulletSpecial2(pwRate, false, specialLV2, specialID2, bulletTemp, transform, new Vector3(-14, 8, 0), bulletID2, transform.gameObject, dirBool, str, str, knockPower));
        }
        yield break;
    }
}
