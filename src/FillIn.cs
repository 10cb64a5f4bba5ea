/*
 * Builds each floor of the tower and raises the game by one floor once the top row is full.
 * SetData copies row heights and widths from DataBase.dataStage into floorLV and sideMax, and
 * setting the static Floor recomputes elevation and intervalY through main, so main must be
 * assigned first. Each physics step FixedUpdate line-casts every column, marks full ones on the
 * FallBlock, and starts a fill sequence when a cast across the top row finds at least GetSideMax
 * blocks and no counted block sits above. The fill clears and rebuilds one row every 1.5 seconds;
 * after intervalY+1 rows it raises Floor, saves, restarts spawning and lerps the camera up over
 * two seconds, then removes what lies below. Three background copies follow the camera in 320-unit
 * steps and can blink to a pandora sprite.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs before default-order scripts, so main and Floor are ready before other Awake and Start
/// methods read them.
/// </summary>
[DefaultExecutionOrder(-1)]
public class FillIn : MonoBehaviour
{
    /// <summary>
    /// From fromFloor upward, a floor is intervalY rows tall.
    /// </summary>
    [System.Serializable]
    public class FloorLV
    {
        public int fromFloor;
        public int intervalY;
    }

    /// <summary>
    /// From fromFloor upward, a row needs sideMax hits to count as full.
    /// </summary>
    [System.Serializable]
    public class floorSideMax
    {
        public int fromFloor;
        public int sideMax = 8;
    }

    /// <summary>
    /// Camera z, recorded each tower physics step.
    /// </summary>
    public static float oldZ = -909f;
    public GameObject backObj;
    public Sprite backPandoraSprite;

    /// <summary>
    /// Three background copies placed 320 units apart.
    /// </summary>
    private GameObject[] back = new GameObject[3];
    private Sprite backSprite;
    /// <summary>
    /// Start positions of the backgrounds, which the camera offset is added to.
    /// </summary>
    private Vector3[] backPos = new Vector3[3];


    public FallBlock fall;
    public FloorLV[] floorLV;

    public floorSideMax[] sideMax;

    public GameObject cam;
    public LayerMask layerHit;
    public LayerMask layerHitY;
    public LayerMask layerDelete;
    public GameObject obj;
    public GameObject sprite;
    public int startFloor;
    /// <summary>
    /// Row count of the current floor, cached whenever Floor is set.
    /// </summary>
    public static int intervalY;
    /// <summary>
    /// Backing value of Floor; writing it directly skips the elevation and intervalY refresh.
    /// </summary>
    public static int f;

    /// <summary>
    /// Static, so startFloor is applied only on the first Awake of a run; later loads keep the
    /// current Floor.
    /// </summary>
    private static bool firstLoad;
    public static FillIn main;
    /// <summary>
    /// Height of the current floor's base: the sum of GetIntervalY(i) * interval over every lower
    /// floor.
    /// </summary>
    public static float elevation;
    /// <summary>
    /// Number of columns scanned and filled, each interval units apart.
    /// </summary>
    public int intervalX = 32;
    public int interval = 16;
    /// <summary>
    /// Index of the row being filled, counted from 0 up to intervalY.
    /// </summary>
    private int ume;
    /// <summary>
    /// Time left in the current row's 1.5-second cycle.
    /// </summary>
    private float umeCnt;
    /// <summary>
    /// True while the row-by-row fill runs; the column scan pauses meanwhile.
    /// </summary>
    private bool umeFlag;
    /// <summary>
    /// Allows the current row to be cleared and rebuilt only once per cycle.
    /// </summary>
    private bool delete;
    /// <summary>
    /// True while the camera rises to the new floor.
    /// </summary>
    private bool camFlag;
    private float camCnt;
    private float camPosOld;
    private float camPosNew;
    private int offsetX;

    [HideInInspector] public int offsetY;
    private bool tenmetu;
    private float tenmetuCnt;
    /// <summary>
    /// Sprite swaps per second; 8 gives a swap every 0.125 seconds.
    /// </summary>
    public int tenmetuSP = 8;
    /// <summary>
    /// Seconds the blink lasts before the normal sprite is restored.
    /// </summary>
    public int tenmetuTime = 1;

    private Vector3 rayFrom;
    private Vector3 rayTo;

    private float lastCamZ = -888f;
    private float testCamY;
    /// <summary>
    /// World position of the last block placed by UmeBlock; finalOld keeps it for the clean-up area
    /// after the camera rise.
    /// </summary>
    private Vector2 final;
    private Vector2 finalOld;


    /// <summary>
    /// The setter calls through main and recomputes elevation and intervalY from the tables.
    /// </summary>
    public static int Floor
    {
        get => f;
        set
        {
            f = value;
            elevation = main.GetElevation();
            intervalY = main.GetIntervalY();
        }
    }

    public static void DataInit()
    {
        Floor = 0;
    }

    /// <summary>
    /// -1 means the current Floor. Example: interval 16 with floors 0 and 1 of 5 rows each gives
    /// 160 at floor 2.
    /// </summary>
    public float GetElevation(int floor = -1)
    {
        float height = 0;
        int f;
        f = Floor;
        if (floor != -1) f = floor;
        for (var i = 0; i < f; i++) height += GetIntervalY(i) * interval;

        return height;
    }

    /// <summary>
    /// The last entry in array order whose fromFloor is at or below the floor wins, so with
    /// ascending fromFloor it is the highest one that applies; 0 is returned if none matches.
    /// </summary>
    public int GetIntervalY(int floor = -1)
    {
        int f;
        f = Floor;
        if (floor != -1) f = floor;
        var interval = 0;
        var index = 0;
        for (var i = 0; i < floorLV.Length; i++)
            if (f >= floorLV[i].fromFloor)
            {
                interval = floorLV[i].intervalY;
                index = i;
            }

        return interval;
    }

    /// <summary>
    /// Uses the same last-matching-entry rule as GetIntervalY, returning 0 when no entry matches.
    /// </summary>
    public int GetSideMax(int floor = -1)
    {
        int f;
        f = Floor;
        if (floor != -1) f = floor;
        var max = 0;
        for (var i = 0; i < sideMax.Length; i++)
            if (f >= sideMax[i].fromFloor)
                max = sideMax[i].sideMax;

        return max;
    }

    /// <summary>
    /// Moves the camera's y to elevation and keeps its x and z.
    /// </summary>
    public void InitCamera()
    {
        print("Awake FillIn");
        print("カメラY座標" + elevation);
        print("カメラZ座標" + cam.transform.localPosition.z);
        cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, elevation,
            cam.transform.localPosition.z);
    }

    private void SetData()
    {
        // Each dataStage key is used as an array index, so the keys must run from 0 to Count-1.
        floorLV = new FloorLV[DataBase.dataStage.Count];
        sideMax = new floorSideMax[DataBase.dataStage.Count];
        foreach (var temp in DataBase.dataStage)
        {
            var d = temp.Key;
            floorLV[d] = new FloorLV
            {
                fromFloor = DataBase.dataStage[d].floorMin,
                intervalY = DataBase.dataStage[d].stackY
            };
            sideMax[d] = new floorSideMax
            {
                fromFloor = DataBase.dataStage[d].floorMin,
                sideMax = DataBase.dataStage[d].stackX
            };
        }
    }

    private void Awake()
    {
        // main is set before the Floor setter below, which calls through it.
        main = this;

        SetData();

        if (!firstLoad)
        {
            firstLoad = true;
            Floor = startFloor;
        }

        // Only this object's position matters, so its sprite is hidden.
        GetComponent<SpriteRenderer>().enabled = false;
    }

    private void Start()
    {
        back[0] = Instantiate(backObj);
        back[0].transform.parent = transform.parent;
        // The three backgrounds start at y -24, 296 and 616, which is 320 apart.
        back[0].transform.localPosition = new Vector3(127f, -24f, 50f);
        back[1] = Instantiate(backObj);
        back[1].transform.parent = transform.parent;
        back[1].transform.localPosition = new Vector3(127f, 296f, 50f);
        back[2] = Instantiate(backObj);
        back[2].transform.parent = transform.parent;
        back[2].transform.localPosition = new Vector3(127f, 616f, 50f);
        backPos[0] = back[0].transform.localPosition;
        backPos[1] = back[1].transform.localPosition;
        backPos[2] = back[2].transform.localPosition;
        offsetX = (int) transform.localPosition.x / 32;
        offsetY = (int) transform.localPosition.y % 32;
        print("offsetXoffsetX" + offsetX);
        print("offsetXoffsety" + offsetY);
        print("offsetXoffsety" + transform.localPosition.y);
        // Each background rises by the camera y rounded toward zero to a multiple of 320. Example:
        // camera y 700 gives +640.
        back[0].transform.localPosition = backPos[0] +
                                          (Vector3.up * (int) (cam.transform.localPosition.y / 320) *
                                           320);
        back[1].transform.localPosition = backPos[1] +
                                          (Vector3.up * (int) (cam.transform.localPosition.y / 320) *
                                           320);
        back[2].transform.localPosition = backPos[2] +
                                          (Vector3.up * (int) (cam.transform.localPosition.y / 320) *
                                           320);

        // Backgrounds are hidden in the fall and boss places.
        if (Info.main.place == Info.Place.fall || Info.main.place == Info.Place.boss)
        {
            back[0].SetActive(false);
            back[1].SetActive(false);
            back[2].SetActive(false);
        }

        ume = 0;
        Info.main.SetF(Floor);

        // Keeps the first background's sprite so a blink can restore it.
        foreach (var background in back)
        {
            backSprite = background.GetComponent<SpriteRenderer>().sprite;
            break;
        }
    }

    /// <summary>
    /// Starts a blink that lasts tenmetuTime seconds.
    /// </summary>
    public void SetPandoraBackTenmetu()
    {
        tenmetu = true;
        tenmetuCnt = 0f;
    }

    public int GetFloorPosY()
    {
        return (int) transform.position.y + (int) elevation;
    }

    private void FixedUpdate()
    {
        // All floor handling happens only in the tower place, and it halts while the player is
        // dead.
        if (Info.main.place != Info.Place.tower) return;

        if (Info.main.pc && Info.main.pc.GetIsDeath())
        {
            return;
        }

        if (tenmetu)
        {
            tenmetuCnt += Time.fixedDeltaTime;

            // Example: tenmetuCnt 0.2 with tenmetuSP 8 gives 1.6 % 2 = 1.6, so phase 1 and the
            // normal sprite.
            var phase = (int) (tenmetuCnt * tenmetuSP % 2);
            if (phase == 0)
                foreach (var t in back)
                    t.GetComponent<SpriteRenderer>().sprite = backPandoraSprite;
            else
                foreach (var t in back)
                    t.GetComponent<SpriteRenderer>().sprite = backSprite;
            if (tenmetuCnt > tenmetuTime)
            {
                this.tenmetu = false;
                foreach (var t in back)
                    t.GetComponent<SpriteRenderer>().sprite = backSprite;
            }
        }

        oldZ = cam.transform.position.z;
        back[0].transform.localPosition = backPos[0] +
                                          (Vector3.up * (int) (cam.transform.localPosition.y / 320) *
                                           320);
        back[1].transform.localPosition = backPos[1] +
                                          (Vector3.up * (int) (cam.transform.localPosition.y / 320) *
                                           320);
        back[2].transform.localPosition = backPos[2] +
                                          (Vector3.up * (int) (cam.transform.localPosition.y / 320) *
                                           320);


        // The backgrounds above keep following even while Info.actDont blocks the rest.
        if (Info.actDont) return;
        if (camFlag)
        {
            camCnt += Time.deltaTime;
            // The camera moves from camPosOld to camPosNew over 2 seconds.
            cam.transform.position = new Vector3(cam.transform.position.x,
                Mathf.Lerp(camPosOld, camPosNew, camCnt / 2), cam.transform.position.z);


            if (cam.transform.position.z == 0)
                print("FillIn FixedUpdateカメラZ座標" + cam.transform.position.z + " old=" + lastCamZ);
            lastCamZ = cam.transform.position.z;

            // After the rise, everything in layerDelete between this object and 16 below finalOld
            // is removed; characters die with Backfill rather than being destroyed.
            if (camCnt > 2)
            {
                camFlag = false; //固まってる下のブロックを下から消す
                var hits = Physics2D.OverlapAreaAll(transform.position, finalOld + Vector2.down * 16f,
                    layerDelete);
                foreach (var hit in hits)
                    if (hit.tag == "Enemy" || hit.tag == "Player")
                        hit.gameObject.GetComponent<CharBase>()
                            .Death(Message.MessageType.Backfill);
                    else
                        Destroy(hit.gameObject);
            }
        }
        else
        {
            if (!umeFlag)
            {
                var count = 0;
                fall.InitDontFallHere(); //先に全部落ちないところは初期化しとく
                // For each column, the cast runs from 500 cells up down to the floor base, so its
                // first hit is the column's topmost layerHit block.
                for (var i = 0; i < intervalX; i++)
                {
                    rayFrom = transform.position + (Vector3.right * (interval * i)) +
                          (Vector3.up * (elevation + interval * 500)) + (Vector3.left * 4f);
                    rayTo = transform.position + (Vector3.right * (interval * i)) +
                          (Vector3.up * (elevation + interval + 16f)) + (Vector3.left * 4f);
                    Debug.DrawRay(rayFrom, rayTo - rayFrom, Color.blue);
                    var hit = Physics2D.Linecast(
                        transform.position + (Vector3.right * (interval * i)) +
                        (Vector3.up * (elevation + interval * 500)),
                        transform.position + (Vector3.right * (interval * i)) +
                        (Vector3.up * (elevation + interval + 16f)), layerHit);

                    // With no hit, the column has all intervalY rows free.
                    var stack = intervalY;
                    if (hit.collider != null)
                    {
                        // Rows come from dividing y by 32; for negative values one is subtracted
                        // after the truncating division. Example: -20 gives -1, and 40 gives 1.
                        var topRow = (int) (transform.position.y + elevation + (intervalY * interval + 16));
                        if (topRow < 0)
                            topRow = topRow / 32 - 1;
                        else
                            topRow /= 32;

                        var blockRow = (int) (hit.collider.gameObject.transform.position.y + 16f);
                        if (blockRow < 0)
                            blockRow = blockRow / 32 - 1;
                        else
                            blockRow /= 32;
                        // stack is the number of rows between the column's top block and the
                        // floor's top row; zero or less marks the column full.
                        stack = topRow - blockRow;
                        rayFrom = new Vector3(hit.collider.gameObject.transform.position.x - 10,
                            hit.collider.gameObject.transform.position.y + 16f + 2);
                        rayTo = new Vector3(hit.collider.gameObject.transform.position.x + 10,
                            hit.collider.gameObject.transform.position.y + 16f + 2);
                        Debug.DrawRay(rayFrom, rayTo - rayFrom, Color.green);
                    }

                    if (stack <= 0)
                    {
                        fall.DontFallHere(i);
                    }
                    else
                    {
                        rayFrom = transform.position + (Vector3.right * (interval * i)) +
                              (Vector3.up * (elevation + interval + 16f));
                        rayTo = transform.position + (Vector3.right * (interval * i)) +
                              (Vector3.up * (elevation + interval * 500));
                        Debug.DrawRay(rayFrom, rayTo - rayFrom, Color.green);
                        // Counts non-flashing layerHitY colliders above the base, and marks the
                        // column once they reach stack; each counted hit also raises count, which
                        // holds back the fill.
                        var hits = Physics2D.LinecastAll(
                                transform.position + (Vector3.right * (interval * i)) +
                                (Vector3.up * (elevation + interval + 16f)),
                                transform.position + (Vector3.right * (interval * i)) +
                                (Vector3.up * (elevation + interval * 500)), layerHitY) //さっきとレイヤが違う
                            ;

                        var stacked = 0;
                        foreach (var hit2 in hits)
                        {
                            if (hit2.collider.gameObject.GetComponent<Block>() != null &&
                                hit2.collider.gameObject.GetComponent<Block>().flashing)
                                continue;
                            count++;

                            stacked++;
                            if (stacked >= stack) fall.DontFallHere(i);
                        }
                    }
                }

                rayFrom = transform.position + (Vector3.up * elevation) +
                      (Vector3.up * (intervalY * interval + interval / 2));
                rayTo = transform.position + (Vector3.up * elevation) +
                      (Vector3.up * (intervalY * interval + interval / 2)) +
                      (Vector3.right * interval * intervalX);
                Debug.DrawRay(rayFrom, rayTo - rayFrom, Color.red);
                // Casts across the whole row at intervalY*interval + interval/2 above elevation to
                // see whether the top row is complete.
                var rowHits = Physics2D.LinecastAll(
                    transform.position + (Vector3.up * elevation) +
                    (Vector3.up * (intervalY * interval + interval / 2)),
                    transform.position + (Vector3.up * elevation) +
                    (Vector3.up * (intervalY * interval + interval / 2)) +
                    (Vector3.right * interval * intervalX), layerHit);

                // Enough hits close every column; the fill starts only if nothing was counted
                // above the base.
                if (rowHits.Length >= GetSideMax())
                {
                    for (var i = 0; i < intervalX; i++)
                        fall.DontFallHere(i);
                    if (count == 0)
                    {
                        ume = 0;
                        umeCnt = 1.5f;
                        umeFlag = true;
                        camCnt = 0;
                        UmeSprite();
                        delete = true;
                        // Spawning stops so no block falls during the fill.
                        fall.StopFall();
                        print("ブロック目標数並んだ");
                    }
                }
            }
            else
            {
                if (umeCnt > 0f)
                {
                    umeCnt -= Time.deltaTime;

                    // Once less than 0.5 seconds remain in a cycle, the current row is cleared and
                    // rebuilt, and delete keeps this to once per cycle.
                    if (umeCnt < 0.5f && delete)
                    {
                        UmeDelete();
                        UmeBlock();
                        delete = false;
                    }

                    if (umeCnt < 0f)
                    {
                        umeCnt = 1.5f;
                        delete = true;
                        ume++;
                        // Rows 0 through intervalY, intervalY+1 in all, are filled before the
                        // floor advances.
                        if (ume >= intervalY + 1)
                        {
                            umeFlag = false;
                            // Read before Floor++ changes intervalY, so the camera rises by the
                            // old floor's height. Example: intervalY 5 and interval 16 give a rise
                            // of 80.
                            var camUP = intervalY;
                            Floor++;
                            camFlag = true;
                            fall.SetWaitTime();
                            Info.main.SetF(Floor);
                            Info.main.SavePlayerData(); //次の階へ進んだら記録
                            print("次の階へ進んだ");
                            Info.main.SetMessageSel(Message.MessageType.NextFloor, false);
                            camPosOld = cam.transform.position.y;
                            camPosNew = cam.transform.position.y + camUP * interval;
                            finalOld = final;
                        }
                        else
                        {
                            UmeSprite();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places intervalX temporary sprite copies along row ume, and each copy is destroyed after 1
    /// second.
    /// </summary>
    private void UmeSprite()
    {
        for (var i = 0; i < intervalX; i++)
        {
            var obj = Instantiate(sprite);
            obj.transform.localPosition = transform.localPosition + new Vector3(i * interval,
                (interval - interval + elevation + ume * interval),
                0);
            obj.transform.parent = transform.parent;
            Destroy(obj, 1f);
        }
    }

    /// <summary>
    /// Sweeps a 25-unit box right for intervalX*interval units along row ume; characters die with
    /// Backfill, other hits are destroyed, then the Backfill sound plays.
    /// </summary>
    private void UmeDelete()
    {
        var hits = Physics2D.BoxCastAll(new Vector2(
            transform.localPosition.x, transform.localPosition.y + (interval - interval) + elevation +
                                       ume * interval + 16f), Vector2.one * 25f, 0, Vector2.right,
            intervalX * interval, layerDelete);
        foreach (var hit in hits)
            if (hit.collider.tag == "Enemy" || hit.collider.tag == "Player")
            {
                if (hit.collider.gameObject.GetComponent<CharBase>())
                    hit.collider.gameObject.GetComponent<CharBase>()
                        .Death(Message.MessageType.Backfill);
            }
            else
            {
                Destroy(hit.collider.gameObject);
            }

        Sound.Play(Sound.Bgs.Backfill, 4, false);
    }

    private void UmeBlock()
    {
        // A new list replaces Info.main.fallobj, so it holds only this row's blocks, and final
        // ends as the rightmost one.
        Info.main.fallobj = new List<GameObject>();
        for (var i = 0; i < intervalX; i++)
        {
            var block = Instantiate(obj);
            block.transform.localPosition = transform.localPosition + new Vector3(i * interval,
                (interval - interval + elevation + ume * interval),
                0);
            final = block.transform.position;
            block.transform.parent = transform.parent;
            Info.main.fallobj.Add(block);
        }
    }
}
