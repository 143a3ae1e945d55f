// Stand-in for the Unity engine: the player loop. Not a Unity API: the start and the tests drive frames, scenes and
// prefabs through it. It calls the scripts' messages by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		private static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		private static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		private static int requestedScene = -1;
		private static double fixedTimeLeft;

		internal static int activeScene = -1;

		#region Stand-in entries
		public static void RegisterScene(int buildIndex, Action build)
		{
			sceneBuilders[buildIndex] = build;
		}

		/// <summary> A root object that is a prefab asset: never active, never woken, kept over scene loads </summary>
		public static GameObject NewPrefab(string name)
		{
			return new GameObject(name) { isPrefab = true };
		}

		/// <summary> The live root objects of the scene, prefab assets left out </summary>
		public static GameObject[] Roots
		{
			get { return objects.Where(go => go.transform.parent == null && !go.isPrefab && !go.building).ToArray(); }
		}

		/// <summary> Destroys the scene at once (OnDisable, OnDestroy) and builds the scene of that index </summary>
		public static void LoadScene(int buildIndex)
		{
			requestedScene = -1;
			foreach (GameObject root in Roots.Where(go => !go.keepOnLoad))
			{
				DestroyNow(root);
			}
			activeScene = buildIndex;
			// An index that was never registered throws KeyNotFoundException here, after the old
			// scene has already been destroyed; Unity logs an error and keeps the current scene.
			sceneBuilders[buildIndex]();
		}

		internal static void RequestScene(int buildIndex)
		{
			requestedScene = buildIndex;
		}

		/// <summary>
		/// Only FixedUpdate and Update are sent here; Unity also sends LateUpdate each frame, after
		/// Update and the coroutines.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			RunStarts();

			fixedTimeLeft += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				RunStarts();
			}
			Time.deltaTime = frameDelta;

			Send("Update");
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
				{
					if (behaviour.coroutines.Contains(coroutine) && coroutine.Due)
					{
						coroutine.Step();
					}
				}
			}

			foreach (KeyValuePair<Object, double> entry in pendingDestroy.ToArray())
			{
				if (entry.Value <= Time.timeAsDouble)
				{
					pendingDestroy.Remove(entry);
					DestroyNow(entry.Key);
				}
			}

			if (requestedScene >= 0)
			{
				LoadScene(requestedScene);
			}
			Input.EndFrame();
		}

		/// <summary> Drops every object, prefab, asset and scene builder without messages, and resets time and input </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			pendingDestroy.Clear();
			sceneBuilders.Clear();
			Resources.Clear();
			requestedScene = -1;
			activeScene = -1;
			fixedTimeLeft = 0;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Random.Reset();
		}
		#endregion

		#region Messages
		/// <summary> The most derived declaration of a message, of any visibility </summary>
		private static MethodInfo FindMessage(Type type, string message)
		{
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
				}
				messages[(type, message)] = method;
			}
			return method;
		}

		internal static void Call(MonoBehaviour behaviour, string message, params object[] args)
		{
			MethodInfo method = FindMessage(behaviour.GetType(), message);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				// Like Unity, an exception in a script is logged and the loop goes on.
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
		}

		private static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.live && behaviour.started && !behaviour.destroyed)
				{
					Call(behaviour, message);
				}
			}
		}

		private static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] starting = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour behaviour in starting)
				{
					if (behaviour.live && !behaviour.started && !behaviour.destroyed)
					{
						behaviour.started = true;
						Call(behaviour, "Start");
					}
				}
			}
		}

		/// <summary> Sends a message with an argument to every behaviour of an object (trigger messages) </summary>
		internal static void SendToObject(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!behaviour.destroyed && go.activeInHierarchy)
				{
					Call(behaviour, message, arg);
				}
			}
		}
		#endregion

		#region Lifecycle
		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = go;
			if (component is RectTransform rect)
			{
				Transform old = go.transform;
				rect.TakePlaceOf(old);
				go.components[0] = rect;
				old.destroyed = true;
				return rect;
			}
			go.components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				behaviours.Add(behaviour);
			}
			return component;
		}

		/// <summary> Awake, then OnEnable when enabled </summary>
		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			if (behaviour.enabled && !behaviour.live && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				Enable(behaviour);
			}
		}

		internal static void Enable(MonoBehaviour behaviour)
		{
			behaviour.live = true;
			if (!behaviour.started)
			{
				pendingStart.Add(behaviour);
			}
			Call(behaviour, "OnEnable");
		}

		internal static void Disable(MonoBehaviour behaviour)
		{
			if (behaviour.live)
			{
				behaviour.live = false;
				Call(behaviour, "OnDisable");
			}
		}

		/// <summary> An object became active in the hierarchy: its behaviours and its children's wake </summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (go.activeInHierarchy)
				{
					Wake(behaviour);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Activate(child.gameObject);
			}
		}

		/// <summary> An object went inactive: OnDisable down the hierarchy, and its coroutines stop </summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
			{
				behaviour.coroutines.Clear();
				Disable(behaviour);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Deactivate(child.gameObject);
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component component in go.components.Skip(1).ToArray())
				{
					DestroyNow(component);
				}
				go.transform.parent?.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component component && !(obj is Transform))
			{
				if (component is MonoBehaviour behaviour)
				{
					behaviour.coroutines.Clear();
					Disable(behaviour);
					if (behaviour.awoken)
					{
						Call(behaviour, "OnDestroy");
					}
					behaviours.Remove(behaviour);
				}
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
			else
			{
				obj.destroyed = true;
			}
		}
		#endregion

		#region Instantiate
		/// <summary> Copies an object's hierarchy as Unity does: serialized fields copied, references inside the copy
		/// pointed at the copies, then Awake and OnEnable on the active copies </summary>
		internal static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Assets such as ScriptableObjects are copied field by field.
				Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
				// Every field of a serializable type is copied here, including private fields
				// without SerializeField, and no Awake or OnEnable follows. Unity's Instantiate
				// copies only serialized fields, and it calls Awake and OnEnable on a
				// ScriptableObject copy.
				CopyFields(original, asset, new Dictionary<object, object>(), true);
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneObject(source, null, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, pair.Value, map, IsEngineType(from.GetType()));
					FillEmptySerialized((Component)pair.Value);
				}
			}

			copy.name = source.name + "(Clone)";
			copy.transform.SetParent(parent, false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject go in map.Values.OfType<GameObject>())
			{
				go.building = false;
			}
			Activate(copy);
			return (Object)map[original];
		}

		private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf)
			{
				copy.SetActive(false);
			}
			map[source] = copy;

			Transform from = source.transform;
			Transform to = from is RectTransform ? copy.AddComponent<RectTransform>() : copy.transform;
			if (to is RectTransform rect)
			{
				// Of a RectTransform's own values, only these two are copied; Unity's Instantiate
				// copies them all, anchors and pivot included.
				rect.sizeDelta = ((RectTransform)from).sizeDelta;
				rect.anchoredPosition = ((RectTransform)from).anchoredPosition;
			}
			to.SetParent(parent, false);
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[from] = to;

			foreach (Component component in source.components.Skip(1))
			{
				Component made = CreateComponent(copy, component.GetType());
				if (component is Behaviour behaviour)
				{
					((Behaviour)made).enabledRaw = behaviour.enabled;
				}
				map[component] = made;
			}
			foreach (Transform child in from.children)
			{
				CloneObject(child.gameObject, to, map);
			}
			return copy;
		}
		#endregion

		#region Serialization
		/// <summary> The stand-in's own components are copied whole; scripts keep Unity's serialization rules </summary>
		private static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Engine).Assembly;
		}

		private static IEnumerable<FieldInfo> SerializedFields(Type type, bool allFields)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (allFields ? !field.IsInitOnly && !field.IsLiteral && IsSerializableType(field.FieldType) : IsSerialized(field))
					{
						yield return field;
					}
				}
			}
		}

		private static bool IsSerialized(FieldInfo field)
		{
			return (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsInitOnly && !field.IsLiteral
				&& (field.Attributes & FieldAttributes.NotSerialized) == 0 && IsSerializableType(field.FieldType);
		}

		private static bool IsSerializableType(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableElement(type.GetGenericArguments()[0]);
			}
			return IsSerializableElement(type);
		}

		private static bool IsSerializableElement(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsValueType && type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
			{
				return true;
			}
			return IsSerializableClass(type);
		}

		private static bool IsSerializableClass(Type type)
		{
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsGenericType
				&& !typeof(Delegate).IsAssignableFrom(type) && (type.Namespace == null || !type.Namespace.StartsWith("System"));
		}

		/// <summary> Like Unity's serializer, a serialized list, array or [Serializable] object left null is made empty </summary>
		internal static void FillEmptySerialized(Component component)
		{
			if (IsEngineType(component.GetType()))
			{
				return;
			}
			// Only the component's own fields are filled. A null list, array or serializable
			// object nested inside a serialized object stays null here, while Unity's serializer
			// fills those too.
			foreach (FieldInfo field in SerializedFields(component.GetType(), false))
			{
				Type type = field.FieldType;
				if (field.GetValue(component) != null || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsValueType)
				{
					continue;
				}
				field.SetValue(component, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type, true));
			}
		}

		private static void CopyFields(object from, object to, Dictionary<object, object> map, bool allFields)
		{
			foreach (FieldInfo field in SerializedFields(from.GetType(), allFields))
			{
				field.SetValue(to, CopyValue(field.GetValue(from), map, allFields));
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map, bool allFields)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Object obj)
			{
				return map.TryGetValue(obj, out object copy) ? copy : obj;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, allFields), i);
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, allFields));
				}
				return copy;
			}
			if (IsSerializableClass(type))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map, false);
				return copy;
			}
			return value;
		}
		#endregion
	}
}
