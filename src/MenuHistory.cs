/*
 * Rebuilds the history list each time the panel is enabled. It destroys the rows from the last
 * time, hides the template, and clones one row per record in Info.main.history. Each record is
 * split on '@': part 0 goes to Text and part 1 to Text_Dead. With no history, one row shows the
 * first '@' part of text 700 and an empty Text_Dead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuHistory : MonoBehaviour
{
	public Transform parent;
	public GameObject unit;
	List<GameObject> colList = new List<GameObject>();

	void OnEnable()
	{
		// The template stays hidden so only the clones show; each clone is switched on by itself.
		unit.SetActive (false);

		foreach (GameObject a in colList) {
			Destroy (a);		
		}
		colList = new List<GameObject>();

		print ("History " + Info.main.history.Count);
		if (Info.main.history.Count == 0) {
			var row = Instantiate (unit, parent, false);
			row.SetActive (true);
			var text = row.transform.Find ("Text").GetComponent<Text> ();
			var textDead = row.transform.Find ("Text_Dead").GetComponent<Text> ();

			var parts = DataBase.dataText [700].text.GetText().Split('@');
			text.text = "" + parts [0];
			textDead.text = "";
			colList.Add (row);
		}else{
			foreach (string record in Info.main.history) {
				var row = Instantiate (unit, parent, false);
				row.SetActive (true);
				var text = row.transform.Find ("Text").GetComponent<Text> ();
				var textDead = row.transform.Find ("Text_Dead").GetComponent<Text> ();

				var parts = record.Split('@');
				text.text = "" + parts [0];
				// Each record needs at least one '@', because parts[1] is read from every split.
				textDead.text = "" + parts [1];
				colList.Add (row);
			}
		}
	}

	void Start() {
	}
	void Update() {
	}
}
