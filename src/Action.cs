/*
 * Holds Inspector-set behaviour data for an enemy and answers queries from the enemy code: which
 * action sequence to run next, whether a state resists knockback, and how to perform its attack.
 * Three weighted routine lists cover normal play, play after knockback and play after a failed
 * move. GetRoutine turns one list into weights and passes them to Choice.GetChoice to pick one
 * entry's nested action list. SetEffect and GetAttack spawn objects relative to a transform or
 * object that the caller supplies.
 */
using UnityEngine;
using Malee;
using System;
using Random = System.Random;
using UnityEngine.SceneManagement;


public class Action : MonoBehaviour
{
    [Serializable] public class ActionData//停止判定に関与しない組み合わせデータ
    {
        public Enemy.StateType state = Enemy.StateType.approach;
        public float duration = 1;
        public float speedRate = 1;
    }
    /// <summary>
    /// One weighted entry; ratio is its base chance of being picked, and isSkill makes that chance
    /// scale with skillRate in GetArrayExampleChildList.
    /// </summary>
    [Serializable] public class ExampleChild//ループ判定に関与する組み合わせデータ
    {
        public float ratio = 1f;
        public bool isSkill = false;
        [Reorderable]
        public NestedChildList nested;

    }
    [Serializable] public class NestedChild//停止判定に関与しないデータ
    {
        public ActionData actionData;
    }
    [Serializable] public class ExampleChildList : ReorderableArray<ExampleChild>
    {
    }
    [Serializable] public class NestedChildList : ReorderableArray<NestedChild>
    {
    }

    [Space(10)] [Multiline(5)] public string comment;
    [Header("通常ルーチン")]
    [Reorderable] public ExampleChildList mainList;

    [Header("ノックバック後ルーチン")]
    [Reorderable] public ExampleChildList knockBackList;
    
    [Header("移動失敗ルーチン")]
    [Reorderable] public ExampleChildList unachievedList;


    /// <summary>
    /// Returns the nested action list of one weighted random entry, or null when the list is empty
    /// or Choice.GetChoice answers with an index equal to the weight count, which is treated as no
    /// pick.
    /// </summary>
    public NestedChildList GetRoutine(ExampleChildList data, float skillRate)
    {
        if (data.Length == 0)
        {
            return null;
        }
        if (data == null)
        {
            return null;
        }
        float[] weights = GetArrayExampleChildList(data, skillRate);
        int index = Choice.GetChoice(weights);
        if(index==weights.Length)
        {
            return null;
        }
        return data[index].nested;
    }

