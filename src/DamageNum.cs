/*
 * Floating damage number that rises at 30 units per second, keeps its starting orientation while
 * its parent turns, and removes itself after one second; SetText reveals the value on three
 * NumSprite components in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageNum : MonoBehaviour
{
	Quaternion m_DefaultRotation;

	void Start()
	{
		Destroy(this.gameObject, 1f);
		this.m_DefaultRotation = this.transform.localRotation;

	}//void Start()

	void FixedUpdate()
	{
		transform.position += (Vector3.up * 30 * Time.fixedDeltaTime);

		// Cancels the parent's rotation each step so the number does not spin with the object it
		// is attached to.
		if (this.transform.parent)
			this.transform.localRotation = Quaternion.Inverse(this.transform.parent.rotation) * this.m_DefaultRotation;

	}//void FixedUpdate()

	public void SetText(int num)
	{
		this.StartCoroutine(this.PlayAnime(num));

	}//public void SetText()

	/// <summary>
	/// Writes the number into components 2, 1 and 0 in that order, clearing the first after 0.1 s
	/// and the second after 0.063 s; the last one keeps its text until the object is destroyed.
	/// </summary>
	IEnumerator PlayAnime(int num)
	{
		//---1段目
		GetComponents<NumSprite>()[2].enabled = true;
		GetComponents<NumSprite>()[2].CharacterString = "" + num;
		GetComponents<NumSprite>()[2].enabled = false;
		yield return new WaitForSeconds(0.1f);
		GetComponents<NumSprite>()[2].CharacterString = "";

		//---2段目
		GetComponents<NumSprite>()[1].enabled = true;
		GetComponents<NumSprite>()[1].CharacterString = "" + num;
		GetComponents<NumSprite>()[1].enabled = false;
		yield return new WaitForSeconds(0.063f);
		GetComponents<NumSprite>()[1].CharacterString = "";

		//---3段目
		GetComponents<NumSprite>()[0].enabled = true;
		GetComponents<NumSprite>()[0].CharacterString = "" + num;
		GetComponents<NumSprite>()[0].enabled = false;

	}//IEnumerator PlayAnime()

}//public class DamageNum : MonoBehaviour
