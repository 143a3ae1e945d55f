// Stand-in for the Unity engine: the base of every engine object, with Unity's null rules and Instantiate copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int nextId = 1;
		private readonly int instanceId = nextId++;
		private string objectName = "";

		/// <summary> Set when the object is destroyed; a destroyed object compares equal to null </summary>
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;

			if (aNull || bNull)
			{
				return aNull && bNull;
			}

			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !(obj is null) && !obj.destroyed;
		}

		public override bool Equals(object other)
		{
			return other is Object obj ? this == obj : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		#region Instantiate and Destroy
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, null, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Engine.Clone(original, parent, position, rotation);
		}

		/// <summary> The object goes at the end of the frame in which t seconds have passed </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj)
			{
				Engine.QueueDestroy(obj, t);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}
		#endregion

		#region Find
		/// <summary> Only objects active in the hierarchy are found, as in Unity </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T asT)
				{
					found.Add(asT);
				}
				foreach (Component component in go.components)
				{
					if (component is T c)
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
		#endregion
	}
}