    /// <summary>
    /// Builds one weight per entry in list order, so weights[i] matches data[i] in GetRoutine.
    /// Example: ratios 1 and 2 with the second marked isSkill and skillRate 0.5 give weights 1 and
    /// 1; a skillRate of 0 gives every skill entry a weight of 0.
    /// </summary>
    float[] GetArrayExampleChildList(ExampleChildList data, float skillRate)
    {
        float[] weights = new float[data.Length];
        Int32 i = 0;
        foreach (var item in data)
        {
            weights[i] = item.ratio;
            if (item.isSkill == true)
            {
                weights[i] = weights[i] * skillRate;
            }
            i++;
        }
        return weights;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    [Header("攻撃方法")]
    public Enemy.AttackType attackType = Enemy.AttackType.none;//攻撃方法

    [Header("ノックバックしない場合")]
    public bool isNotNockBackApproach = false;//ノックバックしない場合
    public bool isNotNockBackAdvance = false;//ノックバックしない場合
    public bool isNotNockBackAttack = false;//ノックバックしない場合
    public bool isNotNockBackBack = false;//ノックバックしない場合
    public bool isNotNockBackMoveIn = false;//ノックバックしない場合
    public bool isNotNockBackMoveOut = false;//ノックバックしない場合

    [Header("ワープエフェクト")]
    public GameObject warpEffect = null;//ワープのエフェクト

    public GameObject chipEffect = null;//移動を失敗した時のエフェクト

    [Header("攻撃動作エフェクト")]
    public GameObject reserveEffect = null;//攻撃動作のエフェクト

    [Header("弾ID")]
    public int bulletID;//弾ID
    public Bullet tempBullet = null;//弾

    [Header("連続攻撃の間隔")]
    public float attackInterval = 0.6f;//攻撃の間隔

    [Header("範囲距離")]
    public int range = 96;//範囲攻撃の直径の長さ

    public enum Dir//敵の移動ベクトル
    {
        none,//ベクトルを保持
        player,//敵のプレイヤーへの移動
        bestPosition,//Levelにて記録された移動先
    } 
    /// <summary>
    /// Reports through duration how long the wind-up effect lasts, and plays it; duration stays 0
    /// when no reserveEffect is set. The effect is parented to the transform argument, not to this
    /// component's own transform, and is destroyed after the particle duration plus the start
    /// lifetime multiplier, e.g. 1 + 0.5 = 1.5 seconds.
    /// </summary>
    public void SetEffect(ref float duration,Transform transform)
    {
        duration = 0;
        if (reserveEffect)
        {
            duration = reserveEffect.GetComponent<ParticleSystem>().main.duration + reserveEffect.GetComponent<ParticleSystem>().main.startLifetimeMultiplier;
            GameObject effect = Instantiate(reserveEffect, transform, false);
            Destroy(effect, duration);
        }

    }
    public void GetAttack(GameObject obj,bool dirBool,float knockPower,float str)
    {
        switch (attackType) {
            case Enemy.AttackType.bullet:
                Bullet bullet = Instantiate(tempBullet, obj.transform, false);
                bullet.tempID = bulletID;
                // The bullet is spawned as a child of the attacker so this offset is local; it is
                // then detached with its world position kept, so it no longer moves with the
                // attacker.
                bullet.transform.localPosition += new Vector3(-14, 8, 0);
                bullet.Turn(dirBool);
                bullet.SetParent(obj);
                bullet.transform.SetParent(null,true);
                // Strength and knockback are truncated to whole numbers, e.g. 2.9 becomes 2.
                bullet.SetData((int)str, (int)str, (int)knockPower, 1f);
                break;

            case Enemy.AttackType.explosion:
                bullet = Instantiate(tempBullet, obj.transform, false);
                bullet.tempID = bulletID;
                bullet.transform.localPosition += new Vector3(0, 8, 0);
                bullet.Turn(dirBool);
                bullet.SetParent(obj);
                // Detaching before Destroy(obj) lets the explosion outlive the attacker it was
                // spawned from.
                bullet.transform.SetParent(null,true);
                bullet.SetData((int)str, (int)str, (int)knockPower, 1f);
                Destroy(obj);
                break;

            case Enemy.AttackType.clone:
                GameObject[] enemysList = GameObject.FindGameObjectsWithTag("Enemy");
                // Cloning stops once eight or more objects tagged Enemy exist; the clone is a full
                // copy of obj, including this component.
                if (enemysList.Length < 8)
                {
                    GameObject child = Instantiate(obj);
                    child.transform.position = obj.transform.position;
                }
                break;
        }
    }

    float[] GetArray(ActionData[] data)
    {
        float[] temp = new float[data.Length];

        for (int i = 0; i < data.Length; i++)
        {
        }
        return temp;
    }

    /// <summary>
    /// Returns false for states without a case here and for states whose flag is off; warp returns
    /// true whatever the flags say.
    /// </summary>
    public bool GetNoNockBack(Enemy.StateType state)
    {
        bool temp = false;
        switch (state) {
            case Enemy.StateType.approach:
                if (isNotNockBackApproach){ temp = true; }
                break;
            case Enemy.StateType.advance:
                if (isNotNockBackAdvance) {temp = true;}
                break;
            case Enemy.StateType.attack:
                if (isNotNockBackAttack) {temp = true;}
                break;
            case Enemy.StateType.back:
                if (isNotNockBackBack) {temp = true;}
                break;
            case Enemy.StateType.moveIn:
                if (isNotNockBackMoveIn) {temp = true;}
                break;
            case Enemy.StateType.moveOut:
                if (isNotNockBackMoveOut) {temp = true;}
                break;
            case Enemy.StateType.warp:
                temp = true;
                //ワープ
                break;
        }
        return temp;
    }

}
