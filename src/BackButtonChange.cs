/*
 * Swaps the target ActionButton's normal and pressed sprites between default, back, skip and SNS
 * sets. The defaults are captured in Awake from the button's current Image and push sprite, so
 * they must be set in the inspector before play. Each frame, Update compares Info.main.IsMenu with
 * the previous frame's value and switches sprites only on a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButtonChange : MonoBehaviour
{
	private Sprite spriteDefault;
	private Sprite spriteDefaultDown;
	public ActionButton target;
	public Sprite spriteBack;
	public Sprite spriteBackDown;
	public Sprite spriteSkip;
	public Sprite spriteSkipDown;
	public Sprite spriteSNS;
	public Sprite spriteSNSDown;
	private bool skip;
	private bool wasMenu;

	/// <summary>
	/// Unlike the overload, this only switches to skip and cannot restore the default.
	/// </summary>
	public void SetSkip()
	{
		this.target.ChangeInitSprite(this.spriteSkip);
		this.target.spritePush = this.spriteSkipDown;
	}

	public void SetSkip(bool flag)
	{
		if (flag)
		{
			this.target.ChangeInitSprite(this.spriteSkip);
			this.target.spritePush = this.spriteSkipDown;
		}
		else
		{
			this.target.ChangeInitSprite(this.spriteDefault);
			this.target.spritePush = this.spriteDefaultDown;
		}
	}

	//SetSNSボタンのインスペクタの値重要
	public void SetSNS(bool flag)
	{
		if (flag)
		{
			this.target.ChangeInitSprite(this.spriteSNS);
			this.target.spritePush = this.spriteSNSDown;
		}
		else
		{
			this.target.ChangeInitSprite(this.spriteDefault);
			this.target.spritePush = this.spriteDefaultDown;
		}
	}

	private void Awake()
	{
		// Awake captures the defaults before any other call can change the sprites; restoring them
		// later depends on this.
		this.spriteDefault = this.target.GetComponent<Image>().sprite;
		this.spriteDefaultDown = this.target.spritePush;
	}

	private void Start()
	{
		this.wasMenu = Info.main.IsMenu;
	}

	//Backボタンが変更された時だけ
	//Pauseメニューが開くと戻る画像に戻る
	private void Update()
	{
		if (Info.main.IsMenu != this.wasMenu)
		{
			// Entering the menu shows the back sprites and leaving it restores the defaults, so a
			// skip or SNS sprite set earlier is replaced at the next menu change.
			if (Info.main.IsMenu)
			{
				this.target.ChangeInitSprite(this.spriteBack);
				this.target.spritePush = this.spriteBackDown;
			}
			else
			{
				this.target.ChangeInitSprite(this.spriteDefault);
				this.target.spritePush = this.spriteDefaultDown;
			}
		}
		this.wasMenu = Info.main.IsMenu;
	}
}
