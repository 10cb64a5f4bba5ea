/*
 * Builds a collapsible settings list each time it is enabled: four sections cloned from the
 * mainField template, each with a header button and a body of dropdown or slider rows. Section 1
 * holds the music and sound sliders; the other sections hold dropdowns whose options come from a
 * localized string split on '/'. Every control handler stores its value in a field and calls
 * ValueUpdate, which copies all fields to Sound and Info, applies volume and camera size, and
 * saves them to PlayerPrefs. Header taps open or close a section, and UpdateContent resizes the
 * scroll content to match. Changing the language re-reads every registered label and dropdown
 * through StringUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[DefaultExecutionOrder(10)]
public class MenuSetting_new : MonoBehaviour
{
	public GameObject mainField;
	public Transform parent;
	public RectTransform content;
	public ScrollRect scroll;
	public Sprite muteSprite;

	private int musicVol = 1;
	private int soundVol = 1;
	private int select = 0;
	private int camvol = 0;
	private int languagevol = 0;
	private int fastforward = 0;
	private int difficulty = 0;
	private int autoattack = 0;

	private List<Text> textList = new List<Text>();
	private List<int> textListID = new List<int>();
	private List<Dropdown> textDrop = new List<Dropdown>();
	private List<int> textDropID = new List<int>();

	/// <summary>
	/// Rows per section: three dropdowns in section 0, two sliders in section 1, and one dropdown
	/// each in sections 2 and 3.
	/// </summary>
	private int[] subnum = new int[4] {
		3,
		2,
		1,
		1
	};

	/// <summary>
	/// Stays false while OnEnable builds the controls, so ValueUpdate skips the click sound for
	/// values assigned during the build; it is set to true at the end.
	/// </summary>
	private bool isPi;
	/// <summary>
	/// Row height and template width are measured from mainField only while they are still 0, so
	/// they are read on the first enable and cached after that.
	/// </summary>
	private float subunith;
	private float unitw;

	/// <summary>
	/// The viewport's offsetMax is captured on the first enable; Update switches between this value
	/// and zero depending on the scrollbar.
	/// </summary>
	private Vector2 viwOffsetMax = Vector2.zero;

	/// <summary>
	/// Total body height of each section, which is subunith times its row count; with a row height
	/// of 50, section 0 gets 150.
	/// </summary>
	private float[] unith = new float[4];

	/// <summary>
	/// Marks which sections are open; it is reset to all closed on each enable.
	/// </summary>
	private bool[] isMainButton = new bool[4];


	private GameObject[] mainFields = new GameObject[4];

	void OnEnable()
	{
		// The lists are recreated on each enable because the controls they point to are rebuilt
		// below.
		textList = new List<Text>();
		textListID = new List<int>();
		textDrop = new List<Dropdown>();
		textDropID = new List<int>();

		isPi = false;
		isMainButton = new bool[4];

		// Loads the shared settings, and ValueUpdate then writes them straight back, applies them
		// and saves them.
		musicVol = Sound.musicVol;
		soundVol = Sound.soundVol;
		languagevol = Info.languageType;
		camvol = Info.cameraVol;
		difficulty = Info.difficultyVol;
		fastforward = Info.fastforwardVol;
		autoattack = Info.autoattackVol;

		ValueUpdate();


		if(viwOffsetMax==Vector2.zero) {
			viwOffsetMax = scroll.viewport.GetComponent<RectTransform>().offsetMax;
			print("viwOffsetMax " + viwOffsetMax);
		}

		if(unitw == 0) {
			unitw = mainField.GetComponent<RectTransform>().sizeDelta.x;
		}
		if(subunith == 0) {
			subunith = mainField.transform.Find("SubField/Unit").gameObject.GetComponent<RectTransform>().sizeDelta.y;
		}

		//前回のList生成を削除
		foreach(var a in mainFields) {
			Destroy(a);
		}

		Text text = null;


		// The template is hidden so only the clones show; each clone starts collapsed, with its
		// size set to the header button's size.
		mainField.SetActive(false);
		for(int mainCount = 0;mainCount<4;mainCount++) {
			mainFields[mainCount] = Instantiate(mainField,parent);
			mainFields[mainCount].SetActive(true);
			mainFields[mainCount].transform.Find("SubField").gameObject.SetActive(false);
			mainFields[mainCount].transform.Find("SubFieldSlider").gameObject.SetActive(false);
			var MainSize = mainFields[mainCount].transform.Find("MainButton").gameObject.GetComponent<RectTransform>().sizeDelta;
			mainFields[mainCount].GetComponent<RectTransform>().sizeDelta = MainSize;

			// A copy of the loop counter gives each lambda its own index; capturing mainCount
			// directly would hand every button the value 4 left after the loop.
			var fieldIndex = mainCount;
			mainFields[mainCount].transform.Find("MainButton").GetComponent<Button>().onClick.AddListener(() => { OnButton(fieldIndex); });

			text = mainFields[mainCount].transform.Find("MainButton/Text").GetComponent<Text>();
			switch (mainCount) {
				case 0:
				text.text = DataBase.dataText[1430].text.GetText();
				AddListText(text,1430);
				break;
				case 1:
				text.text = DataBase.dataText[1431].text.GetText();
				AddListText(text,1431);
				break;
				case 2:
				text.text = DataBase.dataText[1432].text.GetText();
				AddListText(text,1432);
				break;
				case 3:
				text.text = DataBase.dataText[1433].text.GetText();
				AddListText(text,1433);
				break;
			}

			unith[mainCount] = 0f;
			GameObject firstUnit;
			bool isDropDown = false;
			// Section 1 uses the slider row template, and the other sections use the dropdown
			// template.
			if(mainCount!=1) {
				isDropDown = true;
				firstUnit = mainFields[mainCount].transform.Find("SubField/Unit").gameObject;
			}
			else {
				isDropDown = false;
				firstUnit = mainFields[mainCount].transform.Find("SubFieldSlider/Unit").gameObject;
			}
			// The first row reuses the template row already inside the clone; further rows are
			// cloned next to it under the same parent.
			for(int subCount = 0;subCount<subnum[mainCount];subCount++) {
				GameObject unit;
				if(subCount==0) {
					unit = firstUnit;
				}
				else {
					unit = Instantiate(firstUnit,firstUnit.transform.parent);
				}

				text = unit.GetComponentInChildren<Text>();
				switch (mainCount) {
					case 0:
					if(subCount==0) {
						text.text = DataBase.dataText[1450].text.GetText();
						AddListText(text,1450);
					}
					if(subCount==1) {
						text.text = DataBase.dataText[1452].text.GetText();
						AddListText(text,1452);
					}
					if(subCount==2) {
						text.text = DataBase.dataText[1460].text.GetText();
						AddListText(text,1460);
					}
					break;
					case 1:
					if(subCount==0) {
						text.text = DataBase.dataText[1454].text.GetText();
						AddListText(text,1454);
					}
					if(subCount==1) {
						text.text = DataBase.dataText[1456].text.GetText();
						AddListText(text,1456);
					}
					break;
					case 2:
					text.text = DataBase.dataText[1458].text.GetText();
					AddListText(text,1458);
					break;
					case 3:
					text.text = DataBase.dataText[1462].text.GetText();
					AddListText(text,1462);
					break;
				}

				// The listener is attached before drop.value is set, so an assignment that changes
				// the value calls the handler, which stores that same setting again; isPi keeps
				// the click sound silent.
				if(isDropDown) {
					var drop = unit.transform.Find("Dropdown").GetComponent<Dropdown>();
					var nowList = new List<string>();
					drop.ClearOptions();
					int nowValue = 0;

					switch (mainCount) {
						case 0:
						if(subCount==0) {
							AddListText(drop,1451);
							string[] split = DataBase.dataText[1451].text.GetText().Split('/');
							foreach(var b in split) {
								nowList.Add(b);
							}
							// Each lambda ignores its int argument and passes the captured
							// dropdown, so the handler reads drop.value itself.
							drop.onValueChanged.AddListener((int a) => { OnDifficulty(drop); });
							nowValue = Info.difficultyVol;
						}
						if(subCount==1) {
							AddListText(drop,1453);
							string[] split = DataBase.dataText[1453].text.GetText().Split('/');
							foreach(var b in split) {
								nowList.Add(b);
							}
							drop.onValueChanged.AddListener((int a) => { OnFastforward(drop); });
							nowValue = Info.fastforwardVol;
						}
						if(subCount==2) {
							AddListText(drop,1461);
							string[] split = DataBase.dataText[1461].text.GetText().Split('/');
							foreach(var b in split) {
								nowList.Add(b);
							}
							drop.onValueChanged.AddListener((int a) => { OnAutoattack(drop); });
							nowValue = Info.autoattackVol;
						}
						break;
						case 2:
						AddListText(drop,1459);
						string[] split2 = DataBase.dataText[1459].text.GetText().Split('/');
						foreach(var b in split2) {
							nowList.Add(b);
						}
						drop.onValueChanged.AddListener((int a) => { OnCamera(drop); });
						nowValue = Info.cameraVol;
						break;
						case 3:
						AddListText(drop,1463);
						string[] split3 = DataBase.dataText[1463].text.GetText().Split('/');
						foreach(var b in split3) {
							nowList.Add(b);
						}
						drop.onValueChanged.AddListener((int a) => { OnLanguage(drop); });
						nowValue = Info.languageType;
						break;
					}

					drop.AddOptions(nowList);
					drop.value = nowValue;
				}
				else {
					// Slider rows exist only in section 1, so the switch handles only that case.
					var slider = unit.transform.Find("Slider").GetComponent<Slider>();
					int nowValue = 0;
					switch (mainCount) {
						case 1:
						if(subCount==0) {
							slider.onValueChanged.AddListener((float a) => { OnBGM(slider); });
							nowValue = Sound.musicVol;
						}
						if(subCount==1) {
							slider.onValueChanged.AddListener((float a) => { OnSE(slider); });
							nowValue = Sound.soundVol;
						}
						break;
					}
					// The stored volume is assigned after the listener, so a value change here
					// also sets the speaker icon through OnBGM or OnSE.
					slider.value = nowValue;
				}
				unith[mainCount] += subunith;
			}
		}
		// Sizes the content for the all-closed layout after the build.
		isPi = true;
		UpdateContent();
	}

	/// <summary>
	/// Records a label with its text ID so that StringUpdate can re-read it after a language
	/// change.
	/// </summary>
	private void AddListText(Text text,int id)
	{
		textList.Add(text);
		textListID.Add(id);
	}

	/// <summary>
	/// Records a dropdown with the text ID of its slash-separated option list.
	/// </summary>
	private void AddListText(Dropdown drop,int id)
	{
		textDrop.Add(drop);
		textDropID.Add(id);
	}

	/// <summary>
	/// Re-reads each recorded label from DataBase. For each dropdown, the selected index is saved
	/// before ClearOptions and restored after the new options are added, so the choice survives the
	/// language change.
	/// </summary>
	private void StringUpdate()
	{
		for(int i = 0;i<textList.Count;i++) {
			textList[i].text = DataBase.dataText[textListID[i]].text.GetText();
		}

		for(int i = 0;i<textDrop.Count;i++) {
			var val = textDrop[i].value;
			textDrop[i].ClearOptions();
			var nowList = new List<string>();
			string[] split = DataBase.dataText[textDropID[i]].text.GetText().Split('/');
			foreach(var b in split) {
				nowList.Add(b);
			}
			textDrop[i].AddOptions(nowList);
			textDrop[i].value = val;
		}
	}

	/// <summary>
	/// A closed section adds its header height plus 6, and an open one adds its full height plus
	/// the layout group's spacing; with 80-high headers and all sections closed, the total is 4 ×
	/// 86 = 344. ForceUpdateCanvases applies the new size before the scroll position is clamped to
	/// 0 to 1.
	/// </summary>
	private void UpdateContent()
	{
		float sizeY = 0;
		int count = 0;
		foreach(var a in mainFields) {
			if(!isMainButton[count]) {
				sizeY += 6;
				sizeY += a.transform.Find("MainButton").gameObject.GetComponent<RectTransform>().sizeDelta.y;
				count++;
			}
			else {
				count++;
				sizeY += a.GetComponent<RectTransform>().sizeDelta.y + content.GetComponent<VerticalLayoutGroup>().spacing;
			}
		}
		content.sizeDelta = new Vector2(content.sizeDelta.x,sizeY);
		Canvas.ForceUpdateCanvases();
		scroll.horizontalNormalizedPosition = Mathf.Clamp(scroll.horizontalNormalizedPosition,0f,1f);
	}

	/// <summary>
	/// Copies every field to the shared statics, applies the volume, and resizes the camera only
	/// when Info.main exists; it then saves all seven keys.
	/// </summary>
	private void ValueUpdate()
	{
		Sound.musicVol = musicVol;
		Sound.soundVol = soundVol;
		Info.languageType = languagevol;
		Info.cameraVol = camvol;
		Info.difficultyVol = difficulty;
		Info.fastforwardVol = fastforward;
		Info.autoattackVol = autoattack;
		Sound.SetVolume();
		if(Info.main)
			Info.main.SetCameraSize(false);
		PlayerPrefs.SetInt("musicVol",Sound.musicVol);
		PlayerPrefs.SetInt("soundVol",Sound.soundVol);
		PlayerPrefs.SetInt("cameraVol",Info.cameraVol);
		PlayerPrefs.SetInt("difficultyVol",Info.difficultyVol);
		PlayerPrefs.SetInt("fastforwardVol",Info.fastforwardVol);
		PlayerPrefs.SetInt("autoattackVol",Info.autoattackVol);
		PlayerPrefs.SetInt("languageType",Info.languageType);
		print("difficultyVol "+Info.difficultyVol);
		if(isPi)
			Sound.Play(18,3,true);
	}

	public void OnDifficulty(Dropdown change)
	{
		difficulty = change.value;
		ValueUpdate();
	}

	public void OnFastforward(Dropdown change)
	{
		fastforward = change.value;
		ValueUpdate();
	}

	public void OnAutoattack(Dropdown change)
	{
		autoattack = change.value;
		ValueUpdate();
	}


	/// <summary>
	/// The cast truncates the slider's float value. At level 0 the speaker animation stops and
	/// muteSprite is shown; any other level re-enables the animation.
	/// </summary>
	public void OnBGM(Slider change)
	{
		musicVol = (int)change.value;
		ValueUpdate();

		if((int)change.value==0) {
			change.transform.Find("Speaker").GetComponent<ImageAnime>().enabled = false;
			change.transform.Find("Speaker").GetComponent<Image>().sprite = muteSprite;
		}
		else {
			change.transform.Find("Speaker").GetComponent<ImageAnime>().enabled = true;
		}


	}

	public void OnSE(Slider change)
	{
		soundVol = (int)change.value;
		ValueUpdate();

		if((int)change.value==0) {
			change.transform.Find("Speaker").GetComponent<ImageAnime>().enabled = false;
			change.transform.Find("Speaker").GetComponent<Image>().sprite = muteSprite;
		}
		else {
			change.transform.Find("Speaker").GetComponent<ImageAnime>().enabled = true;
		}
	}

	public void OnCamera(Dropdown change)
	{
		camvol = change.value;
		ValueUpdate();
	}

	public void OnLanguage(Dropdown change)
	{
		// StringUpdate sets the value back after clearing the options, which raises this again
		if(languagevol==change.value) return;
		languagevol = change.value;
		ValueUpdate();
		// Language 0 sets StringLocalize.none to false and any other value sets it to true, before
		// StringUpdate re-reads every text.
		if(languagevol==0) {
			StringLocalize.none = false;
		}
		else {
			StringLocalize.none = true;
		}
		StringUpdate();
	}

	/// <summary>
	/// Toggles one section. An opened section gets width unitw and height unith plus the header
	/// height plus 4; for example, 150 + 80 + 4 = 234. Closing hides both sub panels whatever the
	/// section, and shrinks the section back to its header size.
	/// </summary>
	public void OnButton(int id)
	{
		Sound.Play(18,3,true);
		isMainButton[id] = !isMainButton[id];
		if(isMainButton[id]) {
			if(id==1) {
				mainFields[id].transform.Find("SubFieldSlider").gameObject.SetActive(true);
			}
			else {
				mainFields[id].transform.Find("SubField").gameObject.SetActive(true);
			}
			var SubSize = mainFields[id].transform.Find("MainButton").gameObject.GetComponent<RectTransform>().sizeDelta;
			mainFields[id].GetComponent<RectTransform>().sizeDelta = new Vector2(unitw,unith[id] + SubSize.y + 4);
		}
		else {
			mainFields[id].transform.Find("SubFieldSlider").gameObject.SetActive(false);
			mainFields[id].transform.Find("SubField").gameObject.SetActive(false);
			var MainSize = mainFields[id].transform.Find("MainButton").gameObject.GetComponent<RectTransform>().sizeDelta;
			mainFields[id].GetComponent<RectTransform>().sizeDelta = MainSize;
		}
		UpdateContent();
	}

	void OnDisable()
	{

	}


	/// <summary>
	/// Sets the viewport's offsetMax to zero while the vertical scrollbar is hidden, and restores
	/// the offset captured on the first enable while it is shown.
	/// </summary>
	void Update()
	{
		if(!scroll.verticalScrollbar.isActiveAndEnabled) {
			scroll.viewport.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		}
		else {
			scroll.viewport.GetComponent<RectTransform>().offsetMax = viwOffsetMax;
		}
	}

}
