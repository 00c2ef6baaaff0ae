// Stand-in for Unity's UnityEngine.UI selectables (Button, Toggle, InputField, ScrollRect): holders of their values; events are real listener lists.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable)
				onClick.Invoke();
		}

		// Listeners added at run time stay with the original, as in Unity.
		internal override Component CloneFor(GameObject owner)
		{
			Button copy = (Button)base.CloneFor(owner);
			copy.onClick = new ButtonClickedEvent();
			return copy;
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		private ToggleGroup m_Group;
		private bool m_IsOn;

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				m_Group = value;
				if (m_Group != null && m_IsOn)
					m_Group.NotifyToggleOn(this);
			}
		}

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if (m_IsOn && m_Group != null)
					m_Group.NotifyToggleOn(this);
				onValueChanged.Invoke(m_IsOn);
			}
		}

		// Listeners added at run time stay with the original, as in Unity.
		internal override Component CloneFor(GameObject owner)
		{
			Toggle copy = (Toggle)base.CloneFor(owner);
			copy.onValueChanged = new ToggleEvent();
			return copy;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		// A toggle of the group that turns on turns the other active toggles of the group off.
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in FindObjectsOfType<Toggle>())
			{
				if (other.group == this && other != toggle)
					other.isOn = false;
			}
		}
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = string.Empty;
	}

	public class ScrollRect : UIBehaviour
	{
		private Vector2 m_NormalizedPosition;

		public Vector2 normalizedPosition
		{
			get { return m_NormalizedPosition; }
			set { m_NormalizedPosition = value; }
		}

		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set { m_NormalizedPosition.x = value; }
		}

		public float verticalNormalizedPosition
		{
			get { return m_NormalizedPosition.y; }
			set { m_NormalizedPosition.y = value; }
		}
	}
}
