/*
 * Runs the title screen in one of two modes chosen by the static autoStartFlag, which Start copies
 * into isAutoStart and clears so it applies once. In auto-start mode each layer starts offset from
 * its scene position, and Update eases it back along curve over titleUpTime, then counts down
 * nextSceneCnt and either enters play or opens the menu. Otherwise the start panel and banner
 * show, and any key calls ButtonStartTitle, which slides the images and rolls in a menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// =====================================
// NewTitle.cs
// [概要]
//   タイトル（NewTitleScene）
// =====================================
[DefaultExecutionOrder(202)]
public class NewTitle : MonoBehaviour
{
	public Key2 key;
	public GameObject titleImages;
	public Roll2 rollMenuTutorial;
	public Roll2 rollMenu;

	public RectTransform title;
	public RectTransform back2;
	public RectTransform back;
	public RectTransform moon;
	public RectTransform tower;
	public RectTransform front;
	public RectTransform front2;
    [SerializeField] AnimationCurve curve;
	public GameObject startPanel;
	bool titleDown;
	Vector3 firstTitlePos, firstTitlePos2;
	Vector3 firstBack2Pos, firstBack2Pos2;
	Vector3 firstBackPos, firstBackPos2;
	Vector3 firstMoonPos, firstMoonPos2;
	Vector3 firstTowerPos, firstTowerPos2;
	Vector3 firstFrontPos, firstFrontPos2;
	Vector3 firstFront2Pos, firstFront2Pos2;
	Vector3 firstPos;
	public float titleUpTime = 2f;
	bool eventFirst;
	bool isAutoStart;
    /// <summary>
    /// Unscaled seconds to wait after the intro; the hand-off runs only on the frame this crosses
    /// zero, after which the outer check stops further counting.
    /// </summary>
    float nextSceneCnt = 2;

    void Awake() {
        print("NewTitle始め");
		Info.main.LoadTutorial();
    }

    public void SetStart() {
    }

    void Start() {
		titleImagesPos = titleImages.GetComponent<RectTransform>().anchoredPosition3D;

		Frame.SetFrameState(Frame.FrameState.cool, true);

		if (autoStartFlag == true) {
			eventFirst = true;
			firstTitlePos = title.anchoredPosition3D;
			// Scene positions become the targets and each layer is moved to its offset, e.g. the
			// title starts 400 units up and front2 starts 1060 left and 740 up.
			firstTitlePos2 = title.anchoredPosition3D + Vector3.left * 0 + Vector3.up * 400;
			title.anchoredPosition3D = firstTitlePos2;
			firstBack2Pos = back2.anchoredPosition3D;
			firstBack2Pos2 = back2.anchoredPosition3D + Vector3.left * -100 + Vector3.up * 100;
			back2.anchoredPosition3D = firstBack2Pos2;
			firstBackPos = back.anchoredPosition3D;
			firstBackPos2 = back.anchoredPosition3D + Vector3.left * 300 + Vector3.up * 100;
			back.anchoredPosition3D = firstBackPos2;	
			firstMoonPos = moon.anchoredPosition3D;
			firstMoonPos2 = moon.anchoredPosition3D + Vector3.right * 280 + Vector3.up * 200;
			moon.anchoredPosition3D = firstMoonPos2;			
			firstTowerPos = tower.anchoredPosition3D;
			firstTowerPos2 = tower.anchoredPosition3D + Vector3.left * 480 + Vector3.up * 600;
			tower.anchoredPosition3D = firstTowerPos2;		
			firstFrontPos = front.anchoredPosition3D;
			firstFrontPos2 = front.anchoredPosition3D + Vector3.left * 680 + Vector3.up * 800;
			front.anchoredPosition3D = firstFrontPos2;	
			firstFront2Pos = front2.anchoredPosition3D;
			firstFront2Pos2 = front2.anchoredPosition3D + Vector3.left * 1060 + Vector3.up * 740;
			front2.anchoredPosition3D = firstFront2Pos2;
			startPanel.SetActive(false);

		} else {
			startPanel.SetActive(true);
			Sound.Play(21, 0);

			// スタートボタン押すまでは、Banner表示
			print("AdMob表示");
			StartCoroutine(Info.main.GetComponent<AdMob>().RequestBanner());
		}
		
		// Clearing the static here means the next load of this scene shows the start panel unless
		// the flag is set again first.
		isAutoStart = autoStartFlag;
		autoStartFlag = false;

		// スーパークール解除
		print("強制でスーパークール解除");
		Info.main.superCool.isOn = false;
    }

	private const int FirstIndex = 4;
	int index = FirstIndex;
	Vector3 titleImagesPos;
	float titleImagesCnt;
	Vector3 iconsPos;
	int iconmax;
	void Update() {
		if (Time.unscaledTime < 0) {
			return;
		}

		Info.main.pointNum.Value = Info.main.pointData.point;
		if (isAutoStart == true) {
			if (eventFirst == true) {
				// The blend is curve sampled at elapsed / titleUpTime; e.g. 1 s into a 2 s intro
				// samples it at 0.5.
				float x = curve.Evaluate(titleImagesCnt / titleUpTime);
				title.anchoredPosition3D = Vector3.Lerp(firstTitlePos2, firstTitlePos, x);
				back2.anchoredPosition3D = Vector3.Lerp(firstBack2Pos2, firstBack2Pos, x);
				back.anchoredPosition3D = Vector3.Lerp(firstBackPos2, firstBackPos, x);
				moon.anchoredPosition3D = Vector3.Lerp(firstMoonPos2, firstMoonPos, x);
				tower.anchoredPosition3D = Vector3.Lerp(firstTowerPos2, firstTowerPos, x);
				front.anchoredPosition3D = Vector3.Lerp(firstFrontPos2, firstFrontPos, x);
				front2.anchoredPosition3D = Vector3.Lerp(firstFront2Pos2, firstFront2Pos, x);
				titleImagesCnt += Time.unscaledDeltaTime;
				if (titleImagesCnt > titleUpTime) {
					titleImagesCnt = 0;
					eventFirst = false;
				}
			} else {
				if (nextSceneCnt > 0) {
					nextSceneCnt -= Time.unscaledDeltaTime;
					if (nextSceneCnt <= 0) {
					    // With Info.isLoadTutorial set, the tutorial state is saved and play
					    // starts through the door transition; otherwise it follows the manual
					    // start path.
					    if (Info.isLoadTutorial) {
							print("Save isTutorial");
					    	Info.main.SaveTutorial();
							GetComponent<NextSceneVer2>().nextScene = SceneCtrl.SceneType.Play;
							GetComponent<NextSceneVer2>().SetNextScene();
							Info.main.DoorTouch(true, GetComponent<NextSceneVer2>());
							Info.main.DoorEnter(false);
							SoundStart.isStopSlotSkip = true;
							Info.main.IsMovie = false;
						} else {

							Info.main.IsMovie = false;
							ButtonStartTitle();

						}
					}
				}
			}
		} else {
			if (titleDown == true) {
				// Triple speed makes the slide last about a third of a second; Slerp clamps the
				// fraction at 1, leaving the images 200 below their start and the title 200 above
				// titleImagesPos.
				titleImagesCnt += Time.unscaledDeltaTime*3f;
				titleImages.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Slerp(titleImagesPos, titleImagesPos + Vector3.down * 200, titleImagesCnt);
				title.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Slerp(title.GetComponent<RectTransform>().anchoredPosition3D, titleImagesPos + Vector3.down * (-200), titleImagesCnt);
			} 
			if (titleDown == false) {
				// Input is read only until the slide starts, because ButtonStartTitle sets
				// titleDown.
				if (key.GetKeyAll() == true) {
					ButtonStartTitle();
				}
			}
		}
	}

	public static bool autoStartFlag = false;
	public void ButtonStartTitle() {
		startPanel.SetActive(false);
		titleDown = true;
		key.enabled = false;
		if (Info.isLoadTutorial == true) {
            rollMenuTutorial.SetRoll(true);
		} else {
			rollMenu.SetRoll(true);
		}
    }
}
