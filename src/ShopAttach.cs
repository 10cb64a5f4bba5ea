/*
 * Exposes itself through the static main, set in Awake, together with references to an item roll
 * display, a choice menu and the camera.
 */
using UnityEngine;
using UnityEngine.UI;

//ヴィカゴで使用する
//画面上部に配置されているItemAttach
//アイテムを新規作成　アビリティ変更　アビリティ追加画面で使用するクラス
public class ShopAttach : MonoBehaviour
{
	public MenuItemData itemRoll;
	public MenuChoose apllyRoll;
	public CameraControl cam;

	public static ShopAttach main;

	private void Awake()
	{
		// Each Awake overwrites main, so the instance that woke last is the one other scripts
		// reach.
		ShopAttach.main = this;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

}
