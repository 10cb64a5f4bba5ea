using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DoorAppear : MonoBehaviour
{
    public GameObject[] doors;
    public Transform left, right;

    private float w = 0;
    private int index = 0;
    public int split = 4;

    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        w = (right.position.x - left.position.x + 32f) / split;
    }

    public int NewDoor(float time, int type)
    {
        index = (int)(Info.main.pc.transform.position.x - left.position.x) / (int)w;
        float x = left.position.x + (int)(index * w) / 32 * 32 + 16;
        GameObject door = doors[type];
        float y = FillIn.main.transform.position.y + FillIn.elevation + 32f;
        float z = door.transform.position.z;

        Vector3 pos = new Vector3(x, y, z);

        GameObject newDoor = Instantiate(door, pos, Quaternion.identity);
        newDoor.GetComponent<Door>().SetLife(time);

        Sound.Play(44, 3, true);

        return index;
    }

    public Vector3[] GetGravePos()
    {


        Vector3[] ret = new Vector3[3];

        bool[] zero = new bool[this.split];

        for (int i = 0; i < this.split; i++)
        {
            if (i == this.index)
            {
                zero[i] = true;
            }
            else
            {
                zero[i] = false;
            }

        }

        for (int i = 0; i < 3; i++)
        {
            List<int> list = new List<int>();

            for (int p = 0; p < this.split; p++)
            {
                if (zero[p] == false)
                    list.Add(p);
            }

            int choice = list[Random.Range(0, list.Count)];

            zero[choice] = true;

            float x = left.position.x + (int)(choice * w) / 32 * 32;
            float y = FillIn.main.transform.position.y + FillIn.elevation + 32f;
            float z = 0;

            ret[i] = new Vector3(x, y, z);
        }

        return ret;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
