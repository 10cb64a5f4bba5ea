/*
 * Latches an Up press so it can be read for one cycle. DownU sets keyUMoment, and KeyMoment copies
 * it into keyUMomentOld and clears it. Code that calls KeyMoment once per cycle then reads
 * keyUMomentOld to learn whether Up was pressed since the previous call.
 */
using UnityEngine;

public class MenuKey1 : MonoBehaviour
{
	private static float waitTime = 0.6f;
	public static bool keyUMomentOld;
	public static bool keyUMoment;
	private static bool keyU;
	
	public static void KeyMoment()
	{
		MenuKey1.keyUMomentOld = MenuKey1.keyUMoment;
		MenuKey1.keyUMoment = false;
	}

	public static void KeyMomentInit()
	{
		MenuKey1.keyUMomentOld = false;
		MenuKey1.keyUMoment = false;
		MenuKey1.keyU = false;
	}

	//Up+Down
	public static void DownU()
	{
		if (Info.ctrDont)
		{
			return;
		}
		MenuKey1.keyUMoment = true;
		MenuKey1.keyU = true;
	}

	public static void UpU()
	{
		MenuKey1.keyU = false;
	}
}
