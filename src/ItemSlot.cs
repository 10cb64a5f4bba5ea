/*
 * Forwards a slot selection to UIBag.main, but ignores it while Info.ctrDont is set.
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SelectSlot()
	{
		if (Info.ctrDont)
		{
			return;
		}
		UIBag.main.SelectSlot(base.gameObject);
	}
}
