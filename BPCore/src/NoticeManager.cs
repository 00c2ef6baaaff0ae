using System;
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// Queues achievement and mission completion notices and shows them one at a time as toasts.
/// Showing is held while a scene changes.
/// </summary>
public class NoticeManager : TMonoSingleton<NoticeManager>
{
	private const float m_kShowTime = 2.0f;

	private struct NoticeData
	{
		public NoticeType type;
		public int id;
		public Action onShow;
		public string title;
		public string description;
	}

	private Queue<NoticeData> m_noticeQueue = new Queue<NoticeData>();
	private bool m_isShowable = true;
	private float m_nextShowTime;

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// A notice of the same type and id that is still waiting is not queued again.
	/// </summary>
	public void CreateNotice(NoticeType type, int id, Action onShow, string title, string description)
	{
		foreach (var notice in m_noticeQueue)
		{
			if (notice.type == type && notice.id == id)
				return;
		}

		m_noticeQueue.Enqueue(new NoticeData { type = type, id = id, onShow = onShow, title = title, description = description });
	}

	public void StartShow()
	{
		m_isShowable = true;
	}

	public void StopShow()
	{
		m_isShowable = false;
	}

	void Update()
	{
		if (!m_isShowable || m_noticeQueue.Count == 0 || Time.time < m_nextShowTime)
			return;

		NoticeData notice = m_noticeQueue.Dequeue();
		TMonoSingleton<UIManager>.Instance.ShowToastMessage(string.Format("{0}\n{1}", notice.title, notice.description));
		if (notice.onShow != null)
			notice.onShow();

		m_nextShowTime = Time.time + m_kShowTime;
	}
}
