/*
 * Shows a frame rate in fpsText: Update counts frames, and once at least half a second of real
 * time has passed, it writes the count divided by those seconds and restarts both.
 */
using UnityEngine;
using UnityEngine.UI;

// FPSが表示できるようになっただけのクラス
public class FPS : MonoBehaviour
{
    public Text fpsText; // パフォーマンス表示テキスト
    private int frameCount; // フレーム数カウント
    private float prevTime; // 前回時間保存

    // 開始時
    private void Start()
    {
        frameCount = 0;
        prevTime = 0f;
    }

    // アップデート
    private void Update()
    {
        frameCount++;
        var time = Time.realtimeSinceStartup - prevTime;

        if (time >= 0.5f)
        {
            fpsText.text = "FPS=" + frameCount / time;
            frameCount = 0;
            prevTime = Time.realtimeSinceStartup;
        }
    }
}
