/*
 * Fills two texts from ids 1250 and 1251 on enable. OnReview opens DataBase.baseURLAndroid and
 * then calls ButtonSelect on the parent Menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuReview: MonoBehaviour
{
	public Menu parent;
	public Roll2 main;
	public Text tweetMain;
	public Text tweetButton;


	void Start()
	{
	}

	void OnEnable()
	{
		tweetMain.text = DataBase.dataText [1250].text.GetText();
		tweetButton.text = DataBase.dataText [1251].text.GetText();
	}

	void Update()
	{
		if (GetComponent<Key2> ().GetKeyU ()) {
		}
	}

	public void OnReview(){
		Application.OpenURL (DataBase.baseURLAndroid);
		parent.ButtonSelect ();
	}
}
