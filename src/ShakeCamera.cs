/*
 * Shakes its object, usually the camera, around where it stands. SetData sets how long a shake
 * lasts and how far it may move on each axis; Shake starts one, or stops it when the time is 0.
 * Update takes back the last frame's offset and LateUpdate adds a new random one, so others
 * (CameraControl, order 100, runs between the two) move the object from where it stands, and it
 * ends there when the shake is over.
 */
using UnityEngine;

[DefaultExecutionOrder(101)]
public class ShakeCamera : MonoBehaviour
{
	private float time;
	private Vector3 power;
	private float cnt;        // seconds of shaking left
	private Vector3 offset;   // offset added this frame

	public void SetData(float time, Vector3 power)
	{
		this.time = time;
		this.power = power;
	}

	public void Shake()
	{
		cnt = time;
	}

	void Update()
	{
		transform.localPosition -= offset;
		offset = Vector3.zero;
	}

	void LateUpdate()
	{
		if (cnt > 0)
		{
			cnt -= Time.deltaTime;
			if (cnt > 0)
			{
				offset = new Vector3(Random.Range(-power.x, power.x), Random.Range(-power.y, power.y), Random.Range(-power.z, power.z));
			}
		}
		transform.localPosition += offset;
	}
}
