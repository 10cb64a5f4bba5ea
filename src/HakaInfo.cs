using UnityEngine;

public class HakaInfo : MonoBehaviour
{
	[HideInInspector]
	public string text = "";

	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{

	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{

		}
	}
}
