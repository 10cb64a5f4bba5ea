/*
 * Drives the player character. Start loads base stats and sprite frames from a DataBase.DataPlayer
 * record and restores held items into ItemList.main; on the first load it also sets lives, and on
 * a new game it fills HP and saves. Button handlers only set push flags, and CtrlPlay, called from
 * Update, turns them into Rigidbody2D velocity and weapon spawning. Update also counts play time,
 * drains fullness, starves or regenerates HP, and runs the death sequence that ends in GameOver.
 * LV, STR and HPMAX are recomputed on every read from totalEXP, raiseHP/raiseSTR and
 * parameterRate, and StatusUpdate pushes them to Info.main's displays and the HP bar after each
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A value of 251 makes Unity run this component's event methods after those of scripts with a
/// lower execution order.
/// </summary>
[DefaultExecutionOrderAttribute(251)]

//	プレイヤー
public class Player : CharBase {

    /// <summary>
    /// Static, so one set is shared by all Player instances. debugSPRateCnt counts unscaled seconds
    /// while J2 is held, and debugSPRate turns true past 1.5 s. debugSPRateTweenCnt then climbs by
    /// 0.5 per second toward Info.fastforwardVol + 1. Awake and PushUpJ2 reset all three.
    /// </summary>
    static public bool debugSPRate;
    static public float debugSPRateCnt;
    static public float debugSPRateTweenCnt = 1.0f;

	//	スプライトアニメーション番号
	enum AnimeSprite{
		/// <summary>
		/// The order must match the order of frameIndices and animeSprites in SetTempData, because
		/// both lists are indexed by (int)AnimeSprite.
		/// </summary>
		walk,jump,damage,tubure,death,reserve,attack,extra,
	};

	[HideInInspector]
	public int raiseHP;
	[HideInInspector]
	public int raiseSTR;
	[HideInInspector]
	public int myCoin;
	[HideInInspector]
	public float totalTime;
	[HideInInspector]
	public float totalEXP;
	[HideInInspector]
	public int totalCoin;
	[HideInInspector]
	public int totalKickass;
	[HideInInspector]
	public int totalEat;
	[HideInInspector]
	public int totalRecovery;
	[HideInInspector]
	public int totalChest;
	[HideInInspector]
	public string totalWeapon;
	/// <summary>
	/// Growth per level applied to baseHP and baseSTR in HPMAX and STR.
	/// </summary>
	float parameterRate;		//	成長具合
	public string typeText;
	public bool onlyWeaponObj;

    public Weapons tempWeapon;
    [HideInInspector]
    public int weaponTempID;        //  現在装備している武器ビルドナンバー
    public int[] items;
    public int[] items_sp;
    public int[] items_lv;

    public GameObject walkEffect;
	public GameObject lvEffect;
	public GameObject lvUPEffect;

	float fullnessHPRecoveryCnt;
	[HideInInspector]
	public float fullness=100.9f;

	bool untilGameOverFlag;
	float untilGameOverCnt;
	[HideInInspector]
	public Dictionary<int,float> okini=new Dictionary<int, float>();     //  お気に入り状態ID One Key

    /// <summary>
    /// Set by the PushDown/PushUp handlers and read by CtrlPlay. pushJ works as a one-shot: it is
    /// cleared at the end of every CtrlPlay and during knockback, so one press gives at most one
    /// jump.
    /// </summary>
    bool pushJ;
    bool pushL;
    bool pushR;

    bool pushAttack;
    bool pushJ2;
    /// <summary>
    /// Set by PushUpJ2 on a short tap under the new control scheme, and consumed by CtrlPlay like
    /// pushJ.
    /// </summary>
    bool isNewJump;
    bool gameOverFlag;
    GameObject badFullness;
	GameObject badFullness2;
	[HideInInspector]
	public HPBar hpbar;

    /// <summary>
    /// Fullness from the previous frame, so the 30.9 and 0.9 warnings fire only on the frame where
    /// fullness crosses them going down.
    /// </summary>
    float fullnessOld;
    float rollCnt;
    float roll;
    float walkCnt;

    int spriteHeadID;
	int spriteCharID;

    public bool		isLoadFirst;

    //	フラグ類
    [HideInInspector]   public bool		isFirstSave;

    [HideInInspector]
	public int	leftMax=3;

	/// <summary>
	/// The player's x position over the last two frames; Update compares them to decide whether to
	/// spawn walking dust.
	/// </summary>
	float sideV;
	float sideVold;

	public bool isHitGrave;

	/// <summary>
	/// Snapshot taken before EXP is added, so LVUP can report how much HPMAX and STR rose.
	/// </summary>
	float oldHPMAX;
	float oldSTR;
	protected GameObject lveffect;
	protected GameObject lveffect2;
	float hpcnt;

    public float bonusWsord = 1.0f;
    public float bonusThrowing = 1.0f;
    public float bonusBow = 1.0f;
    public float bonusMagical = 1.0f;

    private float fullnessTime = 2;
    private int timeold = -1;

	/// <summary>
	/// GetLV returns a zero-based level, so the result is 1-based.
	/// </summary>
	public float LV {get{return Info.main.exptable.GetLV (totalEXP)+1;}}	//	現在のレベル
	/// <summary>
	/// Example: raiseSTR 2, baseSTR 10, LV 3, parameterRate 0.5 gives 2 + 10 + 10*2*0.5 = 22.
	/// </summary>
	float STR {get{return (int)(raiseSTR+baseSTR+baseSTR*(LV-1)*parameterRate);}}
	/// <summary>
	/// Example: raiseHP 0, baseHP 50, LV 5, parameterRate 0.25 gives 100. With addmaxhp 20 that
	/// becomes 100 + 20 = 120. The result never exceeds 999.
	/// </summary>
	public float HPMAX { get {
			int hpmax=(int)(raiseHP+baseHP+baseHP*(LV-1)*parameterRate);
			float addedHP=hpmax*(ItemList.main.addmaxhp / 100.0f);
			int res = (int)(hpmax + addedHP);
			if(res>999){
				res=999;
			}
			return res;
		} }
	protected override float hpMax { get { return HPMAX; } }

	void Awake(){
		// The debug statics are reset here because, being static, they outlive any earlier Player.
		// The regeneration timer starts at a full interval.
		Init ();
		fullnessOld=fullness;
		fullnessHPRecoveryCnt=DataBase.baseCureInterval;

        debugSPRateTweenCnt = 1.0f;
        debugSPRateCnt = 0.0f;
        debugSPRate = false;


    }

    /// <summary>Infoの初期化</summary>
    static public void DataInit(){
		// Does nothing unless a player exists in Info.main.pc.
		if(Info.main.pc){
			Info.main.pc.okini=new Dictionary<int, float>();
		}
	}

	/// <summary>ゲームステータス量を数値データから引用</summary>
	void SetTempData(DataBase.DataPlayer temp){
		// Each base value is the record's value times a DataBase multiplier, plus 0.1. STR and
		// HPMAX truncate with (int), so a base of 50 becomes 50.1 and still truncates to 50.
		mutekiTime = DataBase.baseMutekiTime;
		print("プレイヤー読み込む");
		charName = temp.name;
		baseHP = temp.hp * DataBase.basePlayerHP + 0.1f;
		baseSTR = temp.atk * DataBase.basePlayerDAM + 0.1f;
		baseMoveSP = temp.movesp * DataBase.basePlayerMoveSP + 0.1f;
		baseJump = temp.jump * DataBase.basePlayerJump + 0.1f;
		baseEXP = 0;

		knockPower = temp.knockPower;
		knockSusceptible = temp.knockSusceptible;
		rare = temp.rare;
		// The lowered fallG only reaches the rigidbody through the gravityScale assignment at the
		// end, which is skipped in the fall place.
		if(temp.flyFlag == 1){//	フライング状態ならfallG値をへちゃる
			fallG = 0.4f;
		}

		// Offsets into this character's 12-sprite block, listed in AnimeSprite order.
		List<int[]> frameIndices = new List<int[]>();
		frameIndices.Add(new int[]{0,1,2,3	});	//	走る動作
		frameIndices.Add(new int[]{10,11		});	//	ジャンプ動作
		frameIndices.Add(new int[]{4			});	//	ダメージ動作
		frameIndices.Add(new int[]{4,5,6,7	});    //	転生動作
		frameIndices.Add(new int[]{4			});	//	敵が死んだ場合の動作
		frameIndices.Add(new int[]{8,9		});	//	予備
		frameIndices.Add(new int[]{10		});   //	はたらく動作
		frameIndices.Add(new int[]{10		});   //	その他動作
									  //	スプライト読み込み

		List<Sprite[]> animeSprites = new List<Sprite[]>();
		// Each array is stored both in its animeXxx field and in the list, so the fill loop below
		// writes straight into the fields.
		animeSprites.Add(animeWalk=new Sprite[frameIndices[(int)AnimeSprite.walk].Length]);
		animeSprites.Add(animeJump=new Sprite[frameIndices[(int)AnimeSprite.jump].Length]);
		animeSprites.Add(animeDamage=new Sprite[frameIndices[(int)AnimeSprite.damage].Length]);
		animeSprites.Add(animeTubure=new Sprite[frameIndices[(int)AnimeSprite.tubure].Length]);
		animeSprites.Add(animeDeath=new Sprite[frameIndices[(int)AnimeSprite.death].Length]);
		animeSprites.Add(animeReserve = new Sprite[frameIndices[(int)AnimeSprite.reserve].Length]);
		animeSprites.Add(animeAttack = new Sprite[frameIndices[(int)AnimeSprite.attack].Length]);
		animeSprites.Add(animeExtra = new Sprite[frameIndices[(int)AnimeSprite.extra].Length]);
									  //	パラメータセッティング
		parameterRate=temp.parameterRate;

		// Each character owns 12 consecutive sprites in group 1. For example, spriteID 3 starts at
		// 36, so the walk frames are 36 to 39.
		int spriteHead = temp.spriteID*12;//	全体の頭
		spriteHeadID = spriteHead;
		spriteCharID = temp.spriteID;

		for (int i = 0; i < frameIndices.Count; i++){
			for (int j = 0; j < frameIndices[i].Length; j++){
				animeSprites[i][j]=DataBase.GetSprite(1,spriteHead+frameIndices[i][j]);
			}
		}

		// These are parallel arrays: index i of items, items_sp and items_lv describe the same
		// held item, and Start reads them together.
		items=temp.helditemID;
		items_sp=temp.helditemID_sp;
		items_lv=temp.helditemID_lv;
		if (Info.main.place != Info.Place.fall){
			rb2d.gravityScale = fallG;
		}
	}

	public void ItemInit(){
		for(int i=0;i<items.Length;i++){
			ItemList.main.GetNewItem(items[i],false,null,true,0,0);
		}
		ItemList.main.TestItem ();
		ItemList.main.SetE (0);
	}
	void Start () {
		// In the tower, places the player 32 units above FillIn's surface height (its y position
		// plus elevation).
		if(Info.main.place == Info.Place.tower){
			float y=FillIn.main.transform.position.y+FillIn.elevation+32;
			transform.localPosition	=
				new Vector3(transform.localPosition.x,y,transform.localPosition.z);
		}

		print("プレイヤー読み込む "+tempID);
		// Must run before the item loop below, because SetTempData fills the items arrays.
		SetTempData(DataBase.dataPlayer[tempID]);
		// Runs only on the first load: it restores items with their sp and lv, adds test items,
		// and sets lives. Clearing isLoadFirst keeps it from running again.
		if(isLoadFirst){
			for(int i=0;i<items.Length;i++){
				ItemList.main.GetNewItem(items[i],false,null,true,items_sp[i],items_lv[i]);
			}
			ItemList.main.SetE (0);
			//	装備アイテムのデータをデバック変数からGET 常設
			if(DataBase.baseTestItemFlag==1){
				string[] testItems= DataBase.baseTestItem.Split(',');
				if(testItems.Length==1 && testItems[0]==string.Empty){
					testItems=new string[0];
				}else{
					int[] id=new int[testItems.Length];
					int[] sp=new int[testItems.Length];
					int[] lv=new int[testItems.Length];
					for(int i=0;i<testItems.Length;i++){
						string[] fields=testItems[i].Split('@');
						for (int j = 0; j < fields.Length; j++)
						{
							if(j==0){
								id[i]=CsvReader.Int(fields[j]);
							}
							if(j==1){
								sp[i]=CsvReader.Int(fields[j]);
							}
							if(j==2){
								lv[i]=CsvReader.Int(fields[j]);
							}
						}
					}
					for(int i=0;i<id.Length;i++){
						ItemList.main.GetNewItem(id[i],false,null,true,sp[i],lv[i]);
					}
				}
			}

			Debug.LogWarning("キャラクター初期ステータス設定中 isFirstSave="+isFirstSave);
			isLoadFirst=false;
			// isLeftUP gives 6 lives instead of 3. It is cleared after every Start, so it applies
			// to one load only.
			if (Info.isLeftUP){
				leftMax = 6;
				Info.left = leftMax;
			}
			else{
				leftMax = 3;
                Info.left = leftMax;
            }
			//	＊＊＊＊＊＊ 新規にゲームを始めた場合 　＊＊＊＊＊＊＊＊＊＊＊＊＊
			if(isFirstSave){
                Debug.LogWarning("プレイヤー初期ステータス設定");
				hp=HPMAX;
				if(fullness<=0){
					fullness=100.9f;
				}
				Info.main.SavePlayerData();
				isFirstSave=false;
			}
			rb2d.sleepMode = RigidbodySleepMode2D.NeverSleep;
		}
		Info.isLeftUP = false;
		ItemList.main.UpdateE ();
		// Any load with no HP left revives the player at full HP.
		if(hp <= 0){
			Debug.LogWarning("プレイヤー初期ステータス設定 ＊＊＊＊");
			hp = HPMAX;
			if (fullness <= 0){
				fullness = 100.9f;
			}
		}
		// Setting fullnessOld just above fullness lets an edge-case value still raise a warning.
		// Fullness loaded at exactly 30.9 drains a little on the first frame while fullnessOld is
		// 30.91, so the hungry message fires.
		fullnessOld=fullness+0.01f;
		StatusUpdate();

		//	墓石
		int k=0;
		// Replaces every death frame loaded in SetTempData with the single group-8 sprite for this
		// character.
		foreach(Sprite t in animeDeath){
			animeDeath[k]=DataBase.GetSprite(8,spriteCharID);k++;
		}

        hpbar = Instantiate(CharAttach.main.hpBar, transform, false).GetComponent<HPBar>();
        hpbar.SetUpdate(HPMAX, hp);
		Anime ();
    }

    /// <summary>
    /// The weapon is skipped in the fall place. It is created only when none exists and
    /// weaponTempID is positive, so at most one weapon is live. Its knock is the item value plus
    /// knockPower*100 (knockPower 0.5 adds 50), and STR/3 is passed as a bonus.
    /// </summary>
    public void WeaponCreate(bool dir){
        if (Info.main.place == Info.Place.fall)
        { return; }

        if (!weapon && weaponTempID >0){
			weapon = Instantiate(tempWeapon, transform, false);
			weapon.SetTempID(weaponTempID);
			weapon.Turn(dir);
			weapon.SetParent(gameObject);
			int min=ItemList.main.GetMin();
			int max=ItemList.main.GetMax();
			int sp=ItemList.main.GetItemSp();
			int knock=ItemList.main.GetItemKnock()+(int)(knockPower*100);
            weapon.SetPower2(min, max, sp, knock, (int)(STR / 3), pwRate);
		}
    }

	/// <summary>プレイヤーの操作コード</summary>
	void CtrlPlay(){
        // mx is the horizontal direction (-1, 0 or 1), and jp is 1 on a frame that adds jump
        // speed.
        float mx = 0, jp = 0;
        bool ground = JumpGroundCheck();
        // With auto-attack off, a weapon is created every frame one is missing, facing left when
        // dir is -1.
        if (Info.autoattackVol==0){
            WeaponCreate(dir == -1);
        }
        // jumpFlag is set while falling and cleared on landing. Landing spawns an effect that is
        // detached from the player and destroyed after 2 s.
        if (ground){
			if(jumpFlag){
				jumpFlag=false;
				//	 スムージングジャンプエフェクト生成
				if(jumpDownEffect && Info.main.place!=Info.Place.fall){
					GameObject go=Instantiate(jumpDownEffect,transform,false);
					go.transform.SetParent(null,true);
					Destroy(go,2f);
				}
			}
		}
		else{
			//	 ジャンプしてるかの判定用
			if((int)rb2d.velocity.y<0){
				jumpFlag=true;
			}
		}

		if(stan){//	ノックの影響でスタン中
			rb2d.velocity=new Vector2(0,rb2d.velocity.y);
		}
		else{
            // Control scheme 0 jumps on a J press. Otherwise a short J2 tap, sent as isNewJump,
            // jumps. Either way the jump needs ground contact and an upward speed no higher than
            // 16.
            if (DataBase.baseNewControl==0){
                if (pushJ && ground){
                    if (rb2d.velocity.y <= 16 * 1){
                        jp = 1;
                        jumpFlag = true;
                        GameObject go = Instantiate(jumpUpEffect, transform, false);
                        go.transform.SetParent(null, true);
                        Destroy(go, 2);
                    }
                }
            }
            else if(isNewJump && ground){
                if (rb2d.velocity.y <= 16 * 1){
                    jp = 1;
                    jumpFlag = true;
                    GameObject go = Instantiate(jumpUpEffect, transform, false);
                    go.transform.SetParent(null, true);
                    Destroy(go, 2);
                }
            }

			// While J2 is held with non-default gravity, jump speed is added every frame. The
			// vertical speed is capped at 90 before that addition, so it can pass 90 within a
			// frame.
			if(pushJ2){//	落下速度制御
                // With auto-attack on, holding J2 for more than 1.5 s also spawns the weapon.
                if (Info.autoattackVol == 1&&debugSPRateCnt>1.5f){
                    WeaponCreate(dirBool);
                }
				if(fallG!=1.0f){
					jp = 1;
					if(rb2d.velocity.y>90){
						rb2d.velocity=new Vector2(rb2d.velocity.x,90);
					}
				}
                debugSPRateCnt +=Time.unscaledDeltaTime;
                if(debugSPRateCnt>1.5f && !debugSPRate){
                    debugSPRate = true;
                }
                if (debugSPRate){
                    debugSPRateTweenCnt +=  ( Time.unscaledDeltaTime*0.5f);
                    float maxRate = Info.fastforwardVol + 1;
                    if (debugSPRateTweenCnt >= maxRate){
                        debugSPRateTweenCnt = maxRate;
                    }
                    Frame.SetFrameState(Frame.FrameState.cool, true);
                }
            }
            
			// Holding J2 or attack keeps the current facing while moving.
			if(pushR){
				mx = 1;
				if (!pushJ2 && !pushAttack)
					Turn(true);
			}
			else if(pushL){
				mx = -1;
                if (!pushJ2 && !pushAttack)
                    Turn(false);
			}

            if(pushAttack && Info.autoattackVol ==1) {
                WeaponCreate(dirBool);
            }

            

            // The fall place doubles horizontal speed and zeroes vertical speed. For example,
            // baseMoveSP 100, addmove 20 and spRate 1 give 120, or 240 when falling.
            if (Info.main.place == Info.Place.fall){//	奈落の底に落ちたら移動速度が上がる
				float fallSpeedRate = 2.0f;
				jumpFlag=true;
				rb2d.velocity = new Vector2((baseMoveSP + baseMoveSP * (ItemList.main.addmove / 100.0f)) * fallSpeedRate* spRate * mx, 0);
			}
			else
			{
				rb2d.velocity = new Vector2((baseMoveSP + baseMoveSP * (ItemList.main.addmove / 100.0f)) * spRate * mx, rb2d.velocity.y +jp * (baseJump+ baseJump * (ItemList.main.addjump / 100.0f)));
			}
		}
        //		連続ジャンプする対策
        isNewJump = false;
	    // pushJ becomes true again only through another PushDownJ.
	    pushJ = false;
    }

	public float GetFullness(){return fullness;}

	/// <summary>毎フレーム更新</summary>
	void Update (){
		//	＊＊＊	仮死状態で無い	＊＊＊
		if (!deathFlag){
			// A frame lasting 1 s or longer adds nothing to the play-time totals.
			if(Time.unscaledDeltaTime<1){
				totalTime+=Time.unscaledDeltaTime;
				Info.main.totalTime+=Time.unscaledDeltaTime;
            }
            //	お気に入りの時間
            if(okini.Count > 0&&!Info.actDont){
				int id=ItemList.main.GetEItemID ();
				if (okini.GetOrDefault(id, -1) !=-1 && Time.unscaledDeltaTime<1){
					okini[id]+=Time.unscaledDeltaTime;
				}
			}

			if (hpbar) {
				hpbar.SetUpdate (HPMAX, hp);
				// While the bar's state flag is set, a sound repeats every baseColorTimerInterval
				// seconds.
				if(hpbar.state){
					hpcnt+=Time.unscaledDeltaTime;
					if(hpcnt>=DataBase.baseColorTimerInterval){
						hpcnt=0;
						Sound.Play (43, 6);
					}
				}
			}
		}

        // Runs even when the player is dead or actions are blocked.
        HitListUpdate();

        // With actions blocked, the player only moves its rect. Hunger, controls and the death
        // sequence all pause.
        if (Info.actDont){
            RectMove ();
			return;
		}

		UpdateState();

        //	プレーヤーが動いている
        if (pushL || pushR || (pushJ && (Frame.frameState & Frame.FrameState.cool) == 0)){
            Frame.SetFrameState(Frame.FrameState.cool, true);
        }

        //	移動中はウォーキングエフェクトが出る
        if (Mathf.Abs(sideVold - sideV) > 0.5f){
            if (JumpGroundCheck()){
                walkCnt += Time.deltaTime;
                if (walkCnt > 0.2f){
                    walkCnt = 0;
                    GameObject go = Instantiate(walkEffect, transform, false);
                    go.transform.SetParent(null, true);
                    Destroy(go, 2);
                }
            }
        }
        sideVold = sideV;
        sideV = transform.position.x;

        //	＊＊＊　死亡フラグが立った場合　＊＊＊
        if (deathFlag){
			//	初期の上昇上斜線の動き
			if (!deathKari) {
				rollCnt += Time.unscaledDeltaTime;
				if (rollCnt > 0.1f){
					if (dirBool){
						transform.Rotate(new Vector3(0, 0, 90));
					}
					else{
						transform.Rotate(new Vector3(0, 0, -90));
					}
					rollCnt = 0;
				}
			}
			//	上昇下降し正面の墓石が消えるまで
			if (untilGameOverFlag){
				// Death sets a 6 s timer. GameOver fires when the timer runs out or DeathFallEnd
				// reports the fall is over, and gameOverFlag keeps it to a single call.
				if (untilGameOverCnt > 0||DeathFallEnd()){
					untilGameOverCnt-=Time.unscaledDeltaTime;

					//	落下     画面外ICデックスcheck & 墓がない
					if(untilGameOverCnt<=0 || DeathFallEnd()){
						if(!gameOverFlag){
							GameOver();
						}
					}
				}
			}
			return;
		}

		// Fullness drops 1 per baseHara seconds. For example, baseHara 6 empties a full 100.9 in
		// about 605 s.
		if (!Info.main.isTutorial2 && Info.main.place!=Info.Place.fall){
			fullness -= Time.deltaTime / DataBase.baseHara;
		}
		if(fullness<0){
			fullness=0;
		}

		//	空腹　レンジ0%以下
		if (fullness <= 0){
			// When starving, the player loses 1 HP per second until death.
			hp-=Time.deltaTime;
			if(hp<=0){
				hp=0;
				Death (Message.MessageType.Starvation);//	餓死
			}
			StatusUpdate();
		}

		// While fullness is at least 1, the player regains baseRateCure percent of HPMAX every
		// baseCureInterval seconds.
		if (fullness >= 1){
			if (fullnessHPRecoveryCnt > 0){
				fullnessHPRecoveryCnt -= Time.deltaTime;
				if(fullnessHPRecoveryCnt <= 0){
					RecoverPercent((int)DataBase.baseRateCure);
					fullnessHPRecoveryCnt=DataBase.baseCureInterval;
				}
			}
		}

		//	空腹値　効果音付き
		if(fullness<=30.9f && fullnessOld>30.9){
			Sound.Play(39,2);
			Info.main.SetMessageSel(Message.MessageType.Hungry);
			StatusUpdate();
		}
		if(fullness<=0.9f && fullnessOld>0.9){
			Sound.Play(39,2);
			Info.main.SetMessageSel(Message.MessageType.Starved);
			StatusUpdate();
		}
		fullnessOld=fullness;


		//	ここより下はノック状態では機能しない
		Tenmetu();
		// During knockback, controls are skipped and jump presses are thrown away.
		if(knockbackCnt>0){
			knockbackCnt-=Time.deltaTime;
			pushJ=false;
        }else{
			CtrlPlay();
		}

		RectMove ();
	}

	//	デバック処理　空腹状態にする
	public void SetHungry(){
		// Setting fullnessOld to 31 makes the next Update see the 30.9 crossing and show the
		// hungry warning.
		fullness = 30.0f;
		fullnessOld = 30.0f+1.0f;
    }

    /// <summary>ゲームオーバー音の演出</summary>
    void GameOver(){
		// Also raised by gameOverFlag so Update's countdown never calls this twice.
		gameOverFlag=true;
		Frame.SetFrameState(Frame.FrameState.gameover,false);
		Frame.SetFrameState(Frame.FrameState.cool,true);
		Sound.Stop (0);
		Sound.Play (0, 1, false);

		Info.main.GameOver();
	}

	//	HPの割合(%)を返す
	public int GetHPP(){return (int)((float)(int)hp/(int)HPMAX*100f);}

	//	死亡時呼ばれる	ブースト設定
	public bool CheckCMBonus(){
		Debug.LogWarning("ロードデータ　腹％ "+Info.main.playerData.SaveFullness);
		Debug.LogWarning("ロードデータ　HP％ "+Info.main.playerData.GetHPP());
		// Reads the saved player data rather than live values. It returns true when saved fullness
		// is 30.9 or less, or saved HP is under 35%.
		return Info.main.playerData.SaveFullness<=30.9||Info.main.playerData.GetHPP()<35;
	}

	public void OnHinshi(){
		// Sets HP to 34% of HPMAX.
		hp=HPMAX*0.34f;
		StatusUpdate();
    }

	public void OnHarapeko(){
		// 30.9 sits in the hungry band, and fullnessOld at 31 makes the next frame show the hungry
		// message.
		fullnessOld=30f+1;
		fullness=30.9f;
		StatusUpdate();
	}

    public void OnShibou(){
		Death(Message.MessageType.Unknown);
	}

	/// <summary>満腹度を回復する</summary>
	public void RecoverFullness(int amount){
        // Only the upper bound is enforced here. Update clamps negative results to 0.
        fullness+=amount;
        print("腹回復"+amount);
		if(fullness>100.9f){
			fullness=100.9f;
		}
		StatusUpdate();
	}

	/// <summary>最大HPを上げる</summary>
	public void AddHP(int amount){
		// The bonus max HP is capped at 256.
		raiseHP+=amount;
		if(raiseHP>256){
			raiseHP=256;
		}
		StatusUpdate();
	}

	/// <summary>アイテム使用時に呼ばれる</summary>
	public void Recover(float amount){
		hp+=amount;
		if(hp>HPMAX){
			hp=HPMAX;
		}
		StatusUpdate();
	}

	/// <summary>HPを割合で回復する</summary>
	public void RecoverPercent(float percent){
		// For example, with HPMAX 120, a 25% recovery adds 30. The result never exceeds HPMAX.
		hp+= HPMAX*(percent/100);
		if (hp > HPMAX){
			hp = HPMAX;
		}
		StatusUpdate();
	}

	/// <summary>攻撃力を上げる</summary>
	public void AddSTR(int amount){
		raiseSTR+=amount;
		StatusUpdate();
	}

    /// <summary>経験取得時に呼ばれる</summary>
    public void AddEXP(int amount,bool effect=true){
		// At the top level (lvMax-1 or above), EXP is reported but not added. Only one LVUP
		// coroutine starts per call, even if the amount crosses several levels.
		if(amount==0){return;}
		int lv=Info.main.exptable.GetLV (totalEXP);
		if(lv>=(int)Info.main.exptable.lvMax-1){
			Info.main.SetExp((int)totalEXP,amount);
			return;
		}
		oldHPMAX=HPMAX;
		oldSTR=STR;
		totalEXP+=amount;
		Info.main.SetExp((int)totalEXP,amount);
		if(Info.main.exptable.GetNextEXP(lv) <= totalEXP){
			StartCoroutine (LVUP (effect));
		}
		StatusUpdate();
	}


	int unitexp;
	int unitexpNeed;

	//	経験値表示用の値を計算
	void LVParameterUpdate(){
		// unitexp is the progress into the current level, and unitexpNeed is that level's span.
		// For example, a level starting at 100 with the next at 250 and a total of 160 gives 60 /
		// 150.
		int lv = Info.main.exptable.GetLV(totalEXP);
		if (lv > Info.main.exptable.lvMax){
			lv = (int)Info.main.exptable.lvMax;
		}
		unitexp = (int)totalEXP - Info.main.exptable.GetLVEXP(lv);
		unitexpNeed = (Info.main.exptable.GetNextEXP(lv) - Info.main.exptable.GetLVEXP(lv));
	}

	//	LVUP時の演出
	IEnumerator LVUP(bool effect=true){
		// With effect false, nothing happens here, which keeps LvAdd's changes silent. Otherwise
		// the player heals fully, and IsStopSub holds for baseLVUPTime real-time seconds.
		if (effect){
			Info.main.SetUpState(HPMAX-oldHPMAX,STR-oldSTR);
			Info.main.SetMessageSel(Message.MessageType.LvUp);
			RecoverPercent(100);
			Sound.PauseMoment (1, 0);	//	アニメーション系一時ストップ
			Sound.Play (10, 1, false);  //	効果音
			lveffect=Instantiate(lvEffect,transform,false);
			lveffect2=Instantiate(lvUPEffect,transform,false);
			Destroy(lveffect,3.0f);
			Destroy(lveffect2,3.0f);

			Info.main.IsStopSub=true;
			yield return	new WaitForSecondsRealtime(DataBase.baseLVUPTime);
			Info.main.IsStopSub=false;
			if(!pushL && !pushR && !pushJ2 && !pushAttack){
				Frame.SetFrameState(Frame.FrameState.cool,false);
			}
		}
	}

	void FixedUpdate(){
		// Cleared each physics step; OnTriggerStay2D runs after FixedUpdate in the same step and
		// sets it again while the player is touching a grave.
		isHitGrave = false;
		hitGrave = null;
		Anime();
		HeadDeath();
		if (deathFlag){
			DeathFrameHit ();
		}
	}

	public override void Damage(GameObject target,float damage,int type=0,float knockRate=1,bool noNockBack=false,int spid=0,int splv=0,bool isMuteki=true
	,float hitDir=0){
		// The global muteki flag ignores all damage. Knockback is scaled by knockSusceptible,
		// noNockBack is forced false, and isMuteki is forced true before calling the base class.
		if(Info.muteki){return;}
		//	被ダメージ時の画面揺れ
		if(body2Cnt<=0f){
			Camera.main.GetComponent<ShakeCamera>().SetData(0.2f,new Vector3(3,3,0));
			Camera.main.GetComponent<ShakeCamera>().Shake();
		}
		base.Damage(target,damage,type,knockRate*knockSusceptible,false,spid,splv,true,hitDir);
		StatusUpdate ();
	}

	//	各ステータスをディスプレイに反映させる
	public void StatusUpdate (){
		LVParameterUpdate ();
		Info.main.TakeHP ((int)hp,(int)HPMAX);
		Info.main.TakeEXP (unitexp,unitexpNeed);

		// Shown HP is truncated hp plus 1, capped at HPMAX, and 0 once hp is 0 or less. For
		// example, hp 0.3 shows 1, and 119.5 of 120 shows 120.
		int hpview=(int)hp+1;
		if((int)HPMAX<=hpview){
			hpview=(int)HPMAX;
		}
		if(hp<=0) {	//	HP表示0.0%対策
			hpview=0;
		}
		Info.main.lifeNum.Value=hpview;
		Info.main.coinNum.Value=myCoin;
		Info.main.pointNum.Value=Info.main.pointData.point;
		// Above 30.9 no marker is shown. From 0.9 up to 30.9 the hungry marker appears, and at 0.9
		// or less the starved marker appears. Markers are placed 16 units above the player, and
		// only one exists at a time.
		if(fullness>30.9){
			Info.main.SetMessageColorFlag (0);
			if(badFullness){
				Destroy(badFullness);
			}
			if(badFullness2){
				Destroy(badFullness2);
			}
		}
		else if(fullness<=30.9 && fullness>0.9){
			Info.main.SetMessageColorFlag (1);
			if(!badFullness){
				badFullness=Instantiate(CharAttach.main.badFullness,transform,false);
				badFullness.transform.localPosition+=Vector3.up*16;
			}
			if(badFullness2){
				Destroy(badFullness2);
			}
		}
		else{
			Info.main.SetMessageColorFlag (2);
			if(badFullness){
				Destroy(badFullness);
			}
			if(!badFullness2){
				badFullness2=Instantiate(CharAttach.main.badFullness2,transform,false);
				badFullness2.transform.localPosition+=Vector3.up*16;
			}
		}
		if (hpbar) {
			hpbar.SetUpdate (HPMAX, hp);
		}
	}
	/// <summary>
	/// Uses the same display rule as StatusUpdate.
	/// </summary>
	public string GetHPText(){
		int hpview=(int) hp + 1;
		if ((int)HPMAX <= hpview){
			hpview=(int)HPMAX;
		}
		if (hp <= 0){
			hpview = 0;
		}
		return string.Empty + hpview;
	}
	public string GetStringHp(){
		return string.Empty + GetHPText() + " / " + (int)HPMAX;
	}
	public string GetStringPower(){
		// The value in parentheses is the STR/3 bonus that WeaponCreate passes to weapons.
		return string.Empty + (int)STR + "(" + (int)(STR / 3) + ")";
	}

	public string GetStringNextLv(){
		// Relies on the values from the last LVParameterUpdate, which StatusUpdate refreshes.
		if (unitexp<=0){
			return "0% / 100%";
		}
		if (unitexpNeed <= 0){
			return "0% / 100%";
		}
		return string.Empty + (int)(((float)unitexp / unitexpNeed) * 100) + "% / 100%";
	}
	public string GetStringDamage(){
		int min=0, max = 0;
		ItemList.main.GetPower(ref min, ref max);
		// The damage range is STR/3 added to the item's minimum and maximum power.
		return string.Empty + (int)(STR/3+min)+" - "+(int)(STR/3+max);
	}

	bool doorFlag;
	public bool GetDoorFlag(){return doorFlag;}

	void OnCollisionEnter2D(Collision2D collision){
		
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if( doorFlag && collision.tag=="Door"){
			Info.main.SetMessageSel(Message.MessageType.DoorNotOpen);
		}
	}

	//	操作ボタン命令  ####　昔はNGUI　####
	public void KeyRelease(){
		pushL = false;
		pushR = false;
		pushJ = false;
		pushJ2 = false;
		pushAttack=false;
    }

    public bool GetMoveState(){
        // pushJ is left out because it is a one-shot press rather than a held button.
        if (pushL || pushR || pushJ2||pushAttack) {
            return true;
        }
        return false;
    }

    public void PushDownL(){
		pushL=true;
		if (Info.actDont){return;}
		Frame.SetFrameState(Frame.FrameState.cool,true);
    }
	public void PushUpL(){
		pushL=false;
		if (Info.actDont){return;}
		// The cool frame state is cleared only once no movement button is still held.
		if(!pushL && !pushR && !pushJ2 && !pushAttack){
			Frame.SetFrameState(Frame.FrameState.cool,false);
		}
    }
    public void PushDownAttack(){
        pushAttack = true;
        if (Info.actDont){return;}
        Frame.SetFrameState(Frame.FrameState.cool, true);
    }
    public void PushUpAttack(){
        pushAttack = false;
        if (Info.actDont){return;}
        if (!pushL && !pushR && !pushJ2 && !pushAttack){
            Frame.SetFrameState(Frame.FrameState.cool, false);
        }
    }

    public void PushDownR(){
		pushR=true;
		if (Info.actDont){return;}
		Frame.SetFrameState(Frame.FrameState.cool,true);
    }
	public void PushUpR(){
		pushR=false;
		if (Info.actDont){return;}
		if(!pushL && !pushR && !pushJ2 && !pushAttack){
			Frame.SetFrameState(Frame.FrameState.cool,false);
		}
    }

    /// <summary>
    /// Near a door, talk target or info point while doorFlag is false, the press does not jump. A
    /// talk target takes priority over a door, and the player stops.
    /// </summary>
    public void PushDownJ(){
        if (Info.actDont){return;}
        bool jumpAllowed = true;
        if(Info.main.GetDoorTouch() || talkObj || Info.main.GetInfoTouch()){
            if (!doorFlag){
                jumpAllowed = false;
            }
        }
        print("ジャンプキー押す "+doorFlag+"  "+talkObj+"  "+Info.main.GetDoorTouch()+"  "+jumpAllowed);
		if (jumpAllowed){
            pushJ = true;
		}else
		{
			if(talkObj){
				talkSwitch.SetStart();
			}else if(Info.main.GetDoorTouch()){
				Info.main.DoorEnter(true);
				Info.main.isDoorInSe=true;
			}
			rb2d.velocity=Vector2.zero;
		}
    }

	public void SetDoor(bool state){doorFlag=state;}

	public void PushDownJ2(){
		pushJ2=true;
		if (Info.actDont){return;}
		Frame.SetFrameState(Frame.FrameState.cool,true);
	}
	public void PushUpJ2(){
		pushJ2=false;
		if (Info.actDont){return;}
        // Under the new control scheme, a release within 0.25 s counts as a tap jump. A longer
        // hold was the speed-up, which is reset below.
        if(DataBase.baseNewControl == 1 && debugSPRateCnt < 0.25f){
            bool jumpAllowed = true;
            if (Info.main.GetDoorTouch() || talkObj || Info.main.GetInfoTouch()){
                if (!doorFlag){
                    jumpAllowed = false;
                }
            }
            if (jumpAllowed){
                isNewJump=true;
            }
        }
        debugSPRateTweenCnt = 1.0f;
        debugSPRateCnt = 0.0f;
        debugSPRate = false;
        if (!pushL && !pushR && !pushJ2 && !pushAttack){
			Frame.SetFrameState(Frame.FrameState.cool,false);
		}
    }

	public int Gold{get{return myCoin;}}	//	お金プロパティ

    /// <summary>お金を拾う</summary>
    public void GetCoin(int amount){
		// The balance is clamped to the range 0 to 99999, so negative amounts spend coins.
		// totalCoin counts gains only.
		myCoin+=amount;
		if(myCoin<=0){
			myCoin=0;
		}
		if(myCoin>99999){
			myCoin=99999;
		}
		if(amount>0){
			totalCoin+=amount;
			if(totalCoin<=0){
				totalCoin=0;
			}
		}
		StatusUpdate();
	}

    void OnTriggerStay2D(Collider2D collision){
		if(collision.tag=="Grave"){
			isHitGrave=true;
			hitGrave=collision.gameObject;
		}
	}
	GameObject hitGrave;
	public void GraveOsonae(){
		// Uses the grave recorded by OnTriggerStay2D since the last FixedUpdate cleared it.
		hitGrave.GetComponent<Grave>().Osonae ();
	}
	public bool GetDeath(){
		return deathFlag | deathKari;
	}

	public override void DeathKari(){
		base.DeathKari();
		Frame.SetFrameState(Frame.FrameState.gameover, true);
	}

    /// <summary>プレイヤーが死んだ瞬間に呼ばれる</summary>
    public override void Death(Message.MessageType type = Message.MessageType.Unknown){
		// Launches the body upward, starts the 6 s game-over timer, and detaches the damage number
		// and level effects so they stay put instead of following the rising, spinning body.
		hpbar.gameObject.SetActive(false);
		base.Death(type);
		Frame.SetFrameState(Frame.FrameState.gameover,true);
		rb2d.velocity=new Vector3(0,400f,0);
		untilGameOverCnt=6f;
		untilGameOverFlag=true;
		print("死因:"+type);
		Info.main.SetMessageSel(deathType);
		if(damageNumObject){
			damageNumObject.transform.SetParent(null,true);
		}
		if(lveffect){
			lveffect.transform.SetParent(null,true);
		}
		if(lveffect2){
			lveffect2.transform.SetParent(null,true);
		}
	}

	GameObject talkObj;
	TalkSwitch talkSwitch;
	public void SetTalkIcon(TalkSwitch talk){
		// Keeps at most one talk icon. Passing null removes it.
		if(talk){
			if(!talkObj){
				talkObj=Instantiate(talk.talkIcon,transform,false);
				talkSwitch=talk;
			}
		}else{
			if(talkObj){
				Destroy(talkObj.gameObject);
				talkSwitch=null;
			}
		}
	}

	public void KeyInit(){
		pushJ=false;
		pushL=false;
		pushR=false;
		pushJ2=false;
		pushAttack =false;
    }

	//	レベルを増減させる
	public void LvAdd(int amount){
		// Works through EXP differences. For example, going from LV 5 by -2 gives baselv 2 and
		// adds GetLVEXP(2) - GetLVEXP(4), a negative amount. At or below level 1, totalEXP is
		// zeroed first, so nowlvMin uses level 0. Afterward HP and fullness are refilled, with 101
		// capped at 100.9.
		int baselv=(int)(LV-1)+amount;
		if(baselv<=0){
			totalEXP=0;
			baselv=0;
		}
		int nowlvMin=Info.main.exptable.GetLVEXP((int)LV-1);
		int nowlvMax=Info.main.exptable.GetLVEXP(baselv);
		Debug.LogWarning("レベル変化 "+totalEXP+" "+nowlvMin+" "+nowlvMax+" "+baselv+" "+LV);
		AddEXP(nowlvMax - nowlvMin,false);
		RecoverPercent(100);
		RecoverFullness(101);
	}
}
