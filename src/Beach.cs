/*
 * Builds a conveyor of copyMax copies of a prefab, spaced w * scale apart along moveDir, and
 * slides them continuously. Each copy wraps from the far end to one slot before the start, so the
 * row never empties. UI copies move by anchoredPosition3D and others by localPosition. Speed is SP
 * per unscaled second, or per scaled second divided by the canvas scale. A negative SP runs the
 * row backward, and it wraps the other way. The object holding this script only marks the base
 * position, and its own Image is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Beach : MonoBehaviour
{
    public Canvas canvas;
    public GameObject copy;
    public int copyMax = 10;

    GameObject[] copies;

    public Transform parent;

    public int w = 32;
    int dir;



    float spacing;
    float[] moveLength;

    public bool isRealTime;
    [Header("正規化される")]
    public Vector3 moveDir = Vector3.right;
    public float scale = 1;
    public float SP;
    // Start is called before the first frame update

    Vector3 basePos;
    void Start()
    {
        // Normalized so that moveLength is measured in the same units as spacing.
        moveDir = moveDir.normalized;
        spacing = w * scale;
        dir = 1;
        if (SP < 0)
        {
            dir = -1;
        }
        copies = new GameObject[copyMax];
        moveLength = new float[copyMax];

        for (int i = 0; i < copyMax; i++)
        {
            copies[i] = Instantiate(copy, parent, false);
            if (copies[i].GetComponent<Image>())
            {
                copies[i].GetComponent<RectTransform>().anchoredPosition3D = gameObject.GetComponent<RectTransform>().anchoredPosition3D + moveDir * i * spacing;
            }
            else
            {
                copies[i].transform.localPosition = transform.localPosition;
                copies[i].transform.localPosition += moveDir * i * spacing;
            }

            // Each copy's distance from basePos along moveDir; copy i starts at i * spacing, e.g.
            // 0, 32, 64 with w 32 and scale 1.
            moveLength[i] = i * spacing;
        }
        if (GetComponent<RectTransform>())
        {
            if (GetComponent<Image>())
                GetComponent<Image>().enabled = false;
            basePos = GetComponent<RectTransform>().anchoredPosition3D;
        }
        else
        {
            basePos = transform.localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This local scale hides the scale field; dividing by the canvas scale doubles scaled-time
        // movement at a canvas scale of 0.5.
        var scale = 1f;
        if(canvas)
            scale = 1f / canvas.transform.localScale.x;
        int index = 0;
        foreach (GameObject o in copies)
        {
            if (o.GetComponent<Image>())
            {
                o.GetComponent<RectTransform>().anchoredPosition3D = basePos + moveDir * moveLength[index];
            }
            else
            {
                o.transform.localPosition = basePos + moveDir * moveLength[index];
            }

            if (isRealTime)
            {
                moveLength[index] += Time.unscaledDeltaTime * SP;
            }
            else
            {
                moveLength[index] += Time.deltaTime * SP * scale;
            }

            if (SP > 0)
            {
                // Forward wrap keeps the overshoot: with spacing 32 and copyMax 10, a length of 290
                // passes 288, 290 % 288 = 2, so the copy restarts at -30.
                if (moveLength[index] > spacing * (copyMax - 1))
                {
                    moveLength[index] = -spacing + moveLength[index] % (spacing * (copyMax - 1));
                }
            }
            else
            {
                // Backward wrap mirrors it: with spacing 32 and copyMax 10, -33 % -32 is -1 in C#,
                // so the copy moves to 288 - 1 = 287.
                if (moveLength[index] < -spacing)
                {
                    moveLength[index] = spacing * (copyMax - 1) + moveLength[index] % -spacing;
                }
            }
            index++;
        }
    }
}
