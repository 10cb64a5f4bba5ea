/*
 * Holds the debug panel button handlers. They add level, gold and points, pick a floor and warp to
 * it, wipe all data, set the muteki flag and pandoraRate, and jump to the Logo or Fall_MOVIE
 * scenes. OnEnable fills the value texts from the current pc, or shows dashes when there is no pc.
 * Floor choices are only staged in floorNum; ButtonFloorOK is what applies them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDebug : MonoBehaviour
{

	public Toggle toggleMuteki;
	public Toggle togglePandoraNormal;
	public Toggle togglePandoraMany;
	public Toggle togglePandoraNone;
	public Toggle toggleInitTutorial;
	public Text textLv;
	public Text textGold;
	public Text textPoint;
	public Text textFloorNow;
	public Text textFloorNew;
	public NextSceneVer2 nextScene;


	int floorNum;


	public void ButtonLvAdd(int amount){

		// With no pc loaded, the button does nothing and the text stays as it was.
		if (Info.main.pc) {
			Info.main.pc.LvAdd (amount);
			textLv.text = "" + Info.main.pc.LV;
		}
	}

	public void ButtonGoldAdd(int amount){
		if (Info.main.pc) {
			Info.main.pc.GetCoin (amount);
			textGold.text = "" + Info.main.pc.Gold;
		}
	}

	public void ButtonPointAdd(int amount){
		Info.main.GetPoint (amount);
		textPoint.text = "" + Info.main.pointData.point;
		// Points are saved right away, unlike level and gold.
		Info.main.SavePoint ();
	}

	/// <summary>
	/// floorNum is zero-based and clamped to 0 through floorMax-1, and the text shows it plus one.
	/// Example: floorMax 10, floorNum 8, amount 5 gives 13, clamped to 9, shown as "10".
	/// </summary>
	public void ButtonFloorAdd(int amount){
		if (Info.main.pc) {
			var fmax = (int)Info.main.exptable.floorMax;
				floorNum += amount; 
				if (floorNum <= 0) {
					floorNum = 0;
				}
			if (floorNum > fmax - 1) {
				floorNum = fmax-1;
				}
				textFloorNew.text = "" + (floorNum+1);
		}
	}

	public void ButtonDataInit(){
		print ("全データ初期化、ロゴシーンから開始");
		Info.main.AllInit ();
		// The toggle decides whether SaveTutorial runs after AllInit has wiped the data.
		if (toggleInitTutorial.isOn) {
			print ("SaveTutorial");
			Info.main.SaveTutorial ();
		}
		GetComponent<NextSceneVer2> ().nextScene = SceneCtrl.SceneType.Logo;
		GetComponent<NextSceneVer2> ().SetNextScene ();
		Info.main.DoorTouch (true, GetComponent<NextSceneVer2> ());
		Info.main.DoorEnter (false);
	}

	public void ButtonMuteki(){
		Info.muteki = toggleMuteki.isOn;
		print ("無敵フラグを" + Info.muteki + "に変更");
	}

	public void ButtonFloorOK(){

		if (Info.main.pc) {
			// Sets isDoorDbg and FillIn.Floor before DoorTouch and DoorEnter(true) act through the
			// nextScene field.
			Info.isDoorDbg = true;
				FillIn.Floor = floorNum;
				Info.main.DoorTouch (true, nextScene);
				Info.main.DoorEnter (true);
		}
	}

	/// <summary>
	/// Normal gives 1, Many gives 50, None gives 0. None is checked last, so it wins if both
	/// toggles are on.
	/// </summary>
	public void ButtonToggle(){
		Info.pandoraRate = 1.0f;

		if (togglePandoraMany.isOn) {
			Info.pandoraRate = 50.0f;
		}

		if (togglePandoraNone.isOn) {
			Info.pandoraRate = 0.0f;
		}
	}

	public void GoTitle(){
		GetComponent<NextSceneVer2>().nextScene = SceneCtrl.SceneType.Logo;
		GetComponent<NextSceneVer2>().SetNextScene();
		Info.main.DoorTouch (true, GetComponent<NextSceneVer2>());
		Info.main.DoorEnter(false);
	}

	public void	GoFallMovie(){
		GetComponent<NextSceneVer2>().nextScene = SceneCtrl.SceneType.Fall_MOVIE;
		GetComponent<NextSceneVer2>().SetNextScene();
		Info.main.DoorTouch (true, GetComponent<NextSceneVer2>());
		Info.main.DoorEnter(false);
	}

	void OnEnable()
	{
		if(Info.main.pc){
			print ("Debug値変更");
			textLv.text = "" + Info.main.pc.LV;
			textGold.text = "" + Info.main.pc.Gold;
			textPoint.text = "" + Info.main.pointData.point;
				textFloorNow.text = "" + (FillIn.Floor+1);
				textFloorNew.text = "" + (FillIn.Floor+1);
				// Staging starts from the current floor, so the add buttons work relative to it.
				floorNum = FillIn.Floor;
		}else{
			print ("Debug値変更　PC呼び込み不可");
			textLv.text = "---";
			textGold.text = "---";
			textPoint.text = "" + Info.main.pointData.point;
			textFloorNow.text = "--";
			textFloorNew.text = "--";
		}
		toggleMuteki.isOn = Info.muteki;
	}

	void Start() {
	}
	void Update() {
	}
}
