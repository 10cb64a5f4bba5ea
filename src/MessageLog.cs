/*
 * Fades a UI Text in while sliding it 16 units up to its resting spot over the first 0.5 s, holds
 * it, then fades it out while sliding another 16 up over the final 0.5 s of life. Awake must
 * capture the resting position and colour before Update runs; time is unscaled while Info.actDont
 * is true.
 */
using UnityEngine;
using UnityEngine.UI;

// =====================================
// MessageLog.cs
// [概要]
//   メッセージログの
// =====================================
 
[DefaultExecutionOrder(-1)]
public class MessageLog : MonoBehaviour
{
    Color color;
    float alpha;
    float cnt;
    Vector3 pos0;
    Vector3 pos1;
    Vector3 pos2;

	float life = 1.5f;
    void Awake() {
        alpha = 0;
        color = GetComponent<Text>().color;
        GetComponent<Text>().color = new Color(color.r, color.g, color.b, alpha);
        pos1 = GetComponent<RectTransform>().anchoredPosition3D;
        pos0 = GetComponent<RectTransform>().anchoredPosition3D + Vector3.down * 16;
        pos2 = GetComponent<RectTransform>().anchoredPosition3D + Vector3.up * 16;
    }
	
	void Update() {
		if (Info.actDont == true) {
			cnt += Time.unscaledDeltaTime;
		} else {
			cnt += Time.deltaTime;
		}
        if (0.5f > cnt) {
			GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(pos0, pos1, cnt / 0.5f);
			alpha = Mathf.Lerp(0, 1, cnt/0.5f);
		}
        if (life - 0.5f < cnt) {
			GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(pos1, pos2, (cnt - (life - 0.5f)) / 0.5f);
			alpha = Mathf.Lerp(1, 0, (cnt - (life - 0.5f))/0.5f);
        }
        GetComponent<Text>().color = new Color(color.r, color.g, color.b, alpha);
    }

    public void SetLife(float time = 1.5f) {
        life = time;
    }
    public void SetLife2() {
        // Jumps the counter to the start of the fade-out so the exit slide starts from wherever
        // the text sits now; if fade-out has already begun this does nothing.
        if (cnt < life - 0.5f) {
            cnt = life - 0.5f;
			pos1 = GetComponent<RectTransform>().anchoredPosition3D;
        }
    }
}
