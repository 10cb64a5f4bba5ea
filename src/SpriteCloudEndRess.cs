using UnityEngine;

/// <summary>
/// Scrolls two copies of a cloud strip to the right in an endless loop. The second copy starts one
/// sprite width to the left of the first, with the width taken from this object's SpriteRenderer.
/// </summary>
public class SpriteCloudEndRess : MonoBehaviour {

	public GameObject    cloud;
	public float         sp = 32;
	GameObject[] clouds = new GameObject[2];

	// Use this for initialization

	void Start ()
	{
		float width = GetComponent<SpriteRenderer>().bounds.size.x;
		for (int i = 0; i < 2; i++)
		{
			Vector3  pos = new Vector3(transform.position.x -(width*i) ,transform.position.y,transform.position.z );
			clouds[i] = Instantiate(cloud,pos,Quaternion.identity);
		}
	}
	
	// Update is called once per frame
	private void Update ()
	{
		float width = GetComponent<SpriteRenderer>().bounds.size.x;
		foreach (GameObject c in clouds)
		{
			c.transform.position += Vector3.right * sp * Time.deltaTime;
		}
		foreach (GameObject c in clouds)
		{
			if (c.transform.position.x > transform.position.x + width)
			{
				// With width 10 and this object at x 0, the copy passing 10 moves to -10 and its
				// partner is set to exactly 0. This keeps the two copies one width apart without
				// drift.
				c.transform.position = new Vector3(transform.position.x - width, c.transform.position.y, c.transform.position.z);
                int partner = 0;
				if(c == clouds[0])
				{
					partner = 1;
				}
				clouds[partner].transform.position = new Vector3(transform.position.x, c.transform.position.y, c.transform.position.z);
			}
		}

	}
}
