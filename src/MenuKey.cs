/*
 * Turns static left, right, up and down key states into index changes for a menu. All instances
 * share the Down/Up press handlers and timers. A press released within 0.6 s sets a one-shot flag
 * that moves the index once. A key held longer repeats a step every 0.15 s. Each instance wraps
 * its own index within indexmax and raises updateFlag for the frame it changed. Other code polls
 * GetIndexUpdate and the key getters, which read false while activeCheck is active or this menu is
 * inactive.
 */
using UnityEngine;

public class MenuKey : MonoBehaviour
{
	public int indexmax = 2;
	private int index0;
	public int index;
	public GameObject activeCheck;
	private bool updateFlag;
	private bool updateButtonFlag;
	public static float keyCnt;
	public static float keyCntPPP;
	public static bool keyD;
	public static bool keyU;
	public static bool keyL;
	public static bool keyR;
	public static bool oneL;
	public static bool oneR;

	/// <summary>
	/// Hold time in seconds after which a left or right press stops counting as a single tap and
	/// starts repeating.
	/// </summary>
	private static float waitTime = 0.6f;
	
	private void Start()
	{
		// Stores the starting index so SetIndex0 can return to it.
		this.index0 = this.index;
	}

	//メニューの初期化
	public void UpdateInit()
	{
		this.updateFlag = false;
	}

	//その他
	//メニューの初期化
	public void SetIndex(int start, int max, int current)
	{
		this.index0 = start;
		this.indexmax = max;
		this.index = current;
	}
	private void Update()
	{
		// Cleared at the start of every frame, so GetIndexUpdate is true only in the frame the
		// index moved.
		this.updateFlag = false;
		if (MenuKey.keyL || MenuKey.keyR)
		{
			MenuKey.keyCnt += Time.unscaledDeltaTime;
		}
		else if (MenuKey.keyCnt < MenuKey.waitTime)
		{
			
		}
		if (MenuKey.keyCnt > MenuKey.waitTime)
		{
			MenuKey.keyCntPPP += Time.unscaledDeltaTime;
		}
		// For example, a key held 1 s makes keyCntPPP pass 0.15 about twice after the 0.6 s wait,
		// giving two steps.
		if (MenuKey.keyCntPPP > 0.15f)
		{
			MenuKey.keyCntPPP = 0f;
			if (MenuKey.keyL)
			{
				this.MoveIndex(-1);
				this.updateFlag = true;
			}
			if (MenuKey.keyR)
			{
				this.MoveIndex(1);
				this.updateFlag = true;
			}
		}

		//oneの時だけ反応
		if (MenuKey.oneL)
		{
			print("oneL");
			this.MoveIndex(-1);
			this.updateFlag = true;
			MenuKey.oneL = false;
		}
		if (MenuKey.oneR)
		{
			print("oneR");
			this.MoveIndex(1);
			this.updateFlag = true;
			MenuKey.oneR = false;
		}
			
		// A SetIndex call in an earlier frame is reported here as an update, because this frame's
		// flag was just cleared above.
		if (this.updateButtonFlag)
		{
			this.updateButtonFlag = false;
			this.updateFlag = true;
		}
	}

	//update
	private void MoveIndex(int step)
	{
		// Wraps at both ends. For example, with indexmax 3, stepping back from 0 gives 2 and
		// stepping forward from 2 gives 0.
		this.index += step;
		if (this.index < 0)
		{
			this.index = this.indexmax - 1;
		}
		if (this.indexmax <= this.index)
		{
			this.index = 0;
		}
		print("MenuKey " + this.index + " " + this.name);
	}

	public bool GetIndexUpdate()
	{
		// An active activeCheck object (for example, an overlay) blocks this menu's input, as does
		// this component being disabled; the key getters below apply the same gate.
		if (this.activeCheck && this.activeCheck.activeInHierarchy)
		{
			return false;
		}
		if (!this.enabled || !this.gameObject.activeInHierarchy)
		{
			return false;
		}
		return this.updateFlag;
	}

	public bool GetU()
	{
		if (this.activeCheck && this.activeCheck.activeInHierarchy)
		{
			return false;
		}
		if (!this.enabled || !this.gameObject.activeInHierarchy)
		{
			return false;
		}
		return MenuKey.keyU;
	}

	public bool GetD()
	{
		if (this.activeCheck && this.activeCheck.activeInHierarchy)
		{
			return false;
		}
		if (!this.enabled || !this.gameObject.activeInHierarchy)
		{
			return false;
		}
		return MenuKey.keyD;
	}


	public bool GetAll()
	{
		if (this.activeCheck && this.activeCheck.activeInHierarchy)
		{
			return false;
		}
		if (!this.enabled || !this.gameObject.activeInHierarchy)
		{
			return false;
		}
		return MenuKey.keyD || MenuKey.keyU || MenuKey.keyL || MenuKey.keyR;
	}

	//その他
	public static void KeyInit()
	{
		// Clears all key, timer and one-shot state so a press held across a menu change does not
		// carry over.
		MenuKey.keyD = false;
		MenuKey.keyU = false;
		MenuKey.keyL = false;
		MenuKey.keyR = false;
		MenuKey.keyCnt = 0f;
		MenuKey.keyCntPPP = 0f;
		MenuKey.oneL = false;
		MenuKey.oneR = false;
	}

	public void SetIndex0(bool notify = false)
	{
		this.index = this.index0;
		if (notify)
		{
			this.updateButtonFlag = true;
		}
	}

	public void SetIndex(int newIndex)
	{
		this.index = newIndex;
		this.updateButtonFlag = true;
	}

	//Key
	public static void DownL()
	{
		if (Info.ctrDont)
		{
			return;
		}
		// Both timers restart on each press, so hold and repeat timing is measured from this
		// press.
		MenuKey.keyL = true;
		MenuKey.keyCnt = 0f;
		MenuKey.keyCntPPP = 0f;
	}

	public static void UpL()
	{
		// The key is released before the ctrDont check so a release is never lost; a tap counts
		// only if held less than waitTime.
		MenuKey.keyL = false;
		if (Info.ctrDont)
		{
			return;
		}
		if (MenuKey.keyCnt < MenuKey.waitTime)
		{
			MenuKey.oneL = true;
		}
	}

	public static void DownR()
	{
		if (Info.ctrDont)
		{
			return;
		}
		MenuKey.keyR = true;
		MenuKey.keyCnt = 0f;
		MenuKey.keyCntPPP = 0f;
	}

	public static void UpR()
	{
		MenuKey.keyR = false;
		if (Info.ctrDont)
		{
			return;
		}
		if (MenuKey.keyCnt < MenuKey.waitTime)
		{
			MenuKey.oneR = true;
		}
	}

	public static void DownU()
	{
		if (Info.ctrDont)
		{
			return;
		}
		MenuKey.keyU = true;
	}

	public static void UpU()
	{
		MenuKey.keyU = false;
	}

	public static void DownD()
	{
		if (Info.ctrDont)
		{
			return;
		}
		MenuKey.keyD = true;
	}

	public static void UpD()
	{
		MenuKey.keyD = false;
	}
}
