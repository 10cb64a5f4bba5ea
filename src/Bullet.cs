/*
 * Drives one projectile. Start loads its data row by tempID, builds the animation frames, launches
 * the rigidbody and spawns an optional blockHit child. Update counts down its lifetime, cycles
 * frames and, on expiry, explodes or removes it. Damage reaches opponents through Hit, which is
 * called from the trigger relay, from solid collisions and from the explosion's circle cast; only
 * Player-versus-Enemy tag pairs are damaged. tempID, SetParent, Turn and SetData need to be set
 * before Start and the first hit, since Hit reads the parent tag and the power range.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Replaced in SetTempData by a new array with one slot per frame index, so values assigned
    /// here are overwritten before the first frame shows.
    /// </summary>
    public Sprite[] sprite = new Sprite[4];
    /// <summary>
    /// Set by Turn; Start multiplies velocity.x by dir * -1, so the default -1 (also Turn(true))
    /// launches toward +x.
    /// </summary>
    int dir = -1;
    /// <summary>
    /// Seconds until the Destroy scheduled in Start removes the bullet, whatever else happens.
    /// </summary>
    float life = 20.0f;
    /// <summary>
    /// Animation speed in frames per second.
    /// </summary>
    float animeSP = 20f;

    [HideInInspector] public float lifeAdd = 0f;
    public int tempID;
    public Vector3 velocity;
    public GameObject blockHit;
    float animeCnt;
    float lifeRate = 1;
    float powerRate = 1;
    float knockRateBase=1;
    public float damageRate = 1;
    float speedRate = 1;
    float lifeTime = 1;
    bool isAwakeHitCheck;
    bool isFlipNot;
    float attackBonus = 1;
    float knockRate =1;
    /// <summary>
    /// Indexed by bulletEffectID, which comes from the data row's effectType.
    /// </summary>
    public BulletEffect[] bulletEffect;
    public GameObject explosionEffect;
    [HideInInspector] public Vector3 velocityAdd;
    [HideInInspector] public bool through;
    [HideInInspector] public int bound;
    [HideInInspector] public int boundCnt;
    [HideInInspector] public int spid;
    [HideInInspector] public int splv;

    GameObject myParent;
    float lifeCnt;
    bool isHitOK,explosionFlag;
    string myParentTag;

    public int bulletEffectID;
     
    float powerMin, powerMax;

    bool dirBool;

    float boomCnt;
    bool isBoom;

    public LayerMask layerMaskExplosion;

    /// <summary>
    /// Vertical velocity from the last Update, read in OnCollisionEnter2D to let rising bullets
    /// pass Chest objects.
    /// </summary>
    float vy;
    bool destroy;

    void Awake()
    {
        // Requires a parent transform; without one this line throws. The rigidbody stays off until
        // Start has loaded the data.
        myParent = transform.parent.gameObject;
        GetComponent<Rigidbody2D>().simulated = false;
        isAwakeHitCheck = true;
    }
    void SetTempData(DataBase.DataBullet temp)
    {
        int category = temp.category;

        // Defaults kept when the category is outside 0-4, because GetTextureData then leaves them
        // unchanged.
        int textureID = 5;
        int textureW = 4;

        GetTextureData(tempID,ref textureID,ref textureW);
        
        if(temp.flipNotFlag == 1)
        {
            isFlipNot = true;
        }
        else
        {
            isFlipNot = false;
        }
        
        
        


        // Frame index lists; only frameLists[0] is used below. The category must be 0-4, otherwise
        // frameLists stays empty and frameLists[0] throws.
        System.Collections.Generic.List<int[]> frameLists = new System.Collections.Generic.List<int[]>();

        bulletEffectID = temp.effectType;
        // Each case sets frame indices, collider radius and launch velocity. Only category 0 keeps
        // the rigidbody's gravity and launches with an upward component.
        switch (category)
        {
            case 0:
                frameLists.Add(new int[] { 0, 1, 2, 3, 4, 5, 6, 7 }); GetComponent<CircleCollider2D>().radius = 6;

                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                velocity = new Vector3(200, 250, 0);
                break;
            case 1:
                frameLists.Add(new int[] { 0, 1, 2, 3 }); GetComponent<CircleCollider2D>().radius = 2;
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                GetComponent<Rigidbody2D>().gravityScale = 0;

                velocity = new Vector3(200, 0, 0);
                break;
            case 2:
                frameLists.Add(new int[] { 0, 1, 2, 3 }); GetComponent<CircleCollider2D>().radius = 2;
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                GetComponent<Rigidbody2D>().gravityScale = 0;

                velocity = new Vector3(200, 0, 0);
                break;
            case 3:
                frameLists.Add(new int[] { 0, 1, 2, 3, 4, 5, 6, 7 }); GetComponent<CircleCollider2D>().radius = 6;
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                GetComponent<Rigidbody2D>().gravityScale = 0;

                velocity = new Vector3(200, 0, 0);
                break;
            case 4:
                frameLists.Add(new int[] { 0, 1, 2, 3 }); GetComponent<CircleCollider2D>().radius = 2;GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                GetComponent<Rigidbody2D>().gravityScale = 0;

                velocity = new Vector3(200, 0, 0);
                break;
        }

        // Overrides the constraint each case set, so every category ends up rotation-locked.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;

        System.Collections.Generic.List<Sprite[]> spriteLists = new System.Collections.Generic.List<Sprite[]>();
 
        // The same array is assigned to sprite and added to spriteLists, so filling spriteLists[0]
        // fills sprite.
        spriteLists.Add(sprite = new Sprite[frameLists[0].Length]);
        // First frame of this bullet's row in the texture: spriteID rows of textureW frames each.
        // Example: category 1 (textureW 4), spriteID 2 gives rowStart 8 and frames 8 to 11.
        int rowStart = temp.spriteID * textureW;
        for (int i = 0; i < frameLists.Count; i++)
        {
            for (int j = 0; j < frameLists[i].Length; j++)
            {
                spriteLists[i][j] = DataBase.GetSprite(textureID,rowStart + frameLists[i][j]);
            }
        }


        knockRateBase = temp.knockRate;

        powerRate = temp.powerRate;
        speedRate =temp.speedRate;
        lifeRate = temp.lifeRate;
        // Any nonzero value lets SetExplosion run.
        if (temp.explosionFlag == 0)
        {
            explosionFlag = false;
        }
        else {
            explosionFlag = true;
        }
    }

    /// <summary>
    /// Maps a bullet's category to its texture ID and row width; unknown categories leave both ref
    /// values untouched.
    /// </summary>
    static void GetTextureData(int tempID,ref int textureID,ref int textureW)
    {

        DataBase.DataBullet temp = DataBase.dataBullet[tempID];

        switch (temp.category)
        {
            case 0:
                textureID = 5;
                textureW = 8;
                break;
            case 1:
                textureID = 4;
                textureW = 4;
                break;
            case 2:
                textureID = 6;
                textureW = 4;
                break;
            case 3:
                textureID = 7;
                textureW = 8;
                break;
            case 4:
                textureID = 8;
                textureW = 4;
                break;
        }
    }

    /// <summary>
    /// Returns the given frame of bullet tempID's sprite row without needing an instance, using the same
    /// addressing as SetTempData.
    /// </summary>
    public static Sprite GetSpriteBullet(int tempID, int frame)
    {

        DataBase.DataBullet temp = DataBase.dataBullet[tempID];

        int textureID=5;
        int textureW=4;

        GetTextureData(tempID,ref textureID,ref textureW);

        int rowStart = temp.spriteID * textureW;
        return DataBase.GetSprite(textureID, rowStart + frame);
    }

    // Use this for initialization
    void Start()
    {
        isAwakeHitCheck = false;
        // Loading the data here means a tempID assigned right after Instantiate still takes
        // effect.
        SetTempData(DataBase.dataBullet[tempID]);
        if (sprite.Length > 0)
        {
            GetComponent<SpriteRenderer>().sprite = sprite[0];
        }
        //いずれ消えます
        Destroy(gameObject, life);
        // Physics starts only now that velocity, radius and gravity come from the data row.
        GetComponent<Rigidbody2D>().simulated = true;
        if (blockHit)
        {
            // The child copies the body collider's radius and offset so both cover the same area.
            // Its x scale follows the bullet's facing unless isFlipNot is set.
            GameObject blockHitChild = Instantiate(blockHit, transform, false);
            blockHitChild.GetComponent<CircleCollider2D>().radius = GetComponent<CircleCollider2D>().radius;
            blockHitChild.GetComponent<CircleCollider2D>().offset = GetComponent<CircleCollider2D>().offset;

            if (transform.localScale.x > 0|| isFlipNot == true)
            {
                blockHitChild.transform.localScale = new Vector3(Mathf.Abs(blockHitChild.transform.localScale.x) * 1, blockHitChild.transform.localScale.y, blockHitChild.transform.localScale.z);
            }
            else
            {
                blockHitChild.transform.localScale = new Vector3(Mathf.Abs(blockHitChild.transform.localScale.x) * -1, blockHitChild.transform.localScale.y, blockHitChild.transform.localScale.z);
            }
        }

        //位置を進行方向に 
        GetComponent<Rigidbody2D>().velocity = new Vector3(velocity.x * dir * -1 * speedRate, velocity.y, velocity.z) + velocityAdd;

        // Seconds before expiry. Example: lifeTime 1, lifeRate 1.5, lifeAdd 0.5 gives 2.
        lifeCnt = lifeTime * lifeRate + lifeAdd;
        boundCnt = bound;

        if (through)
        {
            // Without the body collider, only trigger contacts reach Hit, and Hit skips waitDelete
            // for through bullets, so they keep flying after a hit.
            GetComponent<CircleCollider2D>().enabled = false;
        }

    }
    /// <summary>
    /// Supplies the Random.Range bounds and multipliers used by Hit; if it is never called, both
    /// bounds stay 0 and every hit deals 0 damage.
    /// </summary>
    public void SetData(float min,float max,float knock,float bonus = 1)
    {
        powerMin = min;
        powerMax = max;
        knockRate = knock;
        attackBonus = bonus;

    }



    // Update is called once per frame
    void Update()
    {

        lifeCnt -= Time.deltaTime;


        // After exploding, each frame recasts the 48-unit circle and passes every overlapping
        // collider to Hit until the 0.4 s Destroy, skipping animation and expiry.
        if (isBoom == true)
        {
            RaycastHit2D[] hits2D = Physics2D.CircleCastAll(transform.position, 48, Vector2.zero, 0.0f, layerMaskExplosion);

            foreach (RaycastHit2D rayHit2D in hits2D)
            {
                Hit(rayHit2D.collider, false);
            }
            return;
        }

        if (lifeCnt < 0 && boundCnt <= 0)
        {
            if (explosionFlag == true)
            {
                if (isBoom == false)
                {
                    SetExplosion();
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
        animeCnt += Time.deltaTime;
        if (sprite.Length > 0)
        {
            // Example: four frames at animeCnt 0.3 gives 0.3 * 20 = 6 and 6 % 4 = 2, so frame 2 is
            // shown.
            GetComponent<SpriteRenderer>().sprite = sprite[(int)(animeCnt * animeSP % sprite.Length)];
        }

        vy = GetComponent<Rigidbody2D>().velocity.y;
        isHitOK = true;
    }

    /// <summary>
    /// Hit compares against this tag; without a call the tag stays null and nothing is damaged.
    /// </summary>
    public void SetParent(GameObject parent)
    {
        myParent = parent;
        myParentTag = myParent.tag;

    }

    public void Turn(bool left)
    {
        dirBool = left;

        if (left == true)
        {
            dir = -1;
        }
        else
        {
            dir = 1;

        }
    }


    /// <summary>
    /// Returns true only on the first call for a bullet whose explosionFlag is set. It spawns a
    /// centre effect plus eight more 32 units away at 45° steps starting straight up: i = 0 gives
    /// (0, 32), and i = 2 gives (32, 0).
    /// </summary>
    public bool SetExplosion()
    {
        if (isBoom == true)
        {
            return false;
        }
        if (explosionFlag == false)
        {
            return false;
        }

        GameObject centreEffect = Instantiate(explosionEffect, transform, false);
        // Spawned at the bullet's position, then detached so it outlives the bullet.
        centreEffect.transform.SetParent(null, true);

        float angleStep = 45;
        float distance = 32;

        for (int i = 0; i < 8; i++)
        {

            Vector3 boomPosition = transform.position;
            boomPosition.x += distance * Mathf.Cos((90 - angleStep * i) * Mathf.Deg2Rad);
            boomPosition.y += distance * Mathf.Sin((90 - angleStep * i) * Mathf.Deg2Rad);

            GameObject ringEffect = Instantiate(explosionEffect, transform, false);
            ringEffect.transform.position = boomPosition;
            ringEffect.transform.SetParent(null, true);
            Destroy(ringEffect, 2);
        }


        Destroy(centreEffect, 2);
        // Immediate damage pass; Update repeats the cast each frame once isBoom is set.
        RaycastHit2D[] hits2D = Physics2D.CircleCastAll(transform.position, 48, Vector2.zero, 0.0f, layerMaskExplosion);

        foreach (RaycastHit2D rayHit2D in hits2D)
        {
            Hit(rayHit2D.collider, false);
        }

        // Hidden at once but kept alive 0.4 s so Update can keep casting.
        GetComponent<SpriteRenderer>().enabled = false;
        Destroy(gameObject, 0.4f);
        isBoom = true;
        return true;
    }

    void Hit(Collider2D collision,bool boom)
    {
        // No damage is dealt while Info.main reports a fade.
        if (Info.main.GetFade() == true)
        {
            return;
        }

        if (myParent == collision.gameObject)
        {
            return;

        }
        if ((collision.gameObject.tag == "Enemy" && myParentTag == "Player") ||
            (collision.gameObject.tag == "Player" && myParentTag == "Enemy"))
        {
            // On a trigger contact, an exploding bullet explodes instead of dealing direct damage,
            // and SetExplosion's cast then hits the target.
            if (boom == true)
            {
                if (SetExplosion())
                {
                    return;
                }
            }
            // Example: a roll of 15 from 10-20, attackBonus 1.2 and the other rates at 1 gives 18.
            float power = UnityEngine.Random.Range(powerMin, powerMax) * attackBonus * powerRate * damageRate;
            float knock = knockRate * knockRateBase;
            print("nokk" + knockRate + " " + knockRateBase);
            // The target must carry a CharBase.
            collision.gameObject.GetComponent<CharBase>().Damage(gameObject,power, 0, knock, false, spid, splv, true, GetComponent<Rigidbody2D>().velocity.x);
            // A bullet with blockHit fades and disappears shortly after a non-through hit.
            if (blockHit)
            {
                if (!through)
                {
                    waitDelete();
                }
            }

            // bulletEffectID must be a valid index into bulletEffect.
            if (bulletEffect[bulletEffectID].bodyHit)
            {
                GameObject effect = Instantiate(bulletEffect[bulletEffectID].bodyHit, transform, false);
                
                if (effect.GetComponent<Weapons>()) effect.GetComponent<Weapons>().SetParent(myParent);
                    
                
                effect.transform.SetParent(null, true);

                Destroy(effect, 1);
                if (!through)
                {
                    waitDelete();
                }

            }
        }

    }

    /// <summary>
    /// Stops physics and Update, makes the sprite half transparent and destroys the bullet 0.25 s
    /// later.
    /// </summary>
    void waitDelete()
    {
        GetComponent<Rigidbody2D>().simulated = false;
        enabled = false;
        Destroy(gameObject, 0.25f);
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (isBoom == true)
        {
            return;
        }

        // Touching a Chest while rising or level has no effect, using vy from the previous Update.
        if(coll.gameObject.tag == "Chest" && vy >= 0)
        {
            return;
        }


        // Destroy is deferred to the end of the frame, so this flag stops further contacts in the
        // same frame from reprocessing.
        if (destroy == true)
        {
            return;
        }
        if (myParent == coll.gameObject)
        {
            return;
        }

        // Each bounce uses up one count and lets physics rebound the bullet.
        if (boundCnt > 0)
        {
            boundCnt--;
            return;
        }

        // This is the bullet's own component; if it explodes, the cast deals the damage, otherwise
        // the collided object is hit directly.
        if (!gameObject.GetComponent<Bullet>().SetExplosion())
        {
            Hit(coll.collider, false);
        }

        // Destruction happens after this frame, so the effect spawning below still runs.
        Destroy(gameObject);
        destroy = true;
        // あたり判定の法線ベクトルを見る。cos(60)≒0.5を閾値とし、真上からの閾値0.5以上ならtrue。

        // 真上からあたっている場合
        if (coll.contacts[0].normal.y > 0.5f)
        {
            // Reached for contacts whose normal points mostly upward.
            if (!bulletEffect[bulletEffectID].breakUpEffect)
            {
                return;
            }
            GameObject effect = Instantiate(bulletEffect[bulletEffectID].breakUpEffect, coll.gameObject.transform, false);
            // The contact point converted into the hit object's local space, then moved one unit
            // toward the camera so the effect draws in front.
            effect.transform.localPosition = coll.transform.InverseTransformPoint(coll.contacts[0].point);
            effect.transform.localPosition += Vector3.back;
            Vector3 bulletScale = transform.lossyScale;
            Vector3 worldScale = effect.transform.lossyScale;
            Vector3 localScale = effect.transform.localScale;
            // Cancels the scale inherited from the hit object and applies the bullet's world
            // scale. Example: parent scale 2 with localScale = 1 gives worldScale = 2, and with
            // bulletScale = 1 the local scale becomes 0.5, so the world size is 1.
            effect.transform.localScale = new Vector3(localScale.x / worldScale.x * bulletScale.x, localScale.y / worldScale.y * bulletScale.y, localScale.z / worldScale.z * bulletScale.z);

            if (effect.GetComponent<Weapons>()) effect.GetComponent<Weapons>().SetParent(myParent);
                
            
            
            Destroy(effect, 1);
        }
        else
        {

            if (!bulletEffect[bulletEffectID].breakSideEffect)
            {
                return;
            }
            // Same placement and scaling as the upward case, for side contacts.
            GameObject effect = Instantiate(bulletEffect[bulletEffectID].breakSideEffect, coll.gameObject.transform, false);
            effect.transform.localPosition = coll.transform.InverseTransformPoint(coll.contacts[0].point);
            Vector3 bulletScale = transform.lossyScale;
            Vector3 worldScale = effect.transform.lossyScale;
            Vector3 localScale = effect.transform.localScale;
            effect.transform.localScale = new Vector3(localScale.x / worldScale.x * bulletScale.x, localScale.y / worldScale.y * bulletScale.y, localScale.z / worldScale.z * bulletScale.z);
            if (effect.GetComponent<Weapons>()) effect.GetComponent<Weapons>().SetParent(myParent);
            effect.transform.localPosition += Vector3.back;
            Destroy(effect, 1);
        }

    }

    /// <summary>
    /// Entry point for child triggers; passing true lets the bullet explode.
    /// </summary>
    public void RelayOnTriggerEnter(Collider2D collision)
    {
        Hit(collision,true);
    }
}
