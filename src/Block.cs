/*
 * Drops a block straight down at sp until a line cast finds ground. It then snaps to a 32-unit
 * grid, bounces along an AnimationCurve, destroys itself and spawns the change prefab in its
 * place. While falling it pauses whenever a FallBlock-layer object is just below. SetID must come
 * before Start so that the chest sprites and the spawned object's ID are correct. SetTempID passes
 * id and log to the new object's component for the block's type. A flashing block first waits for
 * its OneAnime and plays a break effect, plus a sound if a camera drew it.
 */
using UnityEngine;

[DefaultExecutionOrder(300)]
public class Block : MonoBehaviour
{
    private FillIn fillIn;

    public GameObject change;

    public GameObject fallEffect;
    public GameObject dustEffect;

    

    /// <summary>
    /// Selects which component of the spawned object receives id and log; a chest also uses it to
    /// pick a sprite variant.
    /// </summary>
    public enum Type
    {
        stone,
        enemy,
        chest,
        pandora,
        trap,
        mimic,
        empty,
    }

    public Type type;

    Rigidbody2D rb2d;

    public LayerMask layerGround;

    public bool flashing;
    float flashingCnt;

    int typeNum;

    /// <summary>
    /// Index into the DataBase tables for chest data and the character sprite, passed on to the
    /// spawned object; it is 0 unless SetID is called.
    /// </summary>
    private int id;

    AnimationCurve curve;

    Sprite[] flashingSprite = new Sprite[2];

    [HideInInspector]
    public string log;

    public Sprite sprite2;
    public Sprite sprite2_2;
    public Sprite sprite3;
    public Sprite sprite3_2;

    bool fall = true;

    public void SetID(int id)
    {
        this.id = id;
    }


    // Start is called before the first frame update
    void Start()
    {
        // gtype 1 and 2 select alternate sprites; any other value keeps the default one.
        if (type == Type.chest)
        {
            switch (DataBase.dataChest[id].gtype)
            {
                case 1:
                    GetComponent<SpriteRenderer>().sprite = sprite2;
                    break;
                case 2:
                    GetComponent<SpriteRenderer>().sprite = sprite3;
                    break;
            }
        }

        // Bounce curve with flat tangents: height 0 at 0 s, 200 at 0.15 s and 0 again at 0.3 s.
        curve = new AnimationCurve();

        float bounceHeight = 200f;
        float bounceDuration = 0.3f;

        curve.AddKey(new Keyframe(0, 0, 0, 0));

        curve.AddKey(new Keyframe(bounceDuration / 2, bounceHeight, 0, 0));

        curve.AddKey(new Keyframe(bounceDuration, 0, 0, 0));

        rb2d = gameObject.GetComponent<Rigidbody2D>();

        flashingSprite[0] = GetComponent<SpriteRenderer>().sprite;

        flashingSprite[1] = change.GetComponent<SpriteRenderer>().sprite;

        // When the change prefab is an Enemy, the second flashing sprite comes from DataBase by id
        // instead of from the prefab.
        if (flashing && change.GetComponent<Enemy>())
        {
            flashingSprite[1] = DataBase.GetCharSprite(id);
        }

        // (int)x / 32 * 32 truncates toward zero to a multiple of 32, then ±16 and +1 are added,
        // e.g. x 70 gives 64 + 16 + 1 = 81 and x -70 gives -64 - 16 + 1 = -79.
        if (transform.localPosition.x < 0)
        {
            posx = -16 + (int)transform.localPosition.x / 32 * 32 + 1;
        }
        else
        {
            posx = 16 + (int)transform.localPosition.x / 32 * 32 + 1;
        }

        if (fallEffect)
        {
            Instantiate(fallEffect, transform, false);
        }

        fallPosY0 = transform.localPosition.y;
    }
    float fallCnt;
    /// <summary>
    /// Negative so that Vector3.up * sp points downward.
    /// </summary>
    public float sp = -100f;
    float fallPosY0;
    float boundMaxFrame = 0.3f;
    /// <summary>
    /// Multiplies the current speed, so repeated calls compound, e.g. -100 times 0.5 twice gives
    /// -25.
    /// </summary>
    public void SetFallSPRatio(float ratio)
    {
        sp *= ratio;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetXpos()
    {
        transform.localPosition = new Vector3(posx, transform.localPosition.y, 1);
    }
    bool _isRendered = false;


    private void FixedUpdate()
    {
        // Any drift off the snapped column is undone every physics step and on every collision.
        if (!Mathf.Approximately(posx, transform.localPosition.x))
        {
            SetXpos();
        }

        if (fall)
        {
            // The ground cast runs from 16 units above the pivot to 1 unit below it, along local
            // up.
            var p0 = transform.position + transform.up * 16;
            var p1 = transform.position - transform.up * 1;

            Debug.DrawRay(p0, (p1 - p0), Color.red);
            LayerMask layerMask = LayerMask.GetMask("FallBlock");

            // A FallBlock collider 1 to 2 units below halts the block for this step without ending
            // the fall, so it resumes once that collider moves away.
            RaycastHit2D hit = Physics2D.Linecast(transform.position - transform.up, transform.position - transform.up * 2, layerMask);

            if (hit.collider != null)
            {
                print(hit.collider.gameObject.name + " " + name);
                rb2d.velocity = Vector3.zero;
            }
            else
            {
                rb2d.velocity = Vector3.up * sp;
            }

            var groundHit = Physics2D.Linecast(p0, p1, layerGround);
            // A hit on this block's own collider does not count as ground.
            if (groundHit.collider != null && groundHit.collider.gameObject != gameObject)
            {
                rb2d.velocity = Vector3.zero;
                fall = false;
                bound = true;
                // E.g. y 50 gives 66, then 66 / 32 = 2, so posy is 64 + offsetY; y -50 gives -34,
                // then -34 / 32 = -1 and one step lower is -2, so posy is -64 + offsetY.
                posy = (int)gameObject.transform.position.y + 16;

                if (posy < 0)
                {
                    posy = posy / 32 - 1;
                }
                else
                {
                    posy = posy / 32;
                }

                posy = posy * 32 + FillIn.main.offsetY;

                gameObject.transform.position = new Vector3(
                    gameObject.transform.position.x, posy, gameObject.transform.position.z);

                if (dustEffect)
                {
                    var effect = Instantiate(dustEffect, transform, false);
                    // Unparented so the dust outlives the block; it is destroyed after the
                    // particle duration plus the start lifetime.
                    effect.transform.SetParent(null, true);
                    float destroyTime = effect.GetComponent<ParticleSystem>().main.duration + effect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier;
                    Destroy(effect, destroyTime);
                }
            }
        }

        if (bound)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed time step.
            boundCnt += Time.deltaTime;
            if (boundCnt < boundMaxFrame)
            {
                curvePosOld = curvePos;
                curvePos = curve.Evaluate(boundCnt);

                // For one step, the velocity is the change in curve height since the previous
                // step.
                rb2d.velocity = Vector3.up * (curvePos - curvePosOld);
            }
            else
            {
                rb2d.velocity = Vector3.zero;
                changeFlag = true;
                bound = false;
                // Snaps back to the grid row after the bounce; changeFlag triggers the replacement
                // later in this same step.
                gameObject.transform.position = new Vector3(
                    gameObject.transform.position.x, posy, gameObject.transform.position.z);
            }
        }

        if (changeFlag)
        {
            if (flashing)
            {
                flashingCnt += Time.deltaTime;

                if (GetComponent<OneAnime>())
                {
                    GetComponent<OneAnime>().play = true;
                    // Destroy is deferred until the end of the frame, so NewObject and the effect
                    // below can still use this transform.
                    if (GetComponent<OneAnime>().finish)
                    {
                        Destroy(gameObject);
                        NewObject();
                        var effect = Instantiate(CharAttach.main.blockBreakEffect, transform, false);
                        float destroyTime = effect.GetComponent<ParticleSystem>().main.duration + effect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier;
                        Destroy(effect, destroyTime);
                        effect.transform.SetParent(null, true);
                        if (_isRendered)
                        {
                            Sound.Play(33, 4, true);
                        }

                    }
                }
            }
            else
            {
                Destroy(gameObject);
                NewObject();
            }
        }

        // Cleared each physics step and set again by OnWillRenderObject when a camera with the
        // main camera's tag draws the block, so the break sound plays only for a block drawn since
        // the last step.
        _isRendered = false;
    }

