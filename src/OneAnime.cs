using UnityEngine;

public class OneAnime : MonoBehaviour
{
	public float animeTime = 1f;
	private float animeCnt;

	public bool play;
	public bool finish;

	public Sprite[] breakAnime;

	public bool waitOneFrame;

	SpriteRenderer sprite;

	void Start()
	{
		sprite = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if(play&&!finish) {
			animeCnt += Time.deltaTime;
			if(animeCnt>=animeTime) {
				finish = true;
			}
			else {
				sprite.sprite = breakAnime[((int)((animeCnt / (animeTime / breakAnime.Length))) % breakAnime.Length)];
			}
		}
		if(waitOneFrame&&!play&&!finish) {
			sprite.sprite = breakAnime[0];
		}
	}
}
