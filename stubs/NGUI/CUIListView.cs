// Stand-in for the project's CUIListView (a recycling list of NGUI items): Init makes one item per OnGetItemCount(),
// cloned from m_ItemPrefab under this object and named "<prefab>_<index>", and hands each to OnUpdateItem.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CUIListView : MonoBehaviour
{
	public UIScrollBar m_Scrollbar;

	// The item template; when it sits under the list it is kept inactive.
	public GameObject m_ItemPrefab;

	public Action<int, GameObject> OnUpdateItem;
	public Func<int> OnGetItemCount;

	List<GameObject> mItems = new List<GameObject>();

	public void Init()
	{
		foreach (GameObject item in mItems)
		{
			if (item != null)
			{
				Destroy(item);
			}
		}
		mItems.Clear();

		if (m_ItemPrefab == null)
		{
			return;
		}
		if (m_ItemPrefab.transform.parent == transform)
		{
			m_ItemPrefab.SetActive(false);
		}

		int count = OnGetItemCount != null ? OnGetItemCount() : 0;
		for (int i = 0; i < count; i++)
		{
			GameObject go = Instantiate(m_ItemPrefab);
			go.name = m_ItemPrefab.name + "_" + i;
			go.transform.SetParent(transform, false);
			go.SetActive(true);
			mItems.Add(go);
			if (OnUpdateItem != null)
			{
				OnUpdateItem(i, go);
			}
		}
	}

	// Would scroll the item at that index into view; every item is already there.
	public void SetFocus(int index)
	{
	}
}
