using UnityEngine;
/// <summary>
/// 武器リスト
/// </summary>
public class WeaponList : MonoBehaviour
{
    //取得プレハブ保持
    public GameObject[] obj;
    public static WeaponList main;
    // Use this for initialization
    void Awake()
    {
        main = this;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 指定オブジェクトの配列番号取得
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public int GetNum(GameObject target)
    {
        int ret = 0;
        int cnt = 0;
        foreach (var o in obj)
        {
            if (target == o)
            {
                ret = cnt;
                break;
            }
            cnt += 1;
        }
        return ret;
    }
}
