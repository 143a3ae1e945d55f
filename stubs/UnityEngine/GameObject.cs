// Stand-in for the Unity engine: GameObject, its components, tag, layer and active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		/// <summary> A prefab asset and its children are never active in the hierarchy </summary>
		internal bool isPrefab;

		/// <summary> Set while Instantiate builds the copy, so nothing wakes before its fields are copied </summary>
		internal bool building;

		internal bool keepOnLoad;

		private bool activeSelfValue = true;

		/// <summary>
		/// Any string is kept here, while Unity's tag setter throws for a tag the project does not
		/// define.
		/// </summary>
		public string tag = "Untagged";

		public int layer;

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool building)
		{
			this.name = name;
			this.building = building;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfValue || isPrefab || building)
				{
					return false;
				}
				Transform parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
			{
				return;
			}

			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (!wasActive && activeInHierarchy)
			{
				Engine.Activate(this);
			}
			else if (wasActive && !activeInHierarchy)
			{
				Engine.Deactivate(this);
			}
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
			{
				return transform;
			}

			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
				{
					AddComponent(require.m_Type0);
				}
			}

			Component component = Engine.CreateComponent(this, type);
			Engine.FillEmptySerialized(component);

			if (component is MonoBehaviour behaviour && activeInHierarchy)
			{
				Engine.Wake(behaviour);
			}

			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeSelf)
			{
				return;
			}
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform.children)
			{
				CollectInChildren(child.gameObject, includeInactive, found);
			}
		}

		/// <summary>
		/// This stub also searches inactive objects, while Unity's GetComponentInParent without
		/// includeInactive skips them.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}
		#endregion

		/// <summary> Finds an active object by name </summary>
		public static GameObject Find(string name)
		{
			// The whole name is compared here, so a path such as "Arm/Hand" finds nothing in this
			// stub, while Unity reads '/' as a path through the hierarchy.
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}
}
