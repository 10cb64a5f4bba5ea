/*
 * Once the splash screen ends, plays soundID in slot, optionally stopping that slot first.
 */
using UnityEngine;

[DefaultExecutionOrder(1000)]
public class SoundStart : MonoBehaviour
{
	public int soundID;
	public int slot;
	public bool stopSlot;
	public static bool isStopSlotSkip;

	void Start()
	{
	}

	void Update()
	{
		if (UnityEngine.Rendering.SplashScreen.isFinished == false) return;

		if (isStopSlotSkip == false)
		{
			if (stopSlot) Sound.Stop(slot);
			Sound.Play(soundID, slot, false);
		}
		// Clearing the shared skip flag here means setting it suppresses only one play.
		isStopSlotSkip = false;

		if (soundID == -1) return;
		Destroy (this);
	}
}
