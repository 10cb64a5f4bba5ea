/*
 * Holds a set of candidate objects and hands out one, as chosen by DropRate.Choose2, through
 * GetGameObject.
 */
using UnityEngine;

public class RandomSelect : MonoBehaviour
{
    public GameObject[] change;
    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public GameObject GetGameObject()
    {
        return DropRate.Choose2(change);
    }
}
