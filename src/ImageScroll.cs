/*
 * Scrolls copyMax copies of a prefab along moveVector in an endless loop, and each copy wraps to
 * the other end once it leaves the strip. Start spawns and spaces the copies and records the base
 * position. Update moves them at SP units per second and fades their alpha in up to maxcolor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageScroll : MonoBehaviour
{
    public float SP;

    public GameObject copy;
    public Transform parent;
    private GameObject[] obj;
    private float[] moveLength;
    public int copyMax = 10;
    public int w = 32;
    public float maxcolor = 0.25f;
    private Vector3 basePos;
    private float al;
    public Vector3 moveVector = new Vector3(1f, 0, 0);
    public float scale = 1f;
    public bool isRealTime = false;
    int dir;
    float w2;

    /// <summary>
    /// Makes every copy fully transparent and restarts the fade whenever the object is re-enabled;
    /// obj is null on the first enable because Start has not run yet.
    /// </summary>
    private void OnEnable()
    {
        int i = 0;
        if (obj != null) {
            foreach (GameObject g in obj)
            {
                if (g.GetComponent<Image>()) {
                    g.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }
                al = 0f;
            }
        }
    }
    void Start()
    {
        // Spacing between neighbouring copies, in the same units as their positions.
        w2 = w * scale;
        dir = 1;
        if (SP < 0) {
            dir = -1;
        }
        obj = new GameObject[copyMax];
        moveLength = new float[copyMax];
        for (int i = 0; i < copyMax; i++)
        {
            obj[i] = GameObject.Instantiate(copy, parent, false);
            if (obj[i].GetComponent<Image>()) {
                obj[i].GetComponent<RectTransform>().anchoredPosition3D =
                    this.gameObject.GetComponent<RectTransform>().anchoredPosition3D + (Vector3.right) * i * w2 * 1;
            }
            else {
                obj[i].transform.position =
                this.gameObject.transform.position + moveVector * i * w2 * 1;
            }
            // Each copy starts w2 further along, so the strip covers 0 to w2 * (copyMax - 1).
            moveLength[i] = i * w2;
        }
        if (this.GetComponent<RectTransform>()) {
            if (this.GetComponent<Image>()) {
                this.GetComponent<Image>().enabled = false;
            }
            basePos = this.GetComponent<RectTransform>().anchoredPosition3D;
        }
        else {
            basePos = this.transform.position;
        }

    }

    // Update is called once per frame
    void Update()
    {
        int i = 0;
        // The fade steps once a frame, the same for every copy.
        bool fade = al < maxcolor;
        if (fade) {
            al += Time.unscaledDeltaTime * 0.1f;
            if (al > maxcolor)
                al = maxcolor;
        }
        foreach (GameObject g in obj)
        {
            if (g.GetComponent<Image>()) {
                g.GetComponent<RectTransform>().anchoredPosition3D = 
                basePos + moveVector * moveLength[i];
            }
            else {
                g.transform.position =
                    basePos + moveVector * moveLength[i];
            }

            // Unscaled time keeps the scroll moving while timeScale is 0.
            if (isRealTime)
            { moveLength[i] += Time.unscaledDeltaTime * SP; }
            else
            { moveLength[i] += Time.deltaTime * SP; }
            // Wraps past either end and keeps the overshoot. With w2 = 32 and copyMax = 10 the far
            // end is 288, so 290 becomes -32 + 2 = -30. Moving back, -33 becomes 288 + (-1) = 287,
            // because C# % keeps the sign of the left operand.
            if (SP > 0)
            {
                if (moveLength[i] > w2 * (copyMax - 1))
                {
                    moveLength[i] = (-w2) + moveLength[i] % (w2 *(copyMax - 1));
                }
            }
            else
            {
                if (moveLength[i] < -w2)
                {
                    moveLength[i] = w2 * (copyMax - 1) + moveLength[i] % (-w2 );
                }
            }
            

            if (fade && g.GetComponent<Image>()) {
                g.GetComponent<Image>().color = new Color(1f,1f,1f, al);
            }
            i++;
        }
    }
}



//内容物がぐるぐると回る処理
//無限ループ的な処理を実装
