/*
 * On the first frame with no fade running, it triggers the door transition to nextScene and then
 * disables itself so the trigger fires once.
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
	public Key2 key;
	public NextSceneVer2 nextScene;

	private void Start()
	{
	}

	//このオブジェクトはTittleシーンに最初から配置されている
	private void Update()
	{
		//フェード中はfalse
		if (!Info.main.GetFade())
		{
			Info.main.DoorTouch(true, this.nextScene);
			Info.main.DoorEnter(false);
			base.gameObject.SetActive(false);
		}
	}
}
