using UnityEngine;
using System.Collections.Generic;

public class SpriteRain : MonoBehaviour
{

    //生成するレインのプレハブ
    public GameObject rain;
    public Vector3 sp;


    //ドロップエフェクト
    public GameObject effectDrop;
    //生成したレインのリスト
    private List<GameObject> rains2 = new List<GameObject>();
    //ドロップ生成用タイマー
    private float dropCnt;

    public bool rainFlag = true;


    private float createCnt;

    // Use this for initialization
    void Start()
    {
        //値を初期化
        float testY = 0 ;
        Vector3 createPos = new Vector3(this.transform.position.x, this.transform.position.y + testY, this.transform.position.z);
        Vector3 aw = Vector3.right;
        if (sp.x > 0)
        {
            aw = Vector3.left;
        }
        createCnt = 0;

        for (var x = 0; x < 3; x++)
        {
            GameObject rainStart = (GameObject)Instantiate(rain, createPos + aw * GetComponent<SpriteRenderer>().bounds.size.x * x, Quaternion.identity);
            //生成したレインを親登録
            rainStart.transform.SetParent(this.transform, true);
            //リストに登録
            rains2.Add(rainStart);

        }
        testY = GetComponent<SpriteRenderer>().bounds.size.y;
        createPos = new Vector3(this.transform.position.x, this.transform.position.y + testY, this.transform.position.z);
        for (var x = 0; x < 3; x++)
        {
            GameObject rainStart = (GameObject)Instantiate(rain, createPos + aw * GetComponent<SpriteRenderer>().bounds.size.x * x, Quaternion.identity);
            //生成したレインを親登録
            rainStart.transform.SetParent(this.transform, true);
            //リストに登録
            rains2.Add(rainStart);

        }


    }

    // Update is called once per frame
    void Update()
    {

        float mag = 0;
        //ここだとアフィン変換後の値になる。
        mag = GetComponent<SpriteRenderer>().bounds.size.y ;

        //雨生成タイミング
        if (rainFlag)//雨を生成中
        {

            bool createNew = false;
            createCnt += Time.deltaTime;
            if (Mathf.Abs(createCnt * sp.y) > mag)
            {
                //雨を生成する
                createNew = true;
            }

            if (rains2.Count == 0)
            {
                createNew = true;
            }

            if (createNew)
            {
                Vector3 createPos = new Vector3(this.transform.position.x, this.transform.position.y + mag, this.transform.position.z);
                Vector3 aw = Vector3.right;
                if (sp.x > 0)
                {
                    aw = Vector3.left;
                }
                createCnt = 0;
                for (var x = 0; x < 3; x++)
                {
                    GameObject rainStart = (GameObject)Instantiate(rain, createPos + aw * GetComponent<SpriteRenderer>().bounds.size.x * x, Quaternion.identity);
                    //生成したレインを親登録
                    rainStart.transform.SetParent(this.transform, true);
                    //リストに登録
                    rains2.Add(rainStart);

                }
            }
        }

        //削除するアイテムリスト
        List<int> deleters = new List<int>();
        //移動
        Vector3 temp = sp * Time.deltaTime;

        bool climbFlag = false;
        //全アイテムを移動させる
        for (var x = 0; x < rains2.Count; x++)
        {
            var rainTmp = rains2[x];
            rainTmp.transform.position += temp;
            //一定座標を超えたらリストに追加
            if (rainTmp.transform.position.y < this.transform.position.y - mag)
            {
                deleters.Add(x);
            }

            if (rainTmp.transform.position.y - mag / 2 < -58)//この辺
            {
                climbFlag = true;
            }


        }
        //水滴をドロップ
        if (climbFlag)
        {
            dropCnt += Time.deltaTime;

            if (dropCnt > 0.1f)
            {
                for (int i = 0; i < 8; i++)
                {
                    var pos = new Vector3(this.transform.position.x + Random.Range(-512, 512), -68, -5);
                    GameObject effectDropT = (GameObject)Instantiate(effectDrop, pos, Quaternion.identity);
                    effectDropT.transform.SetParent(this.transform, true);
                    Destroy(effectDropT, effectDropT.GetComponent<ParticleSystem>().main.duration + effectDropT.GetComponent<ParticleSystem>().main.startLifetimeMultiplier);
                }
                dropCnt = 0f;
            }
        }


        //一定ラインを超えたらオブジェクトを消す
        for (int x = deleters.Count - 1; x >= 0; x--)
        {
            Destroy(rains2[deleters[x]]);
            rains2.RemoveAt(deleters[x]);

        }
    }
}
