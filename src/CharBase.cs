/*
 * Shared base behaviour for player and enemy characters in a Unity 2D scene. It picks the sprite
 * frame from state flags, faces left or right, checks ground and crushing blocks, keeps the
 * character inside a move rectangle, blinks during invincibility, runs a debuff timer, applies
 * damage with knockback and death, and spawns bullets shaped by a random special effect. Init must
 * run before the other helpers because it caches the Rigidbody2D, capsule collider and layer masks
 * they use. Damage, HeadDeath, DeathKari and Death set the fields deathFlag, tubureFlag,
 * knockbackCnt, body2Cnt and deathFallFlag, and Anime reads those same fields to choose which
 * animation plays. Sounds play only while _isRendered shows the character was drawn by the main
 * camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/* 敵、プレイヤーの基本スクリプト */
[DefaultExecutionOrder(250)] // 実行順変更
public class CharBase : MonoBehaviour {
    /// <summary>
    /// Damage compares its type argument with TRAP to report a trap death; every other value is
    /// reported as a normal kill.
    /// </summary>
    public enum DamageType { TRAP = 1 }
    public int tempID;
    public int rare;
    public StringLocalize charName;

    /// <summary>
    /// Anime indexes these arrays with a modulo of their length, so any array that Anime can select
    /// must hold at least one sprite; only animeReserve is checked for emptiness.
    /// </summary>
    public Sprite[] animeWalk;
    public Sprite[] animeJump;
    public Sprite[] animeDamage;
    public Sprite[] animeTubure;
    public Sprite[] animeDeath;
    public Sprite[] animeReserve;
    public Sprite[] animeAttack;
    public Sprite[] animeExtra;
    public bool firstDirRight;
    public GameObject damageNum;
    public GameObject hitEffect;
    public GameObject jumpUpEffect;
    public GameObject jumpDownEffect;

    // 基本ステータス
    public float baseHP = 30;
    public float baseSTR = 5;
    public float baseMoveSP = 120;

    protected int lv = 0;
    public int baseLV = 1;

    [HideInInspector]
    public float hp;
    protected float str;
    protected float exp;
    protected bool actionFlag2 = false;
    public float baseJump = 400;
    public float baseEXP = 1;
    public float fallG = 1;
    private GameObject damageTarget;

    /// <summary>
    /// Damage copies this into body2Cnt on each hit, so it is the length in seconds of the
    /// blinking, hit-ignoring period.
    /// </summary>
    public float mutekiTime = 1.5f; // 無敵状態時間

    public float knockPower = 1;
    public float knockSusceptible = 1;
    protected bool reserveFlag = false;
    protected float reserveCnt = 0;
    private bool damageFlag = false;
    protected bool dirBool = false;
    protected bool deathFlag = false;
    protected bool deathKari = false;
    /// <summary>
    /// Invincibility countdown in seconds: while positive, Damage ignores hits with isMuteki and
    /// Tenmetu blinks the sprite.
    /// </summary>
    protected float body2Cnt;
    private float nextHP;
    protected int dir = 1;
    protected int dirOld;
    protected Rigidbody2D rb2d;
    protected Vector3 rb2dOld;

    /// <summary>
    /// Frames per second for each animation: the frame is (int)(animeCnt * speed % length), so with
    /// speed 8 and 4 walk frames, animeCnt 0.3 gives 2.4, frame 2.
    /// </summary>
    public float animeSP_Walk = 8;
    public float animeSP_Jump = 8;
    public float animeSP_Damage = 8;
    public float animeSP_Tubure = 8;
    public float animeSP_Death = 14;
    public float animeSP_Reserve = 8;
    public float animeSP_Attack = 8;
    public float animeSP_Extra = 8;
    /// <summary>
    /// Seconds since the current animation started; HeadDeath resets it to 0 so the crush animation
    /// starts at its first frame.
    /// </summary>
    protected float animeCnt;

    private bool deathFallFlag = false;
    protected bool tubureFlag = false;
    protected bool jumpFlag = false;
    protected float knockbackCnt;
    /// <summary>
    /// Both are set to 0.5 by weaken or slow debuffs in Damage and restored to 1 together by
    /// UpdateState when debuffCnt runs out.
    /// </summary>
    protected float spRate = 1;
    protected float pwRate = 1;

