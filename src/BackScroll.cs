/*
 * Scrolls a UI element rightward forever at sp units per unscaled second. In Start the original
 * clones itself once and places the clone one tile width to its left. Each copy jumps back to its
 * start after travelling w, so the two leapfrog and leave no gap. NoInstant marks the clone so it
 * does not clone again.
 */
using UnityEngine;

public class BackScroll : MonoBehaviour
{
    float movex;
    public float sp = 3;
    float w;
    public float offsetW;
    bool instant = true;
    Vector3 firstPos;

    // Start is called before the first frame update
    void Start()
    {
        // w is twice the tile width, e.g. width 400 at scale 1 with offsetW 0 gives w = 800, so
        // the clone sits 400 to the left.
        w = GetComponent<RectTransform>().transform.localScale.x * GetComponent<RectTransform>().sizeDelta.x;
        w += offsetW;

        w = w * 2;

        if (instant)
        {
            var obj = Instantiate(gameObject, transform.parent);
            // NoInstant runs before the clone's Start, so the clone skips this block and never
            // clones itself.
            obj.GetComponent<BackScroll>().NoInstant();
            obj.GetComponent<RectTransform>().anchoredPosition3D += Vector3.left * w / 2;
            // The original starts halfway through its cycle, so its first jump comes after w/2,
            // into the slot where the clone began.
            movex = w /2;
        }
        firstPos = GetComponent<RectTransform>().anchoredPosition3D;
    }

    public void NoInstant()
    {
        instant = false;
    }

    // Update is called once per frame
    void Update()
    {
        var step = Time.unscaledDeltaTime * sp;
        movex += step;
        if (movex > w)
        {
            movex = 0;

            if (instant)
            {
                GetComponent<RectTransform>().anchoredPosition3D = firstPos + Vector3.left * w / 2;
            }
            else
            {
                GetComponent<RectTransform>().anchoredPosition3D = firstPos;
            }
        }
        GetComponent<RectTransform>().anchoredPosition3D += Vector3.right * step;

    }
}
