// Stand-in for Unity UI: Slider, a value held within min and max that reports its changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public float minValue = 0f;
		public float maxValue = 1f;

		private float valueHeld;

		// Listeners are added at run time; a copy of the slider starts with none.
		public readonly SliderEvent onValueChanged = new SliderEvent();

		/// <summary> Clamped to minValue..maxValue; onValueChanged is raised when it changes. </summary>
		public float value
		{
			get { return valueHeld; }
			set
			{
				float newValue = Mathf.Clamp(value, minValue, maxValue);
				if (valueHeld != newValue)
				{
					valueHeld = newValue;
					onValueChanged.Invoke(newValue);
				}
			}
		}
	}
}
