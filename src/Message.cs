/*
 * Enumerates message kinds as explicit integer codes.
 */
using UnityEngine;

public class Message : MonoBehaviour
{
	public enum MessageType
	{
		/// <summary>
		/// Values run 1 to 8, then 40 upward from GetItem; adding a member in the middle shifts
		/// every later code after it.
		/// </summary>
		Unknown = 1,
		Squash,
		Kill,
		KnockBackSquash,
		Backfill,
		Trap,
		Starvation,
		Clear,
		GetItem = 40,
		Mimic,
		Pandora,
		GameOver,
		LvUp,
		GetSoul,
		NextFloor,
		PackTooFull,
		Hungry,
		Starved,
		DoorAppear,
		GoldNotEnough,
		DoorNotOpen,
		SuccessNegotiate,
		FailureNegotiate,
		EquipItem,
		DropItem,
		Noting,
		SoldOut,
		GetPoint,
		KillEnemy,
		GetGold,
		BadPow,
		BadSpeed,
		BadStan,
		Sonae,
		Home
	}
	
	private void Start()
	{
	}

	private void Update()
	{
	}
}
