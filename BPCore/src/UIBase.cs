using System;
using UnityEngine;

/// <summary>
/// Common base for screens: lazy initialization, bringing to front, and back-key handling.
/// </summary>
public abstract class UIBase : MonoBehaviour, IUI
{
	protected bool m_isInitialized = false;

	// Use this for initialization
	public abstract void Initialize();

	public abstract void Dispose();

	public abstract void Open();

	public abstract void Close();

	public abstract UIType GetUIType();

	/// <summary>
	/// Static, so every handler hears every UI's close; subscribers must unsubscribe or they are
	/// held.
	/// </summary>
	public static event Action ClosedEvent;

	protected void checkInitialize()
	{
		if(!m_isInitialized)
		{
			this.Initialize();
		}
	}

	// UI가 Close되면 ShopPopup에 그 이벤트를 보내주어 다음 챕터 클릭 등을 할 수 있도록 한다.
	protected void SendClosedEvent()
	{
		if (ClosedEvent != null)
			ClosedEvent();
	}

	/// <summary>
	///	UI를 화면 맨 위에 표시한다.	
	/// </summary>
	public virtual void Display(int type = 0)
	{
		// Moving to the last sibling draws this UI on top of its siblings.
		transform.SetSiblingIndex(this.transform.parent.childCount - 1);

		if (!this.IsActive())
		{
			this.gameObject.SetActive(true);
		}
	}

	public virtual bool IsActive() { return this.gameObject.activeSelf; }


	// BackKey를 눌렀을 때 하는 동작. 하위 클래스에서 오버라이드 하여 구현한다.
	// 하위에서 오버라이드된 함수는 베이스 클래스의 OnBackPressed를 먼저 호출한다.
	// Close하는 동작 등을 할 경우 메소드를 빠져나가기 전에 true를 반환한다.
	public virtual bool OnBackPressed()
	{
		if (this.IsActive())
		{
			this.Close();
			return true;
		}

		return false;
	}

}
