/*
 * On its first Update, spawns a horizontal row of num copies of obj spaced interval apart, records
 * them as Info.main.fallobj, and removes itself.
 */
using System.Collections.Generic;
using UnityEngine;
[DefaultExecutionOrder(50)]
public class LineUp : MonoBehaviour
{
    public int num;
    public GameObject obj;
    public int interval = 16;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Info.main.place == Info.Place.tower)
        {
            // In the tower, the whole row is raised by FillIn.elevation before spawning.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + FillIn.elevation, transform.localPosition.z);
        }
        // The list is replaced, not appended to, so it holds only this row.
        Info.main.fallobj = new List<GameObject>();
        for (int i = 0; i < num; i++)
        {
            GameObject block = Instantiate(obj);
            block.name = "block" + i;
            block.transform.localPosition = transform.localPosition + new Vector3(i * interval, 0, 0);
            block.transform.SetParent(transform.parent, false);
            Info.main.fallobj.Add(block);
        }
        // Destroying the spawner means the row is built only once.
        Destroy(this.gameObject);
    }
}
