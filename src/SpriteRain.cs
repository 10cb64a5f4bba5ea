/*
 * Scrolls a field of rain sprite tiles across the screen and keeps it filled. Start seeds two rows
 * of three tiles, one at this object's position and one a sprite height above it. Each frame,
 * while rainFlag is set, a new row is spawned above once the scrolled distance passes one sprite
 * height or when no tiles remain. Every tile then moves by sp, and tiles that drop more than one
 * height below this object are destroyed. While any tile's bottom edge is below a fixed Y, bursts
 * of drop particle effects are spawned every 0.1 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteRain : MonoBehaviour
{

    //生成するレインのプレハブ
    public GameObject rain;
    /// <summary>
    /// Velocity per second that is added to every tile. Its x sign picks which way rows are laid
    /// out, and its y size sets how often rows are spawned.
    /// </summary>
    public Vector3 sp;


    //ドロップエフェクト
    public GameObject effectDrop;
    //生成したレインのリスト
    private List<GameObject> rains = new List<GameObject>();
    //ドロップ生成用タイマー
    private float dropCnt;

    public bool rainFlag = true;


    private float createCnt;

    // Use this for initialization
    void Start()
    {
        //値を初期化
        float offsetY = 0 ;
        Vector3 createPos = new Vector3(this.transform.position.x, this.transform.position.y + offsetY, this.transform.position.z);
        Vector3 rowDirection = Vector3.right;
        // A positive x speed lays each row out to the left, so the three tiles spread against the
        // direction they scroll.
        if (sp.x > 0)
        {
            rowDirection = Vector3.left;
        }
        createCnt = 0;

        for (var x = 0; x < 3; x++)
        {
            // Tiles are spaced by this object's own sprite width, so a width of 4 puts them at
            // offsets 0, 4 and 8.
            GameObject rainStart = Instantiate(rain, createPos + rowDirection * GetComponent<SpriteRenderer>().bounds.size.x * x, Quaternion.identity);
            //生成したレインを親登録
            rainStart.transform.SetParent(this.transform, true);
            //リストに登録
            rains.Add(rainStart);

        }
        // The second row sits one sprite height higher, so the two rows stack with no gap.
        offsetY = GetComponent<SpriteRenderer>().bounds.size.y;
        createPos = new Vector3(this.transform.position.x, this.transform.position.y + offsetY, this.transform.position.z);
        for (var x = 0; x < 3; x++)
        {
            GameObject rainStart = Instantiate(rain, createPos + rowDirection * GetComponent<SpriteRenderer>().bounds.size.x * x, Quaternion.identity);
            //生成したレインを親登録
            rainStart.transform.SetParent(this.transform, true);
            //リストに登録
            rains.Add(rainStart);

        }


    }

    // Update is called once per frame
    void Update()
    {

        float rainHeight = 0;
        //ここだとアフィン変換後の値になる。
        rainHeight = GetComponent<SpriteRenderer>().bounds.size.y ;

        //雨生成タイミング
        if (rainFlag)//雨を生成中
        {

            bool createNew = false;
            createCnt += Time.deltaTime;
            // Abs lets rain falling down (negative sp.y) trigger this the same way. For example,
            // with a height of 10 and sp.y of -20, a row spawns on the first frame after 0.5
            // seconds.
            if (Mathf.Abs(createCnt * sp.y) > rainHeight)
            {
                //雨を生成する
                createNew = true;
            }

            // If every tile has been destroyed, the rain starts again right away instead of
            // waiting for the timer.
            if (rains.Count == 0)
            {
                createNew = true;
            }

            if (createNew)
            {
                Vector3 createPos = new Vector3(this.transform.position.x, this.transform.position.y + rainHeight, this.transform.position.z);
                Vector3 rowDirection = Vector3.right;
                if (sp.x > 0)
                {
                    rowDirection = Vector3.left;
                }
                createCnt = 0;
                for (var x = 0; x < 3; x++)
                {
                    GameObject rainStart = Instantiate(rain, createPos + rowDirection * GetComponent<SpriteRenderer>().bounds.size.x * x, Quaternion.identity);
                    //生成したレインを親登録
                    rainStart.transform.SetParent(this.transform, true);
                    //リストに登録
                    rains.Add(rainStart);

                }
            }
        }

        //削除するアイテムリスト
        List<int> deleters = new List<int>();
        //移動
        Vector3 move = sp * Time.deltaTime;

        bool reachedGround = false;
        //全アイテムを移動させる
        for (var x = 0; x < rains.Count; x++)
        {
            // Only indices are collected here, so removal cannot shift items while this loop is
            // still walking the list.
            var rainTile = rains[x];
            rainTile.transform.position += move;
            //一定座標を超えたらリストに追加
            if (rainTile.transform.position.y < this.transform.position.y - rainHeight)
            {
                deleters.Add(x);
            }

            // Checks the tile's bottom edge (center minus half a height) against a fixed world Y.
            if (rainTile.transform.position.y - rainHeight / 2 < -58)//この辺
            {
                reachedGround = true;
            }


        }
        //水滴をドロップ
        if (reachedGround)
        {
            // This timer only advances on frames where some tile is past the line, so bursts stop
            // when the rain stops.
            dropCnt += Time.deltaTime;

            if (dropCnt > 0.1f)
            {
                for (int i = 0; i < 8; i++)
                {
                    // The integer overload of Random.Range gives x offsets from -512 to 511 around
                    // this object.
                    var pos = new Vector3(this.transform.position.x + Random.Range(-512, 512), -68, -5);
                    GameObject drop = Instantiate(effectDrop, pos, Quaternion.identity);
                    drop.transform.SetParent(this.transform, true);
                    // Waiting for duration plus start lifetime lets the last emitted particles
                    // finish before the effect is destroyed.
                    Destroy(drop, drop.GetComponent<ParticleSystem>().main.duration + drop.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);
                }
                dropCnt = 0f;
            }
        }


        //一定ラインを超えたらオブジェクトを消す
        for (int x = deleters.Count - 1; x >= 0; x--)
        {
            Destroy(rains[deleters[x]]);
            rains.RemoveAt(deleters[x]);

        }
    }
}
