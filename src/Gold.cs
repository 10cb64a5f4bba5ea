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
        int volumeMax = volume;

        volumeMax -= PullOut(500, volumeMax, gold500);

        volumeMax -= PullOut(100, volumeMax, gold100);

        volumeMax -= PullOut(50, volumeMax, gold50);

        volumeMax -= PullOut(10, volumeMax, gold10);

        volumeMax -= PullOut(5, volumeMax, gold5);

        volumeMax -= PullOut(1, volumeMax, gold1);


    }

    private int PullOut( int volume, int volumeMax, int tempID )
    {
        int ret = 0;

        int count = volumeMax / volume;

        for (int i=0; i<count; i++)
        {
            ret += volume;

            GameObject drop = Instantiate(Info.main.itemDrop.gameObject, this.gameObject.transform);//ドロップアイテム

            drop.GetComponent<ItemDrop>().tempID = tempID;
            drop.transform.SetParent(null, true);

            drop.GetComponent<Rigidbody2D>().velocity = new Vector3(Random.Range(0, 60), Random.Range(300, 400), 0);

            drop.GetComponent<SpriteAnimation>().destroyTime = DataBase.baseDropItemLife;

            print("コインドロップ" + volume);
        }

        return ret;
    }

}
