/*
 * Cycles a SpriteRenderer through a frame array at animeSP frames per second, on scaled or
 * unscaled time, and can destroy its object after destroyTime seconds. SetSprite and Copy fill the
 * frames and settings that Update then reads.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour
{
	public Sprite [] sprite;
	public float animeSP = 8;
	private float animeCnt = 0;
	public bool unscaledDeltaTime;
	public bool destroy = false;
	public float destroyTime = 2;

	void Start()
	{
	}

	public static void Copy(GameObject target, GameObject source)
	{
		target.GetComponent<SpriteRenderer>().sprite = source.GetComponent<SpriteRenderer>().sprite;
		// Unless both objects carry this component, only the current sprite is copied.
		if (target.GetComponent<SpriteAnimation>() == null) return;
		if (source.GetComponent<SpriteAnimation>() == null) return;

		target.GetComponent<SpriteAnimation>().sprite = new Sprite[source.GetComponent<SpriteAnimation>().sprite.Length];
		for (int i = 0; i < source.GetComponent<SpriteAnimation>().sprite.Length; i++)
		{ 
			target.GetComponent<SpriteAnimation>().sprite[i] = source.GetComponent<SpriteAnimation>().sprite[i];
		}
		target.GetComponent<SpriteAnimation>().animeSP = source.GetComponent<SpriteAnimation>().animeSP;
		target.GetComponent<SpriteAnimation>().unscaledDeltaTime = source.GetComponent<SpriteAnimation>().unscaledDeltaTime;
		target.GetComponent<SpriteAnimation>().destroy = source.GetComponent<SpriteAnimation>().destroy;
		target.GetComponent<SpriteAnimation>().destroyTime = source.GetComponent<SpriteAnimation>().destroyTime;
	}

	public void SetSprite(Sprite [] anime)
	{
		// Shows the first frame at once, so anime must hold at least one sprite or this throws.
		GetComponent<SpriteRenderer>().sprite = anime[0];

		sprite = new Sprite[anime.Length];
		for (int i = 0; i < anime.Length; i++)
		{
			sprite[i] = anime[i];
		}
	}

	void Update()
	{
		if (sprite.Length == 0) return;

		if (unscaledDeltaTime) animeCnt += Time.unscaledDeltaTime;
		else animeCnt += Time.deltaTime;
		// The frame is elapsed seconds times speed, wrapped by frame count: 0.5 s at speed 8 with
		// 3 frames gives 4 % 3 = 1.
		GetComponent<SpriteRenderer>().sprite = sprite[(int)((animeCnt * animeSP) % sprite.Length)];

		// animeCnt never resets, so this counts seconds since the animation began.
		if (destroy && destroyTime - animeCnt < 0) Destroy(gameObject);
	}
}
