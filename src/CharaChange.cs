using UnityEngine;

public class CharaChange : MonoBehaviour
{
    public Player change = null;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Change()
    {
        print("キャラ切り替え");
    }
}