    [HideInInspector]
    public Message.MessageType deathType;
    /// <summary>
    /// Stays false until the first RectMove call, so the first call only arms clamping and does not
    /// move the character.
    /// </summary>
    private bool rectFlag;
    GameObject MoveRect;
    Vector2 MoveRectX;
    Vector2 MoveRectY;
    protected LayerMask layerBlock;
    LayerMask layerHead;
    LayerMask layerTakara;
    LayerMask layerFallBlock;
    LayerMask layerBlockFlashing;
    LayerMask layerBody;
    protected Weapons weapon;
    CapsuleCollider2D capsule;
    protected bool tubureColli = false;
    protected GameObject damageNumObject;
    protected bool knockback = false;
    protected bool stan = false;

    /// <summary>
    /// One timer shared by the weaken, slow and stun debuffs, so a newer debuff overwrites the
    /// remaining time of an older one.
    /// </summary>
    protected float debuffCnt;
    protected GameObject badPower;
    protected GameObject badSpeed;
    protected GameObject badStan;

    protected int additem = 0;
    [HideInInspector]
    public bool isThrough;
    /// <summary>
    /// attackerList and attackerListCnt are parallel lists: the entry at index i in the second is
    /// the time left before attacker i may hit again.
    /// </summary>
    protected List<GameObject> attackerList = new List<GameObject>(); //攻撃喰らった敵リスト
    protected List<float> attackerListCnt = new List<float>();        //攻撃喰らった敵の被攻撃カウントリスト

    private bool _isRendered = false; // 描画状態

