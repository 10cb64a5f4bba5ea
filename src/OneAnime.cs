/*
 * Plays breakAnime once over animeTime seconds after play is set, then sets finish and keeps the
 * last frame shown; while waitOneFrame is set and play is not, it shows frame 0.
 */
using UnityEngine;

public class OneAnime : MonoBehaviour
{
	public float animeTime = 1f;
	private float animeCnt;

	public bool play;
	public bool finish;

	public Sprite[] breakAnime;

	public bool waitOneFrame;

	SpriteRenderer spriteRenderer;

	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if(play&&!finish) {
			animeCnt += Time.deltaTime;
			if(animeCnt>=animeTime) {
				finish = true;
			}
			else {
				// Each sprite gets animeTime divided by the sprite count, so with four sprites
				// over 1 s, 0.6 s shows index 2.
				spriteRenderer.sprite = breakAnime[((int)((animeCnt / (animeTime / breakAnime.Length))) % breakAnime.Length)];
			}
		}
		if(waitOneFrame&&!play&&!finish) {
			spriteRenderer.sprite = breakAnime[0];
		}
	}
}
