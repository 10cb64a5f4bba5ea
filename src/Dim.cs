/*
 * Fades a black overlay in and back out over a set time, using unscaled time so it still runs
 * while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dim : MonoBehaviour
{
	public Image blackImage;
	private float cnt;
	private bool dimming;
	private AnimationCurve curve;

	private float max = 1f;

	private void Start()
	{
		// Curve shape: alpha goes from 0 to 1 by 40% of the time, holds until 60%, then returns to
		// 0.
		this.curve = new AnimationCurve();
		this.curve.AddKey(new Keyframe(0f, 0f, 0f, 0f));
		this.curve.AddKey(new Keyframe(0.4f, 1f, 0f, 0f));
		this.curve.AddKey(new Keyframe(0.6f, 1f, 0f, 0f));
		this.curve.AddKey(new Keyframe(1f, 0f, 0f, 0f));
	}

	private void Update()
	{
		if (this.dimming)
		{
			this.cnt += Time.unscaledDeltaTime;
			if (this.cnt >= this.max)
			{
				this.dimming = false;
				this.blackImage.enabled = false;
			}
			// For example, with SetDim(2) and cnt at 0.8, the input is 0.4 and alpha is 1.
			this.blackImage.color = new Color(0f, 0f, 0f, this.curve.Evaluate(this.cnt / this.max));
		}
	}

	public void SetDim(float time)
	{
		this.dimming = true;
		this.cnt = 0f;
		this.max = time;
		this.blackImage.enabled = true;
	}
}
