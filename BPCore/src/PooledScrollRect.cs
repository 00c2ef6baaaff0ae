using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical scroll list that keeps row objects only for the entries in view and binds them to
/// other entries as the content scrolls. Every row is as tall as the element prefab.
/// </summary>
public class PooledScrollRect<TData, TElement> : MonoBehaviour where TElement : PooledScrollRectElement<TData>
{
	[SerializeField]
	protected RectTransform m_viewport;

	[SerializeField]
	protected RectTransform m_content;

	[SerializeField]
	protected TElement m_elementPrefab;

	[SerializeField]
	protected float m_spacing;

	protected List<TElement> _activeElements = new List<TElement>();
	private Stack<TElement> m_pooledElements = new Stack<TElement>();
	private List<TData> m_dataList = new List<TData>();
	private int m_firstIndex = -1;

	private float elementHeight
	{
		get { return m_elementPrefab.GetComponent<RectTransform>().rect.height + m_spacing; }
	}

	/// <summary>
	/// Called after the rows in view have been bound again.
	/// </summary>
	public virtual void RefreshFucnction()
	{
	}

	/// <summary>
	/// The list is kept by reference; set it again after changing it.
	/// </summary>
	public void SetScrollListData(List<TData> dataList)
	{
		m_dataList = dataList;
		m_content.sizeDelta = new Vector2(m_content.sizeDelta.x, dataList.Count * elementHeight);
		refresh();
	}

	/// <summary>
	/// Scrolls so that the entry at index is at the top of the view.
	/// </summary>
	public void SetScrollMove(int index)
	{
		m_content.anchoredPosition = new Vector2(m_content.anchoredPosition.x, index * elementHeight);
		refresh();
	}

	void LateUpdate()
	{
		if (m_firstIndex >= 0 && getFirstIndex() != m_firstIndex)
			refresh();
	}

	private int getFirstIndex()
	{
		return Mathf.Clamp(Mathf.FloorToInt(m_content.anchoredPosition.y / elementHeight), 0, Mathf.Max(0, m_dataList.Count - 1));
	}

	private void refresh()
	{
		m_firstIndex = getFirstIndex();
		int count = Mathf.Min(m_dataList.Count - m_firstIndex, Mathf.CeilToInt(m_viewport.rect.height / elementHeight) + 1);

		while (_activeElements.Count > count)
		{
			TElement element = _activeElements[_activeElements.Count - 1];
			_activeElements.RemoveAt(_activeElements.Count - 1);
			element.gameObject.SetActive(false);
			m_pooledElements.Push(element);
		}

		while (_activeElements.Count < count)
		{
			TElement element;
			if (m_pooledElements.Count > 0)
			{
				element = m_pooledElements.Pop();
			}
			else
			{
				element = Instantiate(m_elementPrefab);
				element.transform.SetParent(m_content, false);
			}
			element.gameObject.SetActive(true);
			_activeElements.Add(element);
		}

		for (int i = 0; i < _activeElements.Count; i++)
		{
			RectTransform rectTransform = _activeElements[i].GetComponent<RectTransform>();
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, -(m_firstIndex + i) * elementHeight);
			_activeElements[i].Setup(m_firstIndex + i, m_dataList);
		}

		RefreshFucnction();
	}
}
