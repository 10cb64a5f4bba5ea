/*
 * Scrolls the object left at sp units per second, jumping back every interval units, for endless
 * looping motion.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveLoop : MonoBehaviour
{
    public float offsetX = 300;
    public float interval = 300;
    public float sp = 300;
    Vector3 firstPos;

    private float moveX;

    // Start is called before the first frame update
    void Start()
    {
        firstPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = firstPos + Vector3.left * (moveX + offsetX);
        moveX += Time.deltaTime * sp;
        // Keeps moveX in [0, interval), so the offset runs from offsetX to offsetX + interval and
        // then jumps back.
        moveX = moveX % interval;
    }
}
