// Stand-in for the Unity engine (UnityEngine): the player loop that the host (example/) drives one
// frame at a time, the lifecycle messages by method name, coroutines, Invoke, Instantiate and
// Destroy. Written from the game's calls; Unity itself is not to be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> sDestroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		const float TIME_EPSILON = 0.0001f;

		/// <summary>
		/// Runs one frame: Start, Update, coroutines and Invokes that are due, LateUpdate, OnGUI,
		/// then the Destroys of the frame.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			GUI.labels.Clear();

			foreach (Behaviour b in behaviours.ToArray())
			{
				if (IsRunning(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			RunEach("Update");

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && co.resumeFrame <= Time.frameCount && co.resumeTime <= Time.time + TIME_EPSILON)
				{
					Advance(co);
				}
			}
			coroutines.RemoveAll(x => x.done);

			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.time <= Time.time + TIME_EPSILON && invokes.Remove(inv) && inv.owner != null)
				{
					Call(inv.owner, inv.method, null);
				}
			}

			// Only Update, LateUpdate and OnGUI are sent each frame. FixedUpdate and the physics
			// messages are never sent here. OnGUI is called once a frame, unlike Unity, which
			// calls it once per GUI event.
			RunEach("LateUpdate");
			RunEach("OnGUI");

			foreach (Object obj in sDestroyQueue.ToArray())
			{
				DestroyNow(obj);
			}
			sDestroyQueue.Clear();
			Input.lastKeys.Clear();
			Input.lastKeys.UnionWith(Input.heldKeys);
			Input.heldKeys.Clear();
		}

		/// <summary>Destroys every object, as a new scene would, and sets the clock back to zero.</summary>
		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			coroutines.Clear();
			invokes.Clear();
			sDestroyQueue.Clear();
			Resources.registered.Clear();
			Input.heldKeys.Clear();
			Input.lastKeys.Clear();
			GUI.labels.Clear();
			Social.Reset();
			// Here Time.time and Time.frameCount start again from zero, unlike a Unity scene load,
			// which leaves both counting on.
			Time.time = 0f;
			Time.frameCount = 0;
		}

		static bool IsRunning(Behaviour b)
		{
			return !b.destroyed && b.awoken && b.enabledState && b.gameObject.activeInHierarchy;
		}

		static void RunEach(string method)
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (IsRunning(b) && b.started)
				{
					Call(b, method, null);
				}
			}
		}

		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			if (c is Behaviour)
			{
				behaviours.Add((Behaviour)c);
			}
			return c;
		}

		/// <summary>
		/// Brings every behaviour under go in line with its object's state: Awake once and OnEnable
		/// when it is active in the hierarchy, OnDisable when it is not. What a parent's Awake turns
		/// off is found inactive when the walk reaches it.
		/// </summary>
		internal static void Sync(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed)
				{
					continue;
				}
				if (go.activeInHierarchy)
				{
					if (!b.awoken)
					{
						b.awoken = true;
						Call(b, "Awake", null);
					}
					if (!b.enabledState && go.activeInHierarchy)
					{
						b.enabledState = true;
						Call(b, "OnEnable", null);
					}
				}
				else if (b.enabledState)
				{
					b.enabledState = false;
					StopCoroutines(b, null);
					Call(b, "OnDisable", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Sync(child.gameObject);
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (!sMethods.TryGetValue(key, out found))
			{
				// The most derived declaration is the one called, whatever its access.
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
					}
				}
				sMethods[key] = found;
			}
			return found;
		}

		/// <summary>Calls a method by name; an exception is logged and the frame goes on, as in Unity.</summary>
		internal static bool Call(object target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null)
			{
				return false;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
			object result = Invoke(m, target, args);
			if (result is IEnumerator)
			{
				StartRoutine((MonoBehaviour)target, name, (IEnumerator)result);
			}
			return true;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string method, object value)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log(string.Format("Coroutine couldn't be started because the game object '{0}' is inactive!", owner.name));
				return null;
			}
			MethodInfo m = FindMethod(owner.GetType(), method);
			if (m == null)
			{
				Debug.Log(string.Format("Coroutine '{0}' couldn't be started!", method));
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator routine = Invoke(m, owner, args) as IEnumerator;
			return routine == null ? null : StartRoutine(owner, method, routine);
		}

		static Coroutine StartRoutine(MonoBehaviour owner, string method, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, method = method, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			// Only WaitForSeconds delays. Any other yielded value, including a nested Coroutine or
			// WaitForEndOfFrame, resumes on the next frame. Unity instead waits for a yielded
			// Coroutine to finish and resumes WaitForEndOfFrame at the end of the same frame.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeFrame = Time.frameCount + 1;
			co.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
		}

		internal static void StopCoroutines(Behaviour owner, string method)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)owner && (method == null || co.method == method))
				{
					co.done = true;
				}
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !sDestroyQueue.Contains(obj))
			{
				sDestroyQueue.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			// A component is only marked destroyed here. Unlike in Unity, it gets no OnDisable or
			// OnDestroy and stays in its game object's component list, where lookups skip it.
			if (go == null)
			{
				obj.destroyed = true;
				return;
			}
			if (go.activeSelf)
			{
				go.SetActive(false);
			}
			MarkDestroyed(go);
			go.transform.Attach(null);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken)
				{
					Call(b, "OnDestroy", null);
				}
				c.destroyed = true;
				if (b != null)
				{
					behaviours.Remove(b);
					invokes.RemoveAll(x => x.owner == (object)b);
				}
			}
			go.destroyed = true;
			gameObjects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				MarkDestroyed(child.gameObject);
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null)
			{
				return false;
			}
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
			{
				return false;
			}
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray)
			{
				return IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0]);
			}
			// A class or struct of the game's own, even one marked Serializable, counts as not
			// serialized here. AddComponent does not fill such a field, and a clone keeps its
			// initial value instead of a copy, unlike Unity's serializer, which handles both.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerialized(f))
					{
						yield return f;
					}
				}
			}
		}

		internal static void FillSerializedNulls(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null)
				{
					continue;
				}
				if (f.FieldType == typeof(string))
				{
					f.SetValue(c, string.Empty);
				}
				else if (f.FieldType.IsArray)
				{
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
				else if (f.FieldType.IsGenericType)
				{
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
		}

		/// <summary>
		/// Clones a hierarchy with its components: serialized fields are copied, references into
		/// the original point to their clones, other fields keep their initial values.
		/// </summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)original).gameObject;
			}
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;

			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
					{
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					}
				}
			}
			if (root.activeInHierarchy)
			{
				Sync(root);
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					map[c] = CreateComponent(copy, c.GetType());
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}
	}
}