    void OnWillRenderObject()
    {
        if (Camera.current.tag == Camera.main.tag)
            _isRendered = true;
    }

    void NewObject()
    {
        // Spawned at this block's world position with no rotation.
        GameObject obj = Instantiate(change, gameObject.transform.position, Quaternion.identity);

        SetTempID(id, type, obj, log);

        if (type == Type.chest)
        {
            switch (DataBase.dataChest[id].gtype)
            {
                case 1:
                    obj.GetComponent<Chest>().SetSprite(sprite2, sprite2_2);
                    break;
                case 2:
                    obj.GetComponent<Chest>().SetSprite(sprite3, sprite3_2);
                    break;
            }
        }
    }

    /// <summary>
    /// obj must carry the component that matches type: Enemy, Chest (for chest and pandora),
    /// RatioDamage (log only) or Mimic (id as its enemy ID); stone sets nothing.
    /// </summary>
    public static void SetTempID(int id, Type type, GameObject obj, string log)
    {
        if (type == Block.Type.enemy)
        {
            obj.GetComponent<Enemy>().tempID = id;
            obj.GetComponent<Enemy>().log = log;
        }

        if (type == Block.Type.chest || type == Block.Type.pandora)
        {
            obj.GetComponent<Chest>().tempID = id;
            obj.GetComponent<Chest>().log = log;
        }

        if (type == Block.Type.trap)
        {
            obj.GetComponent<RatioDamage>().log = log;
        }

        if (type == Block.Type.mimic)
        {
            obj.GetComponent<Mimic>().tempEnemyID = id;
            obj.GetComponent<Mimic>().log = log;
        }
    }

    float curvePos;

    float curvePosOld;

    float boundCnt;

    bool bound = false;

    int posy;

    bool changeFlag;



    private float posx;

    /// <summary>
    /// Any collision re-snaps x to the block's column.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        SetXpos();
    }
}
