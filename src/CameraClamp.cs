/*
 * Runs after CameraControl (order 500) and clamps the camera so the optional top, down, left and
 * right transforms are not passed by the visible edges, which come from Camera.main's viewport
 * corners. Positions are truncated to whole units. If both side bounds are set and the view is at
 * least as wide as the gap between them, the camera is centred between them.
 */
using UnityEngine;

[DefaultExecutionOrder(500)]
public class CameraClamp : MonoBehaviour
{
  public Transform top;
  public Transform down;
  public Transform left;
  public Transform right;
  public float offsetDownW;
  public float offsetDown;

  void Awake()
  {

  }

  Vector3 pos;
  float testOld = -888;
  void Start()
  {
    print("CameraClampカメラZ座標" + transform.position.z);
    pos = transform.position;

  }

  //カットによるカメラの適正化
  void LateUpdate()
  {
    // 画面左下のワールド座標をビューポートから取得
    Vector3 cameraMinPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
    // 画面右上のワールド座標をビューポートから取得
    Vector3 cameraMaxPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));

    // Viewport height offsetDown / offsetDownW marks a bottom strip, such as 200/1600 for one
    // eighth; the down bound is held at that line instead of the screen bottom.
    Vector3 cameraMinPosDown = Camera.main.ViewportToWorldPoint(new Vector3(0, offsetDown / offsetDownW, Camera.main.nearClipPlane));

    pos = transform.position;

    if (top != null)
    {
      if (top.position.y <= cameraMaxPos.y)
      {
        float halfHeight = (cameraMaxPos.y - cameraMinPos.y) / 2;
        pos.y = (int)(top.position.y - halfHeight);

      }
    }
    if (down != null)
    {
      if (down.position.y >= cameraMinPosDown.y)
      {
        float halfHeight = (cameraMaxPos.y - cameraMinPos.y) / 2;
        // Adds the strip's world height so the down bound lines up with the strip's top edge.
        pos.y = (int)(down.position.y + halfHeight + (cameraMinPos.y - cameraMinPosDown.y));

      }
    }

    if (left != null)
    {
      if (left.position.x >= cameraMinPos.x)
      {
        float halfWidth = (cameraMaxPos.x - cameraMinPos.x) / 2;
        pos.x = (int)(left.position.x + halfWidth);

        if (right != null && cameraMaxPos.x - cameraMinPos.x >= right.position.x - left.position.x)
        {
          // The cast comes before the division, so this is integer division: bounds 0 and 101 give
          // 50.
          pos.x = (int)(right.position.x + left.position.x) / 2;
        }

      }
    }
    if (right != null)
    {
      if (right.position.x <= cameraMaxPos.x)
      {
        float halfWidth = (cameraMaxPos.x - cameraMinPos.x) / 2;
        // Right is checked after left, so when both apply, right decides the position unless the
        // centring case holds.
        pos.x = (int)(right.position.x - halfWidth);
        if (left != null && cameraMaxPos.x - cameraMinPos.x >= right.position.x - left.position.x)
        {
          pos.x = (int)(right.position.x + left.position.x) / 2;
        }

      }
    }
    if (pos.z == 0) print("CameraClamp FixedUpdateカメラZ座標" + pos.z + " old=" + testOld);
    testOld = pos.z;

    transform.position = pos;

  }
}
