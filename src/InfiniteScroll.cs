/*
 * A sideways scrolling list that shows any number of rows with a few copies of one item. Start
 * makes instantiateItemCount copies of itemPrototype, itemScale apart, lets the
 * IInfiniteScrollSetup components on this object finish the setup, then fills each copy through
 * onUpdateItem. When the content moves by a whole item, Update carries the copy that left one end
 * over to the other end and has onUpdateItem fill it for its new index. AllUpdate refills every
 * copy where it is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InfiniteScroll : MonoBehaviour
{
	[Serializable]
	public class OnItemPositionChange : UnityEvent<int, GameObject> { }

	[SerializeField]
	private RectTransform itemPrototype;
	[SerializeField]
	private int instantiateItemCount = 9;
	public float itemScale = 100;   // width of one item, and the step from one to the next
	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	private readonly List<RectTransform> items = new List<RectTransform>();   // left to right
	private int firstIndex;   // index of the leftmost copy
	private RectTransform content;
	private Vector3 itemPos0;

	void Start()
	{
		content = GetComponent<RectTransform>();
		itemPos0 = itemPrototype.anchoredPosition3D;
		itemPrototype.gameObject.SetActive(false);
		for (int i = 0; i < instantiateItemCount; i++)
		{
			RectTransform item = Instantiate(itemPrototype, transform, false);
			item.gameObject.SetActive(true);
			Place(item, i);
			items.Add(item);
		}

		foreach (IInfiniteScrollSetup setup in GetComponents<IInfiniteScrollSetup>())
		{
			setup.OnPostSetupItems();
		}
		AllUpdate();
	}

	void Update()
	{
		// The content moves left as the list scrolls on: e.g. at x -250 with itemScale 100 the
		// leftmost copy shows index 2.
		int first = (int)Math.Floor(-content.anchoredPosition3D.x / itemScale);
		while (firstIndex < first)
		{
			RectTransform item = items[0];
			items.RemoveAt(0);
			items.Add(item);
			firstIndex++;
			UpdateItem(item, firstIndex + items.Count - 1);
		}
		while (firstIndex > first)
		{
			RectTransform item = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			items.Insert(0, item);
			firstIndex--;
			UpdateItem(item, firstIndex);
		}
	}

	public void AllUpdate()
	{
		for (int i = 0; i < items.Count; i++)
		{
			onUpdateItem.Invoke(firstIndex + i, items[i].gameObject);
		}
	}

	private void UpdateItem(RectTransform item, int index)
	{
		Place(item, index);
		onUpdateItem.Invoke(index, item.gameObject);
	}

	private void Place(RectTransform item, int index)
	{
		item.anchoredPosition3D = itemPos0 + Vector3.right * itemScale * index;
	}
}
