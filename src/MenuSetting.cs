/*
 * A settings menu for music volume, sound volume and a two-state camera option, driven by
 * directional keys through the Key2 component or by on-screen buttons. sellv picks the mode: in
 * mode 0, left and right move the hand cursor among the three rows; in mode 1 they change the
 * chosen row's value. Every change goes through UpdateVolume, which redraws the bars and camera
 * sprites, writes the values to Sound and Info, applies them and saves them to PlayerPrefs. The
 * difficulty value is carried along, but only OnNanidoButton changes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSetting : MonoBehaviour
{
	public Text musicText;
	public Text soundText;
	public Text cameraText;
	public Text cameraTextL;
	public Text cameraTextR;
	public Text cameraTextZoom;

	public Transform musicTextPos;
	public Transform soundTextPos;
	public Transform cameraTextPos;

	public Transform musicVolumePos;
	public Transform soundVolumePos;
	public Transform cameraVolumePos;

	public GameObject [] musicVolumeImage = new GameObject[4];
	public GameObject [] soundVolumeImage = new GameObject[4];

	public GameObject handImage;
	public ImageAnime musicAnime;
	public ImageAnime soundAnime;

	public Sprite onsprite;
	public Sprite offsprite;

	public Image camImageL;
	public Image camImageR;
	public Image zoom;
	/// <summary>
	/// 0 means a row is being chosen and 1 means its value is being adjusted; the field is hidden
	/// from the Inspector but still public.
	/// </summary>
	[HideInInspector]
	public int sellv;

	/// <summary>
	/// Music and sound levels wrap within 0 to 4, one lit bar per step, and camvol wraps within 0
	/// and 1; OnEnable replaces these initial values with the shared ones.
	/// </summary>
	private int musicVol = 1;
	private int soundVol = 1;
	private int select = 0;
	private int camvol = 0;
	public Roll2 roll;
	public Key2 key;

	private int nanido;

	void OnEnable()
	{
		musicVol = Sound.musicVol;
		soundVol = Sound.soundVol;
		camvol = Info.cameraVol;
		nanido = Info.difficultyVol;
		UpdateVolume();
		musicText.text = DataBase.dataText[650].text.GetText();
		soundText.text = DataBase.dataText[651].text.GetText();
		cameraText.text = DataBase.dataText[652].text.GetText();
		cameraTextL.text = DataBase.dataText[653].text.GetText();
		cameraTextR.text = DataBase.dataText[654].text.GetText();
		cameraTextZoom.text = DataBase.dataText[655].text.GetText();
	}

	void OnDisable()
	{
		
	}

	void Start()
	{
		
	}

	/// <summary>
	/// In row mode, left and right wrap select over 0 to 2 and up enters value mode. In value mode,
	/// up or down returns to row mode and left or right steps the selected value with wrap-around,
	/// so musicVol 0 minus one becomes 4.
	/// </summary>
	void Update()
	{
		if(sellv==0) {
			if(key.GetKeyL()) {
				select--;
				if(select<0) {
					select = 2;
				}
				UpdateHand();
				Sound.Play(18,3,true);
			}
			if(key.GetKeyR()) {
				select++;
				if(select>2) {
					select = 0;
				}
				UpdateHand();
				Sound.Play(18,3,true);
			}
			if(key.GetKeyU()) {
				sellv = 1;
				UpdateHandVolume();
				Sound.Play(18,3,true);
			}
		}
		else {
			if(key.GetKeyD()||key.GetKeyU()) {
				sellv = 0;
				UpdateHand();
				Sound.Play(18,3,true);
			}
			if(key.GetKeyL()) {
				if(select==0) {
					musicVol--;
				}
				if(select==1) {
					soundVol--;
				}
				if(select==2) {
					camvol--;
				}
				// The wrap checks run for all three values on every press, but only the selected
				// one can have left its range.
				if(musicVol<0) {
					musicVol = 4;
				}
				if(soundVol<0) {
					soundVol = 4;
				}
				if(camvol<0) {
					camvol = 1;
				}
				UpdateVolume();
				Sound.Play(18,3,true);
			}
			if(key.GetKeyR()) {
				if(select==0) {
					musicVol++;
				}
				if(select==1) {
					soundVol++;
				}
				if(select==2) {
					camvol++;
				}
				if(musicVol>4) {
					musicVol = 0;
				}
				if(soundVol>4) {
					soundVol = 0;
				}
				if(camvol>1) {
					camvol = 0;
				}
				UpdateVolume();
				Sound.Play(18,3,true);
			}
		}
	}

	/// <summary>
	/// Moves the hand image under the label anchor of the selected row; SetParent with false keeps
	/// its local offsets, so it sits at the same spot relative to each anchor.
	/// </summary>
	private void UpdateHand()
	{
		if(select==0) {
			handImage.transform.SetParent(musicTextPos,false);
		}
		if(select==1) {
			handImage.transform.SetParent(soundTextPos,false);
		}
		if(select==2) {
			handImage.transform.SetParent(cameraTextPos,false);
		}
	}

	/// <summary>
	/// Same as UpdateHand, but targets the value anchors that value mode points at.
	/// </summary>
	private void UpdateHandVolume()
	{
		if(select==0) {
			handImage.transform.SetParent(musicVolumePos,false);
		}
		if(select==1) {
			handImage.transform.SetParent(soundVolumePos,false);
		}
		if(select==2) {
			handImage.transform.SetParent(cameraVolumePos,false);
		}
	}

	/// <summary>
	/// Clears all eight bar objects, then lights the first musicVol and soundVol of them, so a
	/// level of 3 shows three bars and 0 shows none. The arrays must hold four entries, since
	/// levels go up to 4.
	/// </summary>
	private void UpdateVolume()
	{
		for(int i=0;i<4;i++) {
			musicVolumeImage[i].SetActive(false);
			soundVolumeImage[i].SetActive(false);
		}
		for(int i=0;i<musicVol;i++) {
			musicVolumeImage[i].SetActive(true);
		}
		for(int i=0;i<soundVol;i++) {
			soundVolumeImage[i].SetActive(true);
		}
		camImageL.sprite = offsprite;
		camImageR.sprite = offsprite;
		// Both camera images start as off; camvol 0 lights the left image and the zoom icon, and 1
		// lights the right image with zoom off.
		if(camvol==0) {
			zoom.sprite = onsprite;
			camImageL.sprite = onsprite;
		}
		else {
			zoom.sprite = offsprite;
			camImageR.sprite = onsprite;
		}
		// The shared statics are updated before SetVolume and SetCameraSize run, so those calls
		// apply the new values; PlayerPrefs keeps them for the next session.
		Sound.musicVol = musicVol;
		Sound.soundVol = soundVol;
		Info.cameraVol = camvol;
		Info.difficultyVol = nanido;
		Sound.SetVolume();
		Info.main.SetCameraSize(false);
		PlayerPrefs.SetInt("musicVol",Sound.musicVol);
		PlayerPrefs.SetInt("soundVol",Sound.soundVol);
		PlayerPrefs.SetInt("cameraVol",Info.cameraVol);
		PlayerPrefs.SetInt("difficultyVol",Info.difficultyVol);
		print("音量保存　"+Sound.musicVol+" : "+Sound.soundVol);
		// The speaker animations take the volume level as their animeSP.
		musicAnime.animeSP = Sound.musicVol;
		soundAnime.animeSP = Sound.soundVol;
	}




	/// <summary>
	/// A tap on another row only selects it; a tap on this row while it is already in value mode
	/// advances its value by one with wrap, so musicVol 4 becomes 0. Either way value mode is
	/// entered and the display is refreshed and saved.
	/// </summary>
	public void musicButton()
	{
		Sound.Play(18,3,true);
		if(select==0 && sellv!=0) {
			musicVol++;
		}
		else {
			select = 0;
		}
		if(musicVol>4) {
			musicVol = 0;
		}
		sellv = 1;
		UpdateHandVolume();
		UpdateVolume();
	}

	public void soundButton()
	{
		Sound.Play(18,3,true);
		if(select==1 && sellv!=0) {
			soundVol++;
		}
		else {
			select = 1;
		}
		if(soundVol>4) {
			soundVol = 0;
		}
		sellv = 1;
		UpdateHandVolume();
		UpdateVolume();
	}

	public void cameraButton()
	{
		Sound.Play(18,3,true);
		if(select==2 && sellv!=0) {
			camvol++;
		}
		else {
			select = 2;
		}
		if(camvol>1) {
			camvol = 0;
		}
		sellv = 1;
		UpdateHandVolume();
		UpdateVolume();
	}

	/// <summary>
	/// Toggles difficulty between 0 and 1. The first print runs before UpdateVolume writes it to
	/// Info, so it shows the old value, and the second shows the new one.
	/// </summary>
	public void OnNanidoButton()
	{
		print("Nanido1"+Info.difficultyVol);
		nanido++;
		if(nanido>1) {
			nanido = 0;
		}
		UpdateHandVolume();
		UpdateVolume();
		print("Nanido3"+Info.difficultyVol);
	}
}
