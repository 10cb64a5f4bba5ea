/*
 * Callbacks for a scrolling list: after item setup and per item update.
 */
using UnityEngine;

public interface IInfiniteScrollSetup
{
	void OnPostSetupItems();
	void OnUpdateItem(int itemIndex, GameObject obj);
}
