// Stand-in for the Unity engine: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
				{
					return;
				}
				enabledValue = value;
				if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy)
				{
					if (value)
					{
						Engine.Enable(behaviour);
					}
					else
					{
						Engine.Disable(behaviour);
					}
				}
			}
		}

		/// <summary> Instantiate copies the flag before the copy wakes </summary>
		internal bool enabledRaw
		{
			set { enabledValue = value; }
		}
	}
}
