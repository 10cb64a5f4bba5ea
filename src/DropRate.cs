/*
 * Drop weight and floor range for a prefab; Choose2 makes a weighted pick among prefabs whose
 * range contains FillIn.Floor and, if the pick carries a RandomSelect, returns what that chooses
 * instead, or null when nothing is found.
 */
using UnityEngine;

public class DropRate : MonoBehaviour
{
    public float rate;
    public float fromFloor;
    /// <summary>
    /// -1 means no upper floor limit.
    /// </summary>
    public float fromFloorMax = -1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {

    }


    public static GameObject Choose2(GameObject[] item)
    {
        int chosen = -1;

        bool[] eligible = new bool[item.Length];
        float[] fromWeight = new float[item.Length];
        float[] toWeight = new float[item.Length];
        float weightSum = 0;

        for (int i = 0; i < item.Length; i++)
        {
            if (!item[i])
                continue;

            if (!item[i].GetComponent<DropRate>())
            {
                print("DropRateをアタッチしてないエラー " + item[i].name);
                continue;
            }

            // Prefabs outside fromFloor to fromFloorMax, both inclusive, stay ineligible and add
            // no weight.
            if (FillIn.Floor >= item[i].GetComponent<DropRate>().fromFloor)
            {
                if (item[i].GetComponent<DropRate>().fromFloorMax == -1 || FillIn.Floor <= item[i].GetComponent<DropRate>().fromFloorMax)
                    eligible[i] = true;
                else
                    continue;
            }
            else
                continue;


            float weight = item[i].GetComponent<DropRate>().rate;

            fromWeight[i] = weightSum;
            toWeight[i] = weightSum + weight;
            weightSum += weight;
        }

        float roll = Random.Range(0, weightSum);

        for (int i = 0; i < item.Length; i++)
        {
            if (!eligible[i])
                continue;

            // Each eligible item owns the interval from its start, exclusive, to its end,
            // inclusive. With rates 1 and 3 the intervals are 0–1 and 1–4, so a roll of 2.5 picks
            // the second; a zero rate gives an empty interval, and a roll of exactly 0 or a zero
            // total matches nothing.
            if (fromWeight[i] < roll && roll <= toWeight[i])
            {
                chosen = i;
                break;
            }
        }

        if (chosen == -1)
        {
            print("choose miss");
            return null;
        }


        if (item[chosen].GetComponent<RandomSelect>())
        {
            GameObject ret = item[chosen].GetComponent<RandomSelect>().GetGameObject();

            if (ret)
                return ret;
            else
            {
                print("choose miss 2");
                return null;
            }
        }
        else
        {
            return item[chosen];
        }



    }


}
