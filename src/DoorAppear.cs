/*
 * Divides the span from left to right, widened by 32, into split equal sections, places a door in
 * the section the player stands in, and then picks three other sections for graves. NewDoor must
 * run first, since GetGravePos excludes the section index it stored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DoorAppear : MonoBehaviour
{
    public GameObject[] doors;
    public Transform left, right;

    private float sectionWidth = 0;
    private int index = 0;
    public int split = 4;

    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        sectionWidth = (right.position.x - left.position.x + 32f) / split;
    }

    public int NewDoor(float time, int type)
    {
        index = (int)(Info.main.pc.transform.position.x - left.position.x) / (int)sectionWidth;
        // Snaps the section start down to a multiple of 32 from left and adds 16. With left 0,
        // right 480 and split 4 the width is 128; a player at x 300 falls in section 2 and the
        // door goes to x 272.
        float x = left.position.x + (int)(index * sectionWidth) / 32 * 32 + 16;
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

        bool[] taken = new bool[this.split];

        for (int i = 0; i < this.split; i++)
        {
            if (i == this.index)
            {
                taken[i] = true;
            }
            else
            {
                taken[i] = false;
            }

        }

        // Each pass takes a random free section and marks it, so the three graves and the door all
        // get different sections; this needs split of at least four, or free runs empty.
        for (int i = 0; i < 3; i++)
        {
            List<int> free = new List<int>();

            for (int p = 0; p < this.split; p++)
            {
                if (taken[p] == false)
                    free.Add(p);
            }

            int choice = free[Random.Range(0, free.Count)];

            taken[choice] = true;

            float x = left.position.x + (int)(choice * sectionWidth) / 32 * 32;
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
