using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scatters max randomly chosen cloud sprites over a rectangle reaching rectW right and rectH down
/// from this object, adds the preset clouds, and moves them all right at sp units per second.
/// </summary>
public class SpriteCloud : MonoBehaviour {

	public float rectW;
	public float rectH;
	public GameObject    cloud;
	public Sprite[]      spriteCloud;
	public int[]         ae;            //今は未使用
	public int           max;
	public GameObject[]  defaults;
	public float         sp = 32;
	List<GameObject> clouds = new List<GameObject>();






	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < max; i++)
		{
			Vector3  pos = new Vector3(transform.position.x +  Random.Range(0,rectW) ,transform.position.y - Random.Range(0,rectH),transform.position.z );

			GameObject go = Instantiate(cloud,pos,Quaternion.identity);

			go.GetComponent<SpriteRenderer>().sprite = spriteCloud[Random.Range(0, spriteCloud.Length)];
			clouds.Add(go);
			
		}
		for (int i = 0; i < defaults.Length; i++)
		{
			clouds.Add(defaults[i]);
		}
	}

	// Update is called once per frame
	private void Update ()
	{
		foreach (GameObject go in clouds)
		{
			go.transform.position += Vector3.right * sp * Time.deltaTime;
			// A cloud past the right edge jumps back to this object's x and keeps its height, so
			// the clouds loop across the same strip.
			if (go.transform.position.x > transform.position.x + rectW)
			{
				go.transform.position = new Vector3(transform.position.x, go.transform.position.y, go.transform.position.z);
			}
		}
	}
}