    /// <summary>
    /// Subclasses supply the maximum HP; GetHpMax only returns it.
    /// </summary>
    protected virtual float hpMax {
        get;
        set;
    }
    /// <summary>
    /// Caches components and layer masks, stops the body so it starts from zero fall speed, and
    /// forces full opacity.
    /// </summary>
    protected void Init() {
        if (firstDirRight) Turn(true);
        rb2d = GetComponent<Rigidbody2D>();
        MoveRect = GameObject.Find("MoveRect");
        layerHead = LayerMask.GetMask("Head");
        layerBlock = LayerMask.GetMask("Block");
        layerFallBlock = LayerMask.GetMask("FallBlock");
        layerBlockFlashing = LayerMask.GetMask("BlockFlashing");
        layerTakara = LayerMask.GetMask("Takara");
        layerBody = LayerMask.GetMask("Body");
        rb2d.Sleep(); // 物理演算が止まり向こうでは切り替わるたびに落下速度0から始まる
        rb2d.velocity = Vector3.zero;
        rb2dOld = rb2d.velocity;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1); // とりあえず問答無用で描画
        capsule = GetComponent<CapsuleCollider2D>();
    }
    /// <summary>
    /// Passing true mirrors the sprite to negative x scale and sets dir to -1; false restores
    /// positive scale and dir 1. dir is later used as the sign for ground checks, knockback and
    /// bullet facing.
    /// </summary>
    public void Turn(bool left) {        //向き変更
        dirBool = left;
        Vector3 scale = transform.localScale;
        if (left) {
            scale.x = -Mathf.Abs(scale.x);
            transform.localScale = scale;
            dir = -1;
        } else {
            scale.x = Mathf.Abs(scale.x);
            transform.localScale = scale;
            dir = 1;
        }
        if (weapon) weapon.Turn(left);
    }
    /// <summary>
    /// Priority order is death fall, crush, knockback, jump, reserve/action, then walk. The crush
    /// animation plays only once: with speed 8 and 5 frames, after 0.625 s the index reaches 5,
    /// tubureFlag is cleared and Death runs with the type HeadDeath stored.
    /// </summary>
    protected void Anime() {
        // It advances by the fixed timestep, so the timing matches one call per physics step.
        animeCnt += Time.fixedDeltaTime;
        if (deathFallFlag) {
            GetComponent<SpriteRenderer>().sprite = animeDeath[(int)(animeCnt * animeSP_Death % animeDeath.Length)];
        } else if (tubureFlag) {
            if ((int)(animeCnt * animeSP_Tubure) < animeTubure.Length) {
                GetComponent<SpriteRenderer>().sprite = animeTubure[(int)(animeCnt * animeSP_Tubure % animeTubure.Length)];
            } else {
                tubureFlag = false;
                Death(deathType);
            }
        } else if (knockbackCnt > 0) {
            GetComponent<SpriteRenderer>().sprite = animeDamage[(int)(animeCnt * animeSP_Damage % animeDamage.Length)];
        } else if (jumpFlag) {
            GetComponent<SpriteRenderer>().sprite = animeJump[(int)(animeCnt * animeSP_Jump % animeJump.Length)];
        } else if (reserveFlag || actionFlag2) {
            // An empty reserve array leaves the previous sprite on screen instead of failing on a
            // zero-length modulo.
            if (animeReserve.Length > 0) {
                GetComponent<SpriteRenderer>().sprite = animeReserve[(int)(animeCnt * animeSP_Reserve % animeReserve.Length)];
            }
        } else {
            GetComponent<SpriteRenderer>().sprite = animeWalk[(int)(animeCnt * animeSP_Walk % animeWalk.Length)];
        }
    }
    /// <summary>
    /// Casts a vertical line from one unit above to one unit below the pivot, first at wide units
    /// ahead in the facing direction and then the same distance behind. Either hit on a block,
    /// head, treasure, fall-block or flashing-block layer counts as ground; with a capsule 10 wide,
    /// wide is 8.
    /// </summary>
    public bool JumpGroundCheck() {
        float wide = capsule.size.x - 2f;
        LayerMask layer = layerBlock + layerHead + layerTakara + layerFallBlock + layerBlockFlashing;
        bool ret = Physics2D.Linecast(transform.position + transform.up + transform.right * dir * wide, transform.position - transform.up + transform.right * dir * wide, layer);
        if (!ret) {
            // 着地が無ければ足元の反対側も確認
            ret = Physics2D.Linecast(transform.position + transform.up + transform.right * dir * -wide, transform.position - transform.up + transform.right * dir * -wide, layer);
        }
        return ret;
    }
    /// <summary>
    /// Clamps the position to the rectangle bounded by the CharAttach rect markers while
    /// Info.main.rectMoveFlag is set.
    /// </summary>
    public void RectMove() {
        if (rectFlag) {
            if (Info.main.rectMoveFlag) {
                // 場外到達時 DeathFallFallが2段目のif文に対応していないのでifにした
                if (Info.main.isFall) {
                    // During a fall the lower bound is moved 1000 units down, so the character can
                    // drop out of the rectangle and reach the DeathFallEnd threshold.
                    MoveRectY = new Vector2(CharAttach.main.rectDown.transform.position.y - 1000f, CharAttach.main.rectTop.transform.position.y);
                } else {
                    MoveRectY = new Vector2(CharAttach.main.rectDown.transform.position.y, CharAttach.main.rectTop.transform.position.y);
                }
                MoveRectX = new Vector2(CharAttach.main.rectLeft.transform.position.x, CharAttach.main.rectRight.transform.position.x);
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, MoveRectX.x, MoveRectX.y), Mathf.Clamp(transform.position.y, MoveRectY.x, MoveRectY.y), transform.position.z);
            }
        } else {
            rectFlag = true;
        }
    }
    /// <summary>
    /// True only after death and once the character is more than 32 units below the lower rect
    /// marker.
    /// </summary>
    public bool DeathFallEnd() {
        // 場外到達フラグ
        return deathFlag && CharAttach.main.rectDown.transform.position.y - 32f > transform.position.y;
    }
    /// <summary>
    /// Looks for fall blocks at the top of the capsule (capsule height × 2) on both sides, using
    /// short lines from 2 above to 2 below that height. If one is found while standing on ground,
    /// the gap to the lower block decides between shrinking the collider and a crush death.
    /// </summary>
    public void HeadDeath() {
        if (tubureFlag) return;
        if (deathFlag) return;
        float wide = capsule.size.x - 2f;
        float height = capsule.size.y * 2f;
        int headBlocked = 0;
        RaycastHit2D hitinfoL = Physics2D.Linecast(transform.position + Vector3.left * wide + Vector3.up * (height + 2), transform.position + Vector3.left * wide + Vector3.up * (height - 2), layerFallBlock);
        RaycastHit2D hitinfoR = Physics2D.Linecast(transform.position + Vector3.right * wide + Vector3.up * (height + 2), transform.position + Vector3.right * wide + Vector3.up * (height - 2), layerFallBlock);
        if (hitinfoL || hitinfoR) {
            bool isFoot = Physics2D.Linecast(transform.position + transform.up, transform.position - transform.up, layerBlock + layerTakara + layerHead);
            if (isFoot) {
                // Starting value for the minimum search; it is replaced by whichever side hit, so
                // the lower of the two block positions wins.
                float minY = transform.position.y + 100f;
                if (hitinfoL) {
                    minY = hitinfoL.collider.gameObject.transform.position.y;
                }
                if (hitinfoR) {
                    if (minY > hitinfoR.collider.gameObject.transform.position.y) {
                        minY = hitinfoR.collider.gameObject.transform.position.y;
                    }
                }
                // Example: a block 21 units above gives 21/2 - 0.5 = 10, so the collider shrinks
                // to 10x10 and stays vertical; 15 above gives 7, which also switches to
                // horizontal; 2 above gives 0.5, which is a crush death.
                float distance = (minY - transform.position.y) / 2 - 0.5f;
                if (distance >= 1f) {
                    //潰れて小さくなるだけで終わる
                    capsule.size = new Vector2(10f, distance);
                    capsule.offset = new Vector2(0f, distance / 2);
                    if (distance < 10f) capsule.direction = CapsuleDirection2D.Horizontal; // 2D下方向にめり込むようになる
                    tubureColli = true;
                } else {
                    // 潰れて死亡
                    if (knockbackCnt <= 0) {
                        deathType = Message.MessageType.Squash;
                    } else {
                        deathType = Message.MessageType.KnockBackSquash;
                    }
                    tubureFlag = true;
                    animeCnt = 0;
                    DeathKari();
                    if (_isRendered) Sound.Play(13, 4, false);
                }
            }
            // A block overhead is counted even when not grounded, so a shrunken collider is kept
            // until the head is clear.
            headBlocked = 1;
        }
        // Restores the standing 10x14 collider once no fall block is overhead.
        if (headBlocked == 0 && tubureColli) {
            tubureColli = false;
            capsule.size = new Vector2(10f, 14f);
            capsule.offset = new Vector2(0f, 7f);
            capsule.direction = CapsuleDirection2D.Vertical;
        }
    }
    /// <summary>
    /// Uses the frame delta, unlike Anime. (int)(body2Cnt * 6 % 2) flips every 1/6 s, so the sprite
    /// alternates between full and 0.7 alpha.
    /// </summary>
    public void Tenmetu() {
        if (body2Cnt > 0) { // 無敵中
            body2Cnt -= Time.deltaTime;
            if ((int)(body2Cnt * 6 % 2) == 0) {
                // 通常時
                GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            } else {
                // 暗くする
                GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.7f);
            }
            // On expiry the character returns to the Body layer and horizontal knockback speed is
            // zeroed, so sliding stops with the invincibility.
            if (body2Cnt < 0) {
                // 無敵終了
                gameObject.layer = LayerMask.NameToLayer("Body"); // Bodyに戻る
                GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f); // 描画解除
                GetComponent<Rigidbody2D>().velocity = new Vector3(0, GetComponent<Rigidbody2D>().velocity.y, 0); // ノックバック中の場合はリセット
            }
        }
    }
    /// <summary>
    /// Keeps a dying character inside the camera's horizontal view: past either edge it is pushed 2
    /// units back in and its x velocity is pointed inward.
    /// </summary>
    public void DeathFrameHit() {
        Vector2 min = Camera.main.ViewportToWorldPoint(Vector2.zero); // Bottom Left
        Vector2 max = Camera.main.ViewportToWorldPoint(Vector2.one); // Top Right
        if (transform.position.x < min.x) {
            transform.position += Vector3.right * 2;
            rb2d.velocity = new Vector2(Mathf.Abs(rb2d.velocity.x), rb2d.velocity.y); // 反発
        }
        if (transform.position.x > max.x) {
            transform.position += Vector3.left * 2;
            rb2d.velocity = new Vector2(Mathf.Abs(rb2d.velocity.x) * -1, rb2d.velocity.y); // 反発
        }
    }
    /// <summary>
    /// Provisional death used at the start of the crush animation: physics stops and deathFlag is
    /// set, so HeadDeath and GetIsDeath already treat the character as dead. Death later turns
    /// simulation back on and clears deathKari.
    /// </summary>
    public virtual void DeathKari() {
        deathKari = true;
        rb2d.velocity = Vector3.zero; // 落下速度リセット
        rb2d.simulated = false;
        deathFlag = true;
        gameObject.layer = LayerMask.NameToLayer("Default"); // 物理演算をないものにする
        body2Cnt = 0;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1); // 描画解除
    }
    public float GetHpMax() {
        return (hpMax);
    }
    /// <summary>
    /// When the shared timer reaches zero, power, speed and stun are all cleared at once, whichever
    /// debuff set it.
    /// </summary>
    public void UpdateState() {
        if (debuffCnt > 0) {
            debuffCnt -= Time.deltaTime;
            if (debuffCnt <= 0) {
                pwRate = 1;
                spRate = 1;
                stan = false;
            }
        }
    }
    /// <summary>
    /// Walks the lists from the end so removing an entry does not skip the next one; each attacker
    /// can hit again once its 0.4 s entry has counted down.
    /// </summary>
    public void HitListUpdate() { //同時に同じ攻撃を食らわない処理
        if (attackerList == null ) return;

        for (int i = attackerList.Count - 1; i >= 0; i--) {

            attackerListCnt[i] -= Time.deltaTime;

            if (attackerListCnt[i] <= 0) {
                attackerList.Remove(attackerList[i]);
                attackerListCnt.Remove(attackerListCnt[i]);
            }
        }
    }
    /// <summary>
    /// The order is: reject a repeat attacker, record it, skip if invincible, roll the special
    /// effect, subtract HP, face the attacker, play effects, apply knockback, and finally die at
    /// zero HP.
    /// </summary>
    public virtual void Damage(GameObject target, float damage, int type = 0, float knockRate = 1, bool noNockBack = false, int spid = 0, int splv = 0, bool isMuteki = true, float hitDir = 0) {
        float powerRate = 1;
        additem = 0;
        int itemSPID = spid;
        // Random.Range(0, 100) on ints returns 0 to 99, so a spPercent of 30 fires on 30 of 100
        // values; 0 never fires and 100 always fires.
        int spPercent = DataBase.GetSpecialPercent(itemSPID, splv);
        int spValue = DataBase.dataSpecial[itemSPID].value2;
        float delay = 0;
        // Knockback hits extend debuffs by 0.5 s.
        if (!noNockBack) delay = 0.5f; // ブレイブによるノックバック攻撃の時にデバフターンがズレないように1ターン待つ

        if (attackerList != null) { //同時に2Hitは、しないようにする
            foreach (var temp in attackerList) {
                if (temp == target) {
                    return;
                }
            }
        }

        // The attacker is recorded before the invincibility check, so it stays blocked for 0.4 s
        // even when invincibility absorbed the hit.
        attackerList.Add(target);
        attackerListCnt.Add(0.4f);

        if (body2Cnt > 0 && isMuteki) return;

        if (Random.Range(0, 100) < spPercent) {
            switch (DataBase.dataSpecial[itemSPID].effectType) {
                case 1: // 威力形
                    // Doubles this hit only: 7 damage becomes 14, and the number shown and the HP
                    // lost both use the doubled value.
                    powerRate *= 2f;
                    break;
                case 8: // 弱体化
                    pwRate = 0.5f;
                    debuffCnt = DataBase.dataSpecial[itemSPID].effectTime + delay;
                    if (!badPower) {
                        badPower = Instantiate(CharAttach.main.badPower, transform, false);
                        badPower.transform.localPosition += Vector3.up * 16;
                        // The marker is destroyed after the debuff time, and the null check stops
                        // a second marker from stacking while one exists.
                        Destroy(badPower, debuffCnt);
                    }
                    // Message and sound play only when the damaged object is the player character
                    // held by Info.main.pc.
                    if (Info.main.pc.gameObject == this.gameObject) {
                        Info.main.SetMessageSel(Message.MessageType.BadPow);
                        Sound.Play(45, 4, true);
                    }
                    break;
                case 9: // 激鈍化
                        // 同時の場合スレスレでこちらが上書きされる
                    spRate = 0.5f;
                    debuffCnt = DataBase.dataSpecial[itemSPID].effectTime + delay;
                    if (!badSpeed) {
                        badSpeed = Instantiate(CharAttach.main.badSpeed, transform, false);
                        badSpeed.transform.localPosition += Vector3.up * 16;
                        Destroy(badSpeed, debuffCnt);
                    }
                    if (Info.main.pc.gameObject == this.gameObject) {
                        Info.main.SetMessageSel(Message.MessageType.BadSpeed);
                        Sound.Play(45, 4, true);
                    }
                    break;
                case 11: // スタン
                    stan = true;
                    debuffCnt = DataBase.dataSpecial[itemSPID].effectTime + delay;
                    if (!badStan) {
                        badStan = Instantiate(CharAttach.main.badStan, transform, false);
                        badStan.transform.localPosition += Vector3.up * 16;
                        Destroy(badStan, debuffCnt);
                    }
                    if (Info.main.pc.gameObject == this.gameObject) {
                        Info.main.SetMessageSel(Message.MessageType.BadStan);
                        Sound.Play(45, 4, true);
                    }
                    break;
                case 13: // アイテムドロップ
                    // additem is reset to 0 at the start of every call, so it holds the drop value
                    // only from the latest hit.
                    additem = spValue;
                    break;
            }
        }

        if (damageNum != null)
        {
            damageNumObject = Instantiate(damageNum);
            damageNumObject.transform.position = transform.position + Vector3.up * 32;
            damageNumObject.transform.SetParent(transform); // 子オブジェクトに
            damageNumObject.GetComponent<DamageNum>().SetText((int)(damage * powerRate)); // 小数点以下は切り捨て
        }

        // HP is clamped at 0, so a 12-damage hit at 5 HP leaves 0 and triggers death below.
        nextHP = hp - damage * powerRate;
        if (nextHP < 0) nextHP = 0;
        hp = nextHP;
        body2Cnt = mutekiTime;


        // Facing changes on knockback hits and on every lethal hit. With hitDir 0, an attacker to
        // the right gives Turn(true) and dir -1; a negative hitDir turns the same way and a
        // positive one turns the other way.
        if (noNockBack == false || nextHP <= 0) {
            if (hitDir == 0) {
                // 攻撃した相手の方向を向く
                if (target.transform.position.x > transform.position.x) {
                    Turn(true);
                } else {
                    Turn(false);
                }
            } else if (hitDir < 0) Turn(true);
            else Turn(false);
        }

        if (_isRendered) Sound.Play(7, 3, false);
        GameObject hitDirEffect = Instantiate(CharAttach.main.hitDirEffect, transform, false);
        // The effect is placed relative to the character and then unparented, so it stays where
        // the hit happened.
        hitDirEffect.transform.SetParent(null, true); // 受けた側の子 -> 戦っているフィールドの子
        Destroy(hitDirEffect, 1f);
        // The effect's x scale is mirrored from dirBool, the facing just set above.
        if (dirBool) hitDirEffect.transform.localScale = new Vector3(Mathf.Abs(hitDirEffect.transform.localScale.x), hitDirEffect.transform.localScale.y, hitDirEffect.transform.localScale.z);
        else hitDirEffect.transform.localScale = new Vector3(Mathf.Abs(hitDirEffect.transform.localScale.x) * -1, hitDirEffect.transform.localScale.y, hitDirEffect.transform.localScale.z);

        reserveFlag = false;
        actionFlag2 = false;
        // && binds before ||, so knockback happens when neither noNockBack nor isThrough is set,
        // and always on a lethal hit.
        if (noNockBack == false && isThrough == false || nextHP <= 0) {
            knockbackCnt = 0.5f;
            knockback = true;
            print("ノックバック量=" + knockRate + " ノックバック耐性=" + knockSusceptible);
            if (rb2d) {
                // dir was just set away from the attacker, so the push is away from it: dir -1
                // with knockRate 2 gives x = -2 × the base knockback.
                rb2d.velocity = new Vector3(dir * DataBase.baseKnockBackVol * knockRate, DataBase.baseKnockBackVol2, 0); // ノックバック
            } else {
                Debug.LogError("警告 rb2dが無くなった " + name);
            }
        }

        if (nextHP <= 0) {
            if (type == (int)DamageType.TRAP) {
                Death(Message.MessageType.Trap);
            } else {
                Death(Message.MessageType.Kill);
            }
            if (_isRendered) Sound.Play(5, 4, true);
        }

    }
    public bool GetIsDeath() {
        return (deathFlag || deathKari);
    }
    /// <summary>
    /// Kill deaths double the velocity just set by knockback; every other type launches straight up
    /// at 300. The character is lifted 32 units, moved 10 toward the camera on z and put on the
    /// Default layer, and deathFallFlag switches Anime to the death frames.
    /// </summary>
    public virtual void Death (Message.MessageType type = Message.MessageType.Home) {
        deathType = type;
        rb2d.simulated = true;
        rb2d.gravityScale = 1;
        if (deathType != Message.MessageType.Kill) {
            // 落下系は直線的にいくとは限らない
            print("上に飛んで落ちて死亡");
            rb2d.velocity = new Vector3(0, 300, 0);
        } else {
            // おそらく普通に戦って死んだとき
            rb2d.velocity = new Vector3 (rb2d.velocity.x * 2, rb2d.velocity.y * 2, 0);
        }
        deathFlag = true;
        deathKari = false;
        gameObject.layer = LayerMask.NameToLayer("Default"); // 物理演算をないものにする
        transform.position += new Vector3(0, 32, -10); // 飛ばせるように少し浮かせる
        body2Cnt = 0;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1); // 描画解除
        deathFallFlag = true;
    }
    /// <summary>
    /// Reads the weapon's values and the held item's special ID now and hands them to the coroutine
    /// as arguments.
    /// </summary>
    public void BulletSpecial(Weapons w, bool melee, int splv, float damageRate = 1) {
        int itemSPID = ItemList.main.GetItemSPID();
        // collisionの作業が残っているのでCoroutineで分離
        StartCoroutine(BulletSpecial2(damageRate, melee, splv, itemSPID, w.tempBullet, w.transform.parent, w.bulletOffset, w.bulletID, w.myParent,w.dirBool,w.powerMin,w.powerMax,w.knockRate,w.attackBonus));
    }
    /// <summary>
    /// Rolls the special once per attack, then spawns shotCnt bullets, giving bullet i the vertical
    /// offset in velocityAdd[i]. Melee attacks spawn bullets only when the area effect replaced the
    /// bullet, and a bulletID of 0 spawns nothing.
    /// </summary>
    public IEnumerator BulletSpecial2(float damageRate, bool melee, int splv, int itemSPID, Bullet tempBullet, Transform parent, Vector3 bulletOffset, int bulletID, GameObject myParent, bool dirBool, float powerMin,float powerMax,float knockRate, float attackBonus = 1) {
        int shotCnt = 1;
        bool bullet = false;
        float lifeAdd = 0;
        Vector3[] velocityAdd = new Vector3[1];
        velocityAdd[0] = new Vector3(0, 0, 0);
        bool through = false;
        bool wait = false;
        int bound = 0;
        int spPercent = DataBase.GetSpecialPercent(itemSPID, splv);
        int spValue = DataBase.GetSpecialValue(itemSPID, splv);
        if (Random.Range(0, 100) < spPercent) {
            switch (DataBase.dataSpecial[itemSPID].effectType) {
                case 0: // 範囲攻撃
                    // The area effects replace the weapon's bullet with ID 303 and its offset, and
                    // set bullet so that melee weapons fire it too.
                    bulletID = 303;
                    bullet = true;
                    bulletOffset = new Vector3(-8, 8, 0);
                    break;
                case 2: // 射程形
                    lifeAdd = spValue;
                    break;
                case 3: // 散弾形
                    shotCnt = 2;
                    velocityAdd = new Vector3[shotCnt];
                    velocityAdd[0] = new Vector3(0, 30, 0);
                    velocityAdd[1] = new Vector3(0, -30, 0);
                    break;
                case 4: // 散弾形2
                    shotCnt = 3;
                    velocityAdd = new Vector3[shotCnt];
                    velocityAdd[0] = new Vector3(0, 30, 0);
                    velocityAdd[1] = new Vector3(0, 0, 0);
                    velocityAdd[2] = new Vector3(0, -30, 0);
                    break;
                case 5: // 貫通
                    through = true;
                    break;
                case 6: // 二連射形
                    shotCnt = 2;
                    // The burst arrays keep their default zero vectors, so these shots fly
                    // straight and are separated only by the 0.2 s wait.
                    velocityAdd = new Vector3[shotCnt];
                    wait = true;
                    break;
                case 7: // 三連射形
                    shotCnt = 3;
                    velocityAdd = new Vector3[shotCnt];
                    wait = true;
                    break;
                case 10: // 拡散
                          // Only the single-shot element is randomised; the vertical offset is an
                          // integer from -40 to 39.
                          velocityAdd[0] = new Vector3(0, Random.Range(-40, 40), 0);
                    break;
                case 12: // 範囲攻撃+散弾
                    bulletID = 303;
                    bullet = true;
                    bulletOffset = new Vector3(-8, 8, 0);
                    shotCnt = 2;
                    velocityAdd = new Vector3[shotCnt];
                    velocityAdd[0] = new Vector3(0, 30, 0);
                    velocityAdd[1] = new Vector3(0, -30, 0);
                    break;
                case 16:
                    bound = spValue;
                    break;
            }
        }

        if (melee == false || bullet) {
            for (int i = 0; i < shotCnt; i++) {
                if (bulletID != 0) {
                    Bullet shot = Instantiate(tempBullet, parent, false);
                    shot.transform.localPosition += bulletOffset;
                    shot.tempID = bulletID;
                    shot.damageRate = damageRate;              // 威力調整
                    shot.transform.rotation = Quaternion.Euler(0, 0, 0);   // 回転値補正
                    // Bullets face the same way as the character: dir 1 gives Turn(false).
                    if (dir == 1) shot.Turn(false);
                    else shot.Turn(true);
                    shot.SetParent(myParent);
                    shot.transform.SetParent(null, true); // 親は行ったその場でいい
                    shot.SetData(powerMin,powerMax,knockRate,attackBonus);
                    // spValue is a percentage, so 50 adds 0.5 to the bullet's lifeAdd.
                    shot.lifeAdd  = lifeAdd / 100f;      // 射程を%で変更する(第二引き数に100以上の値を指定可能)
                    shot.velocityAdd = velocityAdd[i];
                    shot.through = through;
                    shot.bound = bound;
                    shot.spid = itemSPID;
                    shot.splv = splv;
                    if (wait) yield return new WaitForSeconds(0.2f); // 少し間を空けて射出する
                }
            }
        }
    }

    // Cleared after each frame's scripts and set again when the character is drawn, so the
    // sounds play only for a character drawn in the last frame.
    void LateUpdate() {
        _isRendered = false;
    }

    /// <summary>
    /// Unity calls this for each camera about to draw the object; only a camera tagged like the
    /// main camera counts as drawing it.
    /// </summary>
    void OnWillRenderObject() {
        if (Camera.current.tag == Camera.main.tag) {
            _isRendered = true;
        }
    }

}
