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
    private GameObject[] copies;
    private float[] moveLength;
    public int copyMax = 10;
    public int w = 32;
    public float maxcolor = 0.25f;
    private Vector3 basePos;
    private float alpha;
    public Vector3 moveVector = new Vector3(1f, 0, 0);
    public float scale = 1f;
    public bool isRealTime = false;
    int dir;
    float spacing;

    /// <summary>
    /// Makes every copy fully transparent and restarts the fade whenever the object is re-enabled;
    /// copies is null on the first enable because Start has not run yet.
    /// </summary>
    private void OnEnable()
    {
        if (copies != null) {
            foreach (GameObject g in copies)
            {
                if (g.GetComponent<Image>()) {
                    g.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }
                alpha = 0f;
            }
        }
    }
    void Start()
    {
        // Spacing between neighbouring copies, in the same units as their positions.
        spacing = w * scale;
        dir = 1;
        if (SP < 0) {
            dir = -1;
        }
        copies = new GameObject[copyMax];
        moveLength = new float[copyMax];
        for (int i = 0; i < copyMax; i++)
        {
            copies[i] = GameObject.Instantiate(copy, parent, false);
            if (copies[i].GetComponent<Image>()) {
                copies[i].GetComponent<RectTransform>().anchoredPosition3D =
                    this.gameObject.GetComponent<RectTransform>().anchoredPosition3D + (Vector3.right) * i * spacing * 1;
            }
            else {
                copies[i].transform.position =
                this.gameObject.transform.position + moveVector * i * spacing * 1;
            }
            // Each copy starts spacing further along, so the strip covers 0 to
            // spacing * (copyMax - 1).
            moveLength[i] = i * spacing;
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
        bool fade = alpha < maxcolor;
        if (fade) {
            alpha += Time.unscaledDeltaTime * 0.1f;
            if (alpha > maxcolor)
                alpha = maxcolor;
        }
        foreach (GameObject g in copies)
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
            // Wraps past either end and keeps the overshoot. With spacing = 32 and copyMax = 10 the
            // far end is 288, so 290 becomes -32 + 2 = -30. Moving back, -33 becomes
            // 288 + (-1) = 287, because C# % keeps the sign of the left operand.
            if (SP > 0)
            {
                if (moveLength[i] > spacing * (copyMax - 1))
                {
                    moveLength[i] = (-spacing) + moveLength[i] % (spacing *(copyMax - 1));
                }
            }
            else
            {
                if (moveLength[i] < -spacing)
                {
                    moveLength[i] = spacing * (copyMax - 1) + moveLength[i] % (-spacing );
                }
            }
            

            if (fade && g.GetComponent<Image>()) {
                g.GetComponent<Image>().color = new Color(1f,1f,1f, alpha);
            }
            i++;
        }
    }
}



//内容物がぐるぐると回る処理
//無限ループ的な処理を実装
