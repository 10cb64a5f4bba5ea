/*
 * Turns into an enemy once the player touches it. The first Player contact pauses sound, plays a
 * cue, shows the mimic message and spawns a detached effect that lasts three seconds. After
 * changeCntMax seconds the object is destroyed and tempEnemy is spawned in its place with
 * tempEnemyID.
 */
using UnityEngine;

public class Mimic : MonoBehaviour
{
	[HideInInspector]
	public string log;

	public int tempEnemyID;
	public Enemy tempEnemy;

	public GameObject changeEffect;

	float changeCnt;
	bool changeFlag;
	float changeCntMax = 1f;

	void Start()
	{

	}

	void OnTriggerStay2D(Collider2D other)
	{
		if(changeFlag) {
			return;
		}
		if(other.tag!="Player") {
			return;
		}
		changeFlag = true;

		Sound.PauseMoment(1,0);
		Sound.Play(15,1,false);
		Info.main.SetMessageSel(Message.MessageType.Mimic,false);
		if(changeEffect) {
			var obj = Instantiate(changeEffect,transform,false);
			obj.transform.SetParent(null,true);
			Destroy(obj,3f);
		}
	}

	void Update()
	{
		if(changeFlag) {
			changeCnt += Time.deltaTime;
			if(changeCnt > changeCntMax) {
				Destroy(gameObject);
				Enemy enemy = Instantiate(tempEnemy,gameObject.transform.position,Quaternion.identity);
				enemy.tempID = tempEnemyID;
			}
		}
	}
}
