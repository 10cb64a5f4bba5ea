/*
 * Scene-wide holder of effect prefabs and UI objects, reached through the static main, which each
 * instance sets in Awake so the last one awakened wins. Every frame it moves the left and right
 * rect objects to the main camera's height and keeps their x and z.
 */
using UnityEngine;

public class CharAttach : MonoBehaviour
{
    public GameObject fallEffect;
    public GameObject hpBar;
    public GameObject hitDirEffect;
    public GameObject rectTop;
    public GameObject rectDown;
    public GameObject rectLeft;
    public GameObject rectRight;
    public GameObject blockBreakEffect;
    
    public GameObject badFullness;
    public GameObject badFullness2;
    public GameObject badPoison;
    public GameObject badPower;
    public GameObject badSpeed;
    public GameObject badStan;
    
    
    public static CharAttach main;
    // Start is called before the first frame update
    private void Awake()
    {
        main = this;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float cameraY = Camera.main.transform.position.y;
        rectLeft.transform.position = new Vector3(rectLeft.transform.position.x, cameraY, rectLeft.transform.position.z) ;
        rectRight.transform.position = new Vector3(rectRight.transform.position.x, cameraY, rectRight.transform.position.z) ;
    }
}
