/*
 * Draws the EdgeCollider2D's segments as blue gizmos, in edit mode as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShowedgeCollider : MonoBehaviour
{
    private EdgeCollider2D thisCollider;
    private Vector2[] points;
    private Vector3 origin;

    // Start is called before the first frame update
    void Start()
    {
        thisCollider = gameObject.GetComponent<EdgeCollider2D>();
        points = thisCollider.points;
        // Points and position are cached once, so later moves or edits show only after Start runs
        // again; rotation and scale are not applied.
        origin = thisCollider.transform.position;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        for (int i = 0; points != null && i < points.Length - 1; i++)
        {
            Gizmos.DrawLine(
                new Vector3(points[i].x + origin.x, points[i].y + origin.y),
                new Vector3(points[i + 1].x + origin.x, points[i + 1].y + origin.y));
        }
    }
}
