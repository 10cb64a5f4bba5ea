/*
 * Blinks a sprite, switching between opaque white and transparent black every ninth of a second.
 */
using UnityEngine;

public class Tenmetu : MonoBehaviour
{
	private float flashingCnt = 0;

	void Start()
	{
	}

	void Update()
	{
        int lit = (int)(flashingCnt * 9f) % 2;
        GetComponent<SpriteRenderer>().color = new Color(lit, lit, lit, lit);

        flashingCnt += Time.deltaTime;
	}
}
