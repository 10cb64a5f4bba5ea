/*
 * Swaps this SpriteRenderer between the pika sprite and the sprite it had at Start.
 */
using UnityEngine;

public class SpritePika : MonoBehaviour {

	public Sprite pika;
	private Sprite normal;
	// Use this for initialization
	void Start ()
	{
		// normal is captured only here, so SetPika(false) called before Start sets a null sprite.
		normal = GetComponent<SpriteRenderer>().sprite;
	}
	public void SetPika(bool flag)
	{
		if (flag)
		{
			GetComponent<SpriteRenderer>().sprite = pika;
		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = normal;
		}
	}

	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
