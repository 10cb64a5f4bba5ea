/*
 * Toggles the target ActionButton between skip and back sprite sets; it holds no state of its own.
 */
using UnityEngine;

public class BackButtonChange1 : MonoBehaviour
{
	public ActionButton target;
	public Sprite spriteBack;
	public Sprite spriteBackDown;
	public Sprite spriteSkip;
	public Sprite spriteSkipDown;

	public void SetSkipButton(bool flag)
	{
		if (flag)
		{
			this.target.ChangeInitSprite(this.spriteSkip);
			this.target.spritePush = this.spriteSkipDown;
		}
		else
		{
			this.target.ChangeInitSprite(this.spriteBack);
			this.target.spritePush = this.spriteBackDown;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
