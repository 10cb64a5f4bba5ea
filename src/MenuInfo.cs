/*
 * Fills the about-panel texts from text ids 1300 to 1305 on enable. Three button handlers open
 * URLs taken from DataBase through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuInfo : MonoBehaviour
{
	public Text verText;
	public Text devText;
	public Text siteText;
	public Text twitterText;
	public Text privacyText;
	public Text copylightText;


	void OnEnable()
	{
		// Only the version line goes through ReplaceText.
		verText.text = Info.main.ReplaceText (DataBase.dataText[1300].text.GetText());
		devText.text = DataBase.dataText [1301].text.GetText();
		siteText.text = DataBase.dataText [1302].text.GetText();
		twitterText.text = DataBase.dataText [1303].text.GetText();
		privacyText.text = DataBase.dataText [1304].text.GetText();
		copylightText.text = DataBase.dataText [1305].text.GetText();
	}

	void Start() {
	}
	void Update() {
	}

	public void OnSite()
	{
		Application.OpenURL (DataBase.baseSiteURL);
	}

	public void OnTwitter()
	{
		Application.OpenURL (DataBase.baseTwitterURL);
	}

	public void OnPrivacy()
	{
		Application.OpenURL (DataBase.basePrivacyURL);
	}
}
