/*
 * A spot the player can talk at. While the player touches it, talkIcon shows over the player, and
 * the jump key then calls SetStart, which opens window as a menu. ForceQuit, called by the menu
 * key, closes it again. main is the switch that started last; Info checks it for null because a
 * floor may have none.
 */
using UnityEngine;

public class TalkSwitch : MonoBehaviour
{
	public static TalkSwitch main;
	public GameObject talkIcon;
	public GameObject window;
	public bool startFlag;

	void Start()
	{
		main = this;
	}

	public void SetStart()
	{
		if (startFlag)
		{
			return;
		}
		startFlag = true;
		Info.main.IsMenu = true;
		window.SetActive(true);
	}

	public void ForceQuit()
	{
		startFlag = false;
		window.SetActive(false);
		Info.main.IsMenu = false;
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Player")
		{
			Info.main.pc.SetTalkIcon(this);
		}
	}

	void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.tag == "Player")
		{
			Info.main.pc.SetTalkIcon(null);
		}
	}
}
