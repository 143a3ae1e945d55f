// Stand-in for Unity UI: Slider, a value held within min and max that reports its changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		private float m_MinValue = 0f;
		[SerializeField]
		private float m_MaxValue = 1f;
		[SerializeField]
		private float m_Value;

		// Listeners are added at run time; a copy of the slider starts with none.
		[NonSerialized]
		private SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged
		{
			get
			{
				if (m_OnValueChanged == null)
				{
					m_OnValueChanged = new SliderEvent();
				}
				return m_OnValueChanged;
			}
			set { m_OnValueChanged = value; }
		}

		/// <summary> Setting it clamps the value into the new range. </summary>
		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				if (m_MinValue != value)
				{
					m_MinValue = value;
					Set(m_Value);
				}
			}
		}

		/// <summary> Setting it clamps the value into the new range. </summary>
		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				if (m_MaxValue != value)
				{
					m_MaxValue = value;
					Set(m_Value);
				}
			}
		}

		/// <summary> Clamped to minValue..maxValue; onValueChanged is raised when it changes. </summary>
		public float value
		{
			get { return m_Value; }
			set { Set(value); }
		}

		private void Set(float input)
		{
			float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
			if (m_Value == newValue)
			{
				return;
			}
			m_Value = newValue;
			onValueChanged.Invoke(newValue);
		}
	}
}
