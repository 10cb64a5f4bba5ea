/*
 * Letterboxes or pillarboxes the attached camera so its viewport keeps a width-to-height ratio,
 * 9:16 by default, recomputed every LateUpdate so screen size changes are followed.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraAspect : MonoBehaviour
{
    //シェーダーにあわせる大きさ
    public float x_aspect = 9;
    public float y_aspect = 16;


    float scale = 1f;
    void Awake()
    {
        Camera camera = GetComponent<Camera>();
        Rect rect = calcAspect(x_aspect, y_aspect);
        camera.rect = rect;
        // Both sides are later multiplied by this same scale, which cancels in the ratio.
        scale = camera.orthographicSize / (Screen.height / 2f);
        
    }

    private void LateUpdate()
    {
        Camera camera = GetComponent<Camera>();
        Rect rect = calcAspect(x_aspect*scale, y_aspect*scale);
        camera.rect = rect;
    }
    // アスペクトを計算
    private Rect calcAspect(float width, float height)
    {
        float targetAspect = width / height;                                // 希望とする比率または画像が16:9で背景を作成しているから
        float windowAspect = (float)Screen.width / (float)Screen.height;    // スマホなどの実画面解像度
        // Example: target 9/16 = 0.5625 on a 1080x2400 screen (0.45) gives 0.8, so the view is 0.8
        // high with 0.1 bars above and below.
        float scaleHeight = windowAspect / targetAspect;            // 実際の割合と希望する比率を算出し 差を実画面の比率にかける
        Rect rect = new Rect(0.0f, 0.0f, 1f, 1f);
        if (1.0f > scaleHeight)
        {   // 差が1以下の場合は上下に差が出て影響を受けるのでそれぞれを設定
            rect.x = 0;
            rect.y = (1.0f - scaleHeight) / 2.0f;
            rect.width = 1;
            rect.height = scaleHeight;
        }
        else
        {   // 差が1より大きい場合は左右に差が出て影響を受けるのでそれぞれを設定
            // Wider screens: 1 / scaleHeight is the width kept, centred with equal side bars.
            float scaleWidth = 1.0f / scaleHeight;
            rect.x = (1.0f - scaleWidth) / 2.0f;
            rect.y = 0;
            rect.width = scaleWidth;
            rect.height = 1;
        }
        return rect;
    }
}
