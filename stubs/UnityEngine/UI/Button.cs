// Stand-in for Unity UI: Button, an onClick event and whether it takes clicks.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		private bool m_Interactable = true;

		// Listeners are added at run time; a copy of the button starts with none.
		[NonSerialized]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public ButtonClickedEvent onClick
		{
			get
			{
				if (m_OnClick == null)
				{
					m_OnClick = new ButtonClickedEvent();
				}
				return m_OnClick;
			}
			set { m_OnClick = value; }
		}
	}
}
