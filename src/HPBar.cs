/*
 * A character's small HP gauge. SetUpdate scales the fill child's width to hp / hpMax, and state
 * is true while HP is low (under dangerRate of the maximum, the same 35% at which the status
 * gauge turns red); the player then plays its warning sound and the status screen shows the
 * hurt face.
 */
using UnityEngine;

public class HPBar : MonoBehaviour
{
	public Transform fill;
	public float dangerRate = 0.35f;
	public bool state;

	public void SetUpdate(float hpMax, float hp)
	{
		// E.g. 3 of 10 HP gives a fill 0.3 wide and state true.
		float rate = Mathf.Clamp(hp / hpMax, 0f, 1f);
		fill.localScale = new Vector3(rate, fill.localScale.y, fill.localScale.z);
		state = rate < dangerRate;
	}
}
