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
		unit.SetActive (false);

		foreach (GameObject a in colList) {
			Destroy (a);		
		}
		colList = new List<GameObject>();

		print ("History " + Info.main.history.Count);
		if (Info.main.history.Count == 0) {
			var g = Instantiate (unit, parent, false);
			g.SetActive (true);
			var t1 = g.transform.Find ("Text").GetComponent<Text> ();
			var t2 = g.transform.Find ("Text_Dead").GetComponent<Text> ();

			var s = DataBase.dataText [700].text.GetText().Split('@');
			t1.text = "" + s [0];
			t2.text = "";
			colList.Add (g);
		}else{
			foreach (string t in Info.main.history) {
				var g = Instantiate (unit, parent, false);
				g.SetActive (true);
				var t1 = g.transform.Find ("Text").GetComponent<Text> ();
				var t2 = g.transform.Find ("Text_Dead").GetComponent<Text> ();

				var s = t.Split('@');
				t1.text = "" + s [0];
				t2.text = "" + s [1];
				colList.Add (g);
			}
		}
	}

	void Start() {
	}
	void Update() {
	}
}
