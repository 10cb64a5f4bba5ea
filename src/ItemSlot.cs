/*
 * Forwards a slot selection to UIBag.main, but ignores it while Info.ctrDont is set.
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour
{
	//OK
	private void Start()
	{
	}

	//OK
	private void Update()
	{
	}

	//OK
	public void SelectSlot()
	{
		if (Info.ctrDont)
		{
			return;
		}
		UIBag.main.SelectSlot(base.gameObject);
	}
}
