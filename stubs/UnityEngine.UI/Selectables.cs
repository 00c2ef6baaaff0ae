// Stand-in for Unity's UnityEngine.UI selectables (Button, Toggle, InputField, ScrollRect): holders of their values.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; }
	}

	public class Button : Selectable
	{
		// No scene wires a click listener here, so a click reaches nobody.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
		}
	}

	public class Toggle : Selectable
	{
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
			}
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
		public Vector2 normalizedPosition { get; set; }
		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
	}
}
