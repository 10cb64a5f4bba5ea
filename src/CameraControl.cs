/*
 * Moves the camera from startPosition toward targetPosition over timeToReachTarget unscaled
 * seconds, lerping only the enabled axes (wide for x, high for y) and keeping z. SetDestination
 * adds offset to the goal and restarts progress; LateUpdate advances it each frame.
 */
using UnityEngine;


[DefaultExecutionOrder(100)]
public class CameraControl : MonoBehaviour
{
  public bool offsetXflip;
  public bool wide;//x軸移動するか  
  public bool high;//y軸移動するか
  private Vector3 offset;//カメラ差分
  public bool offsetFlag;//カメラをキャラクターの真後ろに固定しない　カメラの差分を取る
                         // カメラの移動にスムージング効果を適用
  private float offsetx;
  private float t = 0.0f;//足りない画面を戻す割合
  Vector3 startPosition;//カメラの戻る地点
  Vector3 targetPosition;//戻る先
  float timeToReachTarget;

  // Use this for initialization
  void Start()
  {
    CameraInit();
    startPosition = transform.position;
    targetPosition = transform.position;
  }

  public void CameraInit()
  {
    if (offsetFlag)
    {
      // Start calls this before targetPosition is set, so targetPosition is still the zero vector
      // and offset equals the camera's current position.
      offset = transform.position - targetPosition;
    }
    else
    {
      offset = new Vector3(0, 100, transform.position.z);

    }
    offsetx = offset.x;
  }

  /// <summary>
  /// LateUpdate is called every frame, if the MonoBehaviour is enabled.
  /// </summary>
  void LateUpdate()
  {
    Approaches();

  }

  public void OffsetFlip(int dir)
  {
    if (offsetXflip)
    {
      // dir -1 mirrors the stored x offset; it takes effect on the next SetDestination.
      offset = new Vector3(offsetx * dir, offset.y, offset.z);

    }
  }


  public void Approaches(bool soku = false)
  {
    // A zero duration jumps straight to the target.
    if (timeToReachTarget == 0f)
    {
      t = 1f;
    }
    else
    {
      // Mathf.Lerp clamps t to 1, so overshoot is harmless; a 0.5-second move at 60 frames per
      // second adds 1/30 a frame and ends after about 15 frames.
      t += Time.unscaledDeltaTime / timeToReachTarget;
      if (soku)
      {
        t = 1;
      }
    }

    float x = transform.position.x;
    float y = transform.position.y;

    if (wide)
    {
      x = Mathf.Lerp(startPosition.x, targetPosition.x, t);
    }

    if (high)
    {
      y = Mathf.Lerp(startPosition.y, targetPosition.y, t);
    }

    // カメラの位置を補間して更新
    transform.position = new Vector3(x, y, transform.position.z);
  }

  /// <summary>
  /// カメラ偏向位置設定
  /// </summary>
  /// <param name="destination">偏向先</param>
  /// <param name="time">補正時間</param>
  public void SetDestination(Vector3 destination, float time)
  {
    // 補間割合を0%にする
    t = 0;

    // 現在のカメラの位置を開始地点にする
    startPosition = transform.position;

    // 補正時間を設定
    timeToReachTarget = time;

    // 偏向先を設定
    targetPosition = destination + offset;
  }

}
