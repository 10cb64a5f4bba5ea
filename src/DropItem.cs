/*
 * Spawns dropNum items picked by DropRate.Choose2 from item at this object's position, each flung
 * upward and destroyed after 6 seconds.
 */
using UnityEngine;

//2D
public class DropItem : MonoBehaviour
{
  //各カードにスクリプトを装着しているがそこに指定されたDropListのリストから抜き出す
  public GameObject[] item;
  public int dropNum = 1;

  void Start()
  {
    
  }

  void Update()
  {
    
  }

  public void Drop()
  {
    for (int i = 0; i < dropNum; i++)
    {
      GameObject prefab = DropRate.Choose2(item);

      // A null pick leaves that slot empty.
      if (prefab)
      {
        GameObject drop = Instantiate(prefab, gameObject.transform.position, Quaternion.identity);
        // Integer Random.Range excludes the maximum: x is 0 to 59, y 300 to 399; the prefab needs
        // a Rigidbody2D.
        drop.GetComponent<Rigidbody2D>().velocity = new Vector3(Random.Range(0, 60), Random.Range(300, 400), 0);
        Destroy(drop, 6.00f);
      }

    }
  }
}
