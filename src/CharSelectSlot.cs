using UnityEngine;
using UnityEngine.UI;

public class CharSelectSlot : MonoBehaviour
{
    public Image charImage;
    public Text charName;
    public Text charType;
    public GameObject obj;

    public static GameObject selectObj;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void Select()
    {
        selectObj = obj;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
