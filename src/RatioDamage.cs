/*
 * While a Player-tagged object touches this collider, it loses ratio percent of its maximum HP on
 * each physics contact step, truncated and at least 1. Maximum HP 35 at ratio 10 gives 3, and
 * maximum HP 5 gives 0, which becomes 1.
 */
using UnityEngine;

public class RatioDamage : MonoBehaviour {
	[HideInInspector]
	public string log;				//HPの名
	public float ratio = 10;         //毎フレームの減らす比率

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	private void OnCollisionStay2D(Collision2D collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			int damage = (int) (collision.gameObject.GetComponent<CharBase>().GetHpMax() * (ratio / 100));
			if (damage <= 0)
			{
				damage = 1;
			}
			collision.gameObject.GetComponent<CharBase>().Damage(gameObject, damage, (int)CharBase.DamageType.TRAP, 1.0f, false, 0,0, true);
		}
	}
}
