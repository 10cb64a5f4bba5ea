/*
 * Breaks an amount into coin drops, largest denomination first, each gold field being the item
 * template id used for that coin value.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{
    public int gold1;
    public int gold5;
    public int gold10;
    public int gold50;
    public int gold100;
    public int gold500;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DropGold(int volume)
    {
        int remaining = volume;

        // Greedy split: 168 becomes one 100, one 50, one 10, one 5 and three 1 coins, and a zero
        // or negative amount drops nothing.
        remaining -= PullOut(500, remaining, gold500);

        remaining -= PullOut(100, remaining, gold100);

        remaining -= PullOut(50, remaining, gold50);

        remaining -= PullOut(10, remaining, gold10);

        remaining -= PullOut(5, remaining, gold5);

        remaining -= PullOut(1, remaining, gold1);


    }

    private int PullOut( int coinValue, int remaining, int tempID )
    {
        int ret = 0;

        int count = remaining / coinValue;

        for (int i=0; i<count; i++)
        {
            ret += coinValue;

            // Spawned under this object and then detached with its world position kept, so each
            // coin starts here.
            GameObject drop = Instantiate(Info.main.itemDrop.gameObject, this.gameObject.transform);//ドロップアイテム

            drop.GetComponent<ItemDrop>().tempID = tempID;
            drop.transform.SetParent(null, true);

            // Integer Range excludes its maximum, giving a sideways speed of 0 to 59 and an upward
            // speed of 300 to 399.
            drop.GetComponent<Rigidbody2D>().velocity = new Vector3(Random.Range(0, 60), Random.Range(300, 400), 0);

            drop.GetComponent<SpriteAnimation>().destroyTime = DataBase.baseDropItemLife;

            print("コインドロップ" + coinValue);
        }

        return ret;
    }

}
