/*
 * Lays items out at fixed steps along the Content of an EX2D_ScrollView. On first access the
 * scroll view is found or added, and a Content child is created if it is missing. Removing,
 * clearing, and adding with updateLayout set all lay the items out again and set ContentLength to
 * count times spacing. They then activate only the items inside the visible length. UpdateClipper
 * is hooked to OnScrolled, so the same check runs on every scroll.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スクロールビューに項目を並べる。見える範囲の外の項目は隠す
/// </summary>
public class EX2D_ScrollView_Helper : MonoBehaviour
{
	[SerializeField] private float m_ItemSpacing = 100.0f;

	private List<GameObject> mItems = new List<GameObject>();
	private EX2D_ScrollView mScrollView;

	public EX2D_ScrollView ScrollView
	{
		get
		{
			if (mScrollView == null)
			{
				mScrollView = GetComponent<EX2D_ScrollView>();
				if (mScrollView == null) mScrollView = gameObject.AddComponent<EX2D_ScrollView>();
				if (mScrollView.Content == null)
				{
					mScrollView.Content = new GameObject("Content").transform;
					transform.AddChild(mScrollView.Content, true);
					mScrollView.Content.localPosition = Vector3.zero;
				}
				mScrollView.OnScrolled += UpdateClipper;
			}
			return mScrollView;
		}
	}

	public List<GameObject> Items
	{
		get { return mItems; }
	}

	public int ItemCount
	{
		get { return mItems.Count; }
	}

	public GameObject GetItem(int index)
	{
		return mItems[index];
	}

	public void AddItem(GameObject item)
	{
		AddItem(item, true, false);
	}

	public void AddItem(GameObject item, bool updateLayout, bool scrollToItem)
	{
		mItems.Add(item);
		ScrollView.Content.AddChild(item.transform, true);
		item.layer = gameObject.layer;
		if (updateLayout) layout();
		if (scrollToItem) ScrollView.Scroll(new Vector3(0.0f, ScrollView.ContentLength, 0.0f));
	}

	public void RemoveItem(GameObject item, bool destroy)
	{
		// Removing an item that is not in the list still lays out again. With destroy set, that
		// item is destroyed anyway.
		mItems.Remove(item);
		if (destroy) Destroy(item);
		layout();
	}

	public void Clear()
	{
		Clear(true, true);
	}

	public void Clear(bool destroyItems, bool resetPosition)
	{
		if (destroyItems) mItems.ForEach(Destroy);
		mItems.Clear();
		if (resetPosition) ScrollView.ResetPosition();
		layout();
	}

	// 項目を間隔 m_ItemSpacing で並べる
	private void layout()
	{
		var view = ScrollView;
		bool vertical = view.Direction == EX2D_ScrollView_Direction.Vertical;
		for (int i = 0; i < mItems.Count; i++)
		{
			// Vertical lists grow downward (negative y), horizontal lists grow to the right.
			float pos = i * m_ItemSpacing;
			mItems[i].transform.localPosition = vertical ? new Vector3(0.0f, -pos, 0.0f) : new Vector3(pos, 0.0f, 0.0f);
		}
		view.ContentLength = mItems.Count * m_ItemSpacing;
		UpdateClipper();
	}

	public void UpdateClipper()
	{
		var view = ScrollView;
		for (int i = 0; i < mItems.Count; i++)
		{
			float pos = i * m_ItemSpacing - view.Offset;
			// An item is shown when its place relative to the view start is within half a spacing
			// of the visible range. With spacing 100, Offset 250 and ViewLength 400, item 2 (-50)
			// is hidden, items 3 to 5 (50 to 250) are shown, and item 6 (350, not below 350) is
			// hidden.
			mItems[i].SetActive(pos > -m_ItemSpacing * 0.5f && pos < view.ViewLength - m_ItemSpacing * 0.5f);
		}
	}
}
