/*
 * Forwards trigger contacts on this child collider to the parent's Chest, and keeps the collider
 * off until Start so no contact arrives before then.
 */
using UnityEngine;

public class ChestTrigger : MonoBehaviour {
	// Use this for initialization

	void Awake()
	{
		GetComponent<BoxCollider2D> ().enabled = false;
	}

	void Start () {

		GetComponent<BoxCollider2D> ().enabled = true;

	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		//EmptyObjectの参照を取り出す
		GameObject parent = transform.gameObject.transform.parent.gameObject;
		//EmptyObjectからChestスクリプトを取り出す
		Chest chest = parent.GetComponent<Chest> ();
		chest.RelayOnTriggerEnter(collider);
	}

	void Update()
	{
	}
}
