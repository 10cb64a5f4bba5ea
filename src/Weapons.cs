/*
 * A spawned attack object plays a short swing or cast animation and moves a damage collider or its
 * own position along it. It fires one bullet through Info.main.pc.BulletSpecial and then destroys
 * itself. SetTempID sets type, sprites, offsets and frame counts from DataBase.dataItem; SetPower2
 * replaces power, speed and knockback with computed values; Turn sets the facing. Start and Update
 * then use those values. The current frame is floor(animeCnt * animeSP), and it drives sprite
 * choice, collider angle, bullet timing and the finish.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 武器
/// </summary>
public class Weapons : MonoBehaviour
{
    public enum type
    {
        //近接
        Melee,
        //投擲
        Throw,
        //遠距離
        Bow,
        //魔術
        Magic,
        //魔術２
        Magic2,
        //投擲
        Throw2,
    }
    public float basePowerMin = 5;
    public float basePowerMax = 8;
    /// <summary>
    /// Animation frames per second equal baseAttackSP times DataBase.baseWeaponSP; Awake raises any
    /// value at or below 0.1 to 0.1.
    /// </summary>
    public float baseAttackSP = 0.1f;
    public float knockRate = 1;
    //当たり判定であるが体にあたらないように半径が大きくならないようにする
    public float colliderDis = 15f;

    [HideInInspector]
    public int spid;
    public int tempID;
    public type weaponType;

    /// <summary>
    /// When set, the finish frame count is doubled, so the sprite cycle plays twice before the
    /// weapon ends.
    /// </summary>
    public bool dir90;
    public bool noHit;
    public Sprite[] sprite = new Sprite[4];


    public float bodyDis;
    public int addBulletFrame;

    int splv;
    [HideInInspector]
    public Vector3 bulletOffset;
    public SpriteRenderer swordEffectRenderer;
    public Sprite[] swordEffectSprites;
    public Sprite[] magic2Sprites;
    public Sprite[] magicEffectSprites;
    public Vector3 offset;
    public Bullet tempBullet;

    [HideInInspector]
    public int bulletID;
    [HideInInspector]
    public GameObject myParent;

    private StringLocalize weaponName;
    private StringLocalize weaponText;

    [HideInInspector]
    public float attackBonus = 1;
    [HideInInspector]
    public float powerMin;
    [HideInInspector]
    public float powerMax;
    private int itemKnock;
    private Vector3 swordEffectAngles;
    private int weaponSpriteID;
    float ang;
    bool isFinish;

    float powerRate = 1;
    string myParentTag;
    bool firing = true;

    float animeSP;
    float animeCnt;
    int itemNum;
    /// <summary>
    /// Facing sign: -1 for left (the default), 1 for right. It mirrors offset x and the swing
    /// rotation.
    /// </summary>
    int dir = -1;

    [HideInInspector]
    public bool dirBool;

    public void SetNum(int num)
    {
        itemNum = num;
    }

    public string GetText()
    {
        return weaponText.GetText();
    }

    public string GetName()
    {
        return weaponName.GetText();
    }

    void Awake()
    {
        //最低基本速度を決めておく
        if (baseAttackSP <= 0.1f)
        {
            baseAttackSP = 0.1f;
        }

        animeSP = baseAttackSP * DataBase.baseWeaponSP;

        // myParentTag stays empty until SetParent runs, and OnTriggerEnter2D compares that tag, so
        // trigger damage needs SetParent.
        myParent = transform.parent.gameObject;
        powerMin = basePowerMin;
        powerMax = basePowerMax;

        if (weaponType == type.Melee)
        {
            swordEffectRenderer.gameObject.SetActive(true);
        }
        else
        {
            swordEffectRenderer.gameObject.SetActive(false);
        }
        swordEffectAngles = swordEffectRenderer.gameObject.transform.localRotation.eulerAngles;
    }

    public void SetTempID(int id)
    {
        tempID = id;
        DataBase.DataItem data = DataBase.dataItem[tempID];
        weaponType = (type)System.Enum.ToObject(typeof(type), data.weaponType);
        powerMin = data.powerMin;
        powerMax = data.powerMax;
        baseAttackSP = data.spRate;
        knockRate = data.knockBackRate;
        bodyDis = 0;

        // Bows sit diagonally at (16,16) with the collider centred; other types sit above at
        // (0,16) with the collider 15 units out and a doubled frame count.
        if (weaponType == type.Bow)
        {
            dir90 = false;
            offset = new Vector3(16, 16, 0);
            colliderDis = 0;
        }
        else
        {
            dir90 = true;
            offset = new Vector3(0, 16, 0);
            colliderDis = 15;
        }

        // Each listed ranged or magic type turns noHit on and takes its bullet spawn offset from
        // DataBase; only the default branch, which covers Melee, keeps trigger damage.
        switch (weaponType)
        {
            case type.Magic:
                noHit = true;
                bulletOffset = DataBase.baseBulletMagic;
                break;
            case type.Magic2:
                noHit = true;
                bulletOffset = DataBase.baseBulletMagic2;
                break;
            case type.Throw2:
                noHit = true;
                bulletOffset = DataBase.baseBulletThrow2;
                break;
            case type.Throw:
                noHit = true;
                bulletOffset = DataBase.baseBulletThrow;
                break;
            case type.Bow:
                noHit = true;
                bulletOffset = DataBase.baseBulletBow;
                break;
            default:
                noHit = false;
                bulletOffset = new Vector3(0f, 0f, 0f);
                break;
        }

        int spriteCategory = 2;
        //弾と同じ見た目使用する武器じゃない
        if (data.weaponSpriteID == -1)
        {
            // Weapons drawn with their bullet's look get no collider radius, an 8-unit body
            // distance used to place the sprite, and no doubled cycle.
            colliderDis = 0f;
            bodyDis = 8f;
            dir90 = false;

            if (weaponType == type.Magic2)
            {
                offset = bulletOffset;
                sprite = new Sprite[4];
                for (int i = 0; i < sprite.Length; i++)
                {
                    sprite[i] = magic2Sprites[i];
                }
            }
            else
            {
                offset = new Vector3(8, 16, 0);
                sprite = new Sprite[6];

                for (int i = 0; i < sprite.Length; i++)
                {
                    // i / 2 repeats each bullet frame twice: frames 0,0,1,1,2,2.
                    sprite[i] = Bullet.GetSpriteBullet(data.bulletID, i / 2);
                }
            }


            // The bullet fires on the same frame the weapon finishes: frame 4 for Magic2 and frame
            // 6 for the others.
            addBulletFrame = sprite.Length;
        }
        else    //通常の武器
        {

            List<int[]> numbers = new List<int[]>();
            // Bows have 5 frames in sprite category 3 and fire at frame 3. Other types have 4
            // frames in category 2 and fire at frame 7, inside the 8 frames that dir90 gives.
            switch (weaponType)
            {
                default:
                    addBulletFrame = 7;
                    numbers.Add(new int[] { 0, 1, 2, 3 });
                    break;
                case type.Bow:
                    numbers.Add(new int[] { 0, 1, 2, 3, 4 });
                    spriteCategory = 3;
                    addBulletFrame = 3;
                    break;
            }

            List<Sprite[]> sprites = new List<Sprite[]>();
            // The list entry and sprite are the same array, so the loop below fills sprite.
            sprites.Add(sprite = new Sprite[numbers[0].Length]);

            // Each sprite ID owns a consecutive row: ID 3 with 4 frames reads sprites 12 to 15.
            int rowStart = data.weaponSpriteID * numbers[0].Length;
            for (int i = 0; i < numbers.Count; i++)
            {
                for (int j = 0; j < numbers[i].Length; j++)
                {
                    sprites[i][j] = DataBase.GetSprite(spriteCategory, rowStart + numbers[i][j]);
                }
            }
        }
        bulletID = data.bulletID;
        weaponSpriteID = data.weaponSpriteID;
        bulletOffset = new Vector3(bulletOffset.x * -1f, bulletOffset.y, bulletOffset.z);


        GetComponent<SpriteRenderer>().enabled = false;
    }
    public void SetPower2(int min, int max, int itemSp, int knock, int power, float bonusRate)
    {

        int weaponMin = 0;
        int weaponMax = 0;
        float speed = 100;
        float knockback = 100;

        // GetWeaponPower fills the ref values as percentages. Speed 150 gives 1.5 times
        // baseWeaponSP frames per second, and knockback 80 gives a rate of 0.8.
        DataBase.GetWeaponPower(tempID, min, max, itemSp, knock, ref weaponMin, ref weaponMax, ref speed, ref knockback);
        attackBonus = bonusRate;
        //攻撃速度計算、１０倍で設定しておく
        animeSP = speed / 100 * DataBase.baseWeaponSP;

        knockRate = knockback / 100;
        // +power　は　秤PC
        powerMin = weaponMin + power;
        powerMax = weaponMax + power;
        log = "武器＋PCの力=" + powerMin + "～" + powerMax + ":animeSP=" + animeSP + ":knockRate=" + knockRate;
    }
    public static string log = string.Empty;
    // Use this for initialization
    void Start()
    {
        // With dir -1 (left) the x offset is added; with dir 1 it is subtracted.
        transform.position = transform.position + new Vector3(offset.x * dir * -1f, offset.y, offset.z);
        GetComponent<SpriteRenderer>().enabled = true;

        if (sprite.Length > 0)
        {
            GetComponent<SpriteRenderer>().sprite = sprite[0];
        }
        SetAnimePos();

        spid = ItemList.main.GetItemSPID();
        splv = ItemList.main.GetItemSPLV();



    }

    void SetAnimePos()
    {

        int spriteLength = sprite.Length;
        if (dir90)
        {
            spriteLength *= 2;
        }

        if (sprite.Length > 0)
        {
            // The sprite index wraps with modulo, so a doubled frame count shows the sprites
            // twice.
            GetComponent<SpriteRenderer>().sprite = sprite[((int)(animeCnt * animeSP) % sprite.Length)];
        }


        if (weaponType != type.Bow)
        {
            //スプライト画像を見る処理
            ang = (int)((animeCnt * animeSP) % sprite.Length) * 22.5f;

            Vector3 colliderOffset = Vector2.zero;

            colliderOffset.x +=
                Mathf.Sin(Mathf.Deg2Rad * (45 - ang))
                * colliderDis;
            colliderOffset.y +=
                Mathf.Cos(Mathf.Deg2Rad * (45 - ang))
                * colliderDis;

            GetComponent<CircleCollider2D>().offset = colliderOffset;

            // bodyDis extends the same direction for placing bullet-look weapons; the collider
            // offset is already set.
            colliderOffset.x +=
              Mathf.Sin(Mathf.Deg2Rad * (45 - ang))
              * bodyDis;
            colliderOffset.y +=
                Mathf.Cos(Mathf.Deg2Rad * (45 - ang))
                * bodyDis;


            if (weaponSpriteID != -1)
            {
                //3まで１か所
                if ((int)(animeCnt * animeSP) >= 4)
                {
                    //4でソード振るい
                    transform.rotation = Quaternion.Euler(0, 0, 90 * dir);
                }
            }
            else
            {
                //弾
                if (weaponType == type.Magic2)
                {
                    // Magic2 sits at twice the offset from the owner and does not follow the swing
                    // circle.
                    transform.position = myParent.transform.position + new Vector3(offset.x * dir * -1f, offset.y, offset.z) * 2f;
                }
                else
                {
                    transform.position = myParent.transform.position + new Vector3(offset.x * dir * -1f, offset.y, offset.z);
                    // Other bullet-look weapons circle the owner at colliderDis plus bodyDis,
                    // which SetTempID makes 0 plus 8.
                    transform.localPosition += colliderOffset;
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (isFinish)
        {
            return;
        }
        int spriteLength = sprite.Length;
        if (dir90)
        {
            spriteLength *= 2;
        }
        SetAnimePos();
        animeCnt += Time.deltaTime;

        // firing is cleared after the call, so a weapon fires exactly one bullet.
        if (firing)
        {
            if ((int)(animeCnt * animeSP) >= addBulletFrame)
            {
                Info.main.pc.BulletSpecial(
                    this, weaponType == type.Melee,
                    ItemList.main.GetItemSPLV(), attackBonus);
                firing = false;
            }
        }

        // Once finished, isFinish stops all later updates. Melee, Bow and Magic stay 0.15 seconds
        // longer so their last frame or effect still shows.
        if ((int)(animeCnt * animeSP) >= spriteLength)
        {
            if (weaponType == type.Melee || weaponType == type.Bow || weaponType == type.Magic)
            {
                Destroy(gameObject, 0.15f);
            }
            else
            {
                Destroy(gameObject, 0f);
            }

            isFinish = true;

        }

        if (weaponType == type.Melee)
        {
            swordEffectRenderer.enabled = true;
            // Frames 0 to 8 index the slash sprites, so swordEffectSprites needs at least 9
            // entries. World rotation is reset each frame so the slash ignores the weapon's own
            // rotation.
            int i = (int)(animeCnt * animeSP) % 9;
            swordEffectRenderer.sprite = swordEffectSprites[i];
            swordEffectRenderer.transform.rotation = Quaternion.Euler(0, 0, 0);
            if (isFinish)
            {
                Destroy(swordEffectRenderer.gameObject, 0.1f);
            }
        }

        if (weaponType == type.Magic)
        {
            if ((int)(animeCnt * animeSP) >= 4)
            {
                swordEffectRenderer.sortingOrder = 402;
                //魔術専用
                swordEffectRenderer.enabled = true;
                // From frame 4 the magic effect steps through 5 sprites: frame 4 shows sprite 0,
                // and frame 9 wraps back to 0.
                int i = (((int)(animeCnt * animeSP)) - 4) % 5;
                swordEffectRenderer.sprite = magicEffectSprites[i];
                swordEffectRenderer.transform.rotation = Quaternion.Euler(0, 0, 0);
                if (isFinish)
                {
                    Destroy(swordEffectRenderer.gameObject, 0.1f);
                }
            }


        }

    }

    void SetData(float min, float max, float knock, float bonus)
    {
        powerMin = min;
        powerMax = max;
        knockRate = knock;
        attackBonus = bonus;
    }


    public void SetParent(GameObject parent)
    {
        myParent = parent;
        myParentTag = myParent.tag;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (Info.main.GetFade()) return;
        if (noHit) return;
        if (myParent == collision.gameObject)
        {
            return;
        }


        // Damage only crosses sides: a Player-owned weapon hits Enemy objects, and an Enemy-owned
        // weapon hits the Player.
        if ((collision.gameObject.tag == "Enemy" && myParentTag == "Player")
            || (collision.gameObject.tag == "Player" && myParentTag == "Enemy"))
        {
            // Random.Range with floats includes both ends, and attackBonus scales the roll.
            float power = Random.Range(powerMin, powerMax) * attackBonus;
            float knock = knockRate;

            float hitDir = 0;
            if (myParent)
            {
                // Positive when the target is right of the owner; stays 0 without an owner.
                hitDir = collision.gameObject.transform.position.x - myParent.transform.position.x;
            }

            collision.gameObject.GetComponent<CharBase>().Damage(
                gameObject,
                power,
                0,
                knock,
                false, spid, splv,
                isMuteki: true,
                hitDir: hitDir);
        }
    }


    public void Turn(bool left)
    {
        // dir is read by Start and each SetAnimePos, so a call changes placement and rotation from
        // the next frame.
        dirBool = left;
        if (left)
        {
            dir = -1;
        }
        else
        {
            dir = 1;

        }
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
    }
}
