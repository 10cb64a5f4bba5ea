/*
 * Builds a table of total experience per level from curveLVAndEXP and answers level and threshold
 * queries from it. curveFloorAndLV maps dungeon floors to the experience expected there. Start
 * calls ExpUpdate to fill the table, so the lookup methods need Start or a manual ExpUpdate to
 * have run first. GetTotalExp and GetIdealLV print balance tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class EXP : MonoBehaviour
{
    [Header("x=Floor y=LV")]
    public AnimationCurve curveFloorAndLV;

    [Header("x=LV y=EXP")]
    public AnimationCurve curveLVAndEXP;

    public float expMax = 6000;    // 全経験値
    public float lvMax = 20f;      // 全レベル
    public float floorMax = 30f;   // 全階層

    public float testEnemyBaseEXP = 3f;
    public float testEnemyLVUPEXPRate = 1f;   // % / 10lv

    protected List<int> table = new List<int>();

    public void ExpUpdate()
    {
        table = new List<int>();

        for (int i = 0; i < lvMax; i++)    // レベルの数と等しくなるように
        {
            // Levels are spread evenly over the curve. With lvMax 20, entry i samples x = i/19, so
            // the last level samples x = 1.
            float x = 1f / (lvMax - 1) * i;

            table.Add((int)(curveLVAndEXP.Evaluate(x) * expMax));   // debug
        }
    }

    public void GetTotalExp()
    {
        ExpUpdate();

        int lastTotalExp = 0;

        for (int i = 0; i < lvMax; i++)   // debug
        {
            int neededExp = table[i] - lastTotalExp;
            lastTotalExp = table[i];

            print("■LV " + (i + 1) + "■TotalEXP " + table[i] + "■必要EXP " + neededExp);
        }
    }

    public void GetIdealLV()
    {
        ExpUpdate();

        float FloorEXP = expMax / floorMax;

        float lastExp = 0;

        for (int i = 0; i < floorMax; i++)
        {
            float x = 1f / (floorMax - 1) * i;

            int totalEXP = (int)(curveFloorAndLV.Evaluate(x) * expMax);
            int lv = GetLV(totalEXP);

            float pureEXP = totalEXP - lastExp;

            int enemyNum = 0;

            // Experience per kill grows linearly with level: base 3, rate 1 and level 2 give 3 +
            // 3*1*2 = 9.
            float enemyEXP = testEnemyBaseEXP + testEnemyBaseEXP * testEnemyLVUPEXPRate * lv;

            if (pureEXP > 0)
            {
                enemyNum = (int)(pureEXP / enemyEXP);
            }

            print("■F " + (i + 1) + "■TotalEXP " + totalEXP + "■必要EXP " + pureEXP + "■LV " + (GetLV(totalEXP) + 1) + " ■討伐数 " + enemyNum);

            lastExp = totalEXP;
        }
    }

    public int GetFloorLV(int floor)
    {
        // floor is a zero-based index, so floor 29 with floorMax 30 samples x = 1.
        float x = 1f / (floorMax - 1) * floor;

        int totalEXP = (int)(curveFloorAndLV.Evaluate(x) * expMax);
        int lv = GetLV(totalEXP);

        return lv;
    }

    void Start()
    {
        ExpUpdate();
    }

    /// <summary>
    /// Returns the zero-based i whose threshold table[i] has been reached while table[i+1] has not.
    /// Experience at or above expMax or the last threshold returns lvMax - 1.
    /// </summary>
    public int GetLV(float exp)
    {
        if (expMax <= exp)
        {
            return (int)lvMax - 1;
        }

        int lv = (int)lvMax - 1;

        for (int i = 0; i < lvMax - 1; i++)
        {
            if (exp < table[i + 1])
            {
                lv = i;

                break;
            }
        }

        return lv;
    }

    public int GetLVEXP(int lv)
    {
        if (lv >= table.Count)
        {
            return table[table.Count - 1];
        }

        return table[lv];
    }

    public int GetNextEXP(int lv)
    {
        if (lv < table.Count - 1)
        {
            return table[lv + 1];
        }

        // At the top level there is no next threshold, so 0 is returned.
        return 0;
    }

    void Update()
    {
    }
}
