// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the transform
// hierarchy, with Unity's rules for activation, destruction and null comparison. Written from the
// game's calls; Unity itself is not to be had here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public HideFlags hideFlags { get; set; }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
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

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Engine.DestroyLater(obj);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			Engine.DestroyNow(obj);
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

	}
#pragma warning restore 660, 661

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool mActiveSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.gameObjects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public string tag { get; set; }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				return mActiveSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
			}
		}

		/// <summary>
		/// Walks the hierarchy as Unity does: Awake and OnEnable on activation, OnDisable on
		/// deactivation.
		/// </summary>
		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
			{
				return;
			}
			mActiveSelf = value;
			Engine.Sync(this);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] list = GetComponentsInChildren<T>(false);
			return list.Length > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components)
			{
				if (c is T && !c.destroyed)
				{
					list.Add((T)(object)c);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, list, includeInactive);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Serialized arrays, Lists and strings left null become empty, as Unity's serializer leaves
		/// them; Awake and OnEnable run at once when the object is active.
		/// </summary>
		public Component AddComponent(Type type)
		{
			Component c = Engine.CreateComponent(this, type);
			Engine.FillSerializedNulls(c);
			if (activeInHierarchy)
			{
				Engine.Sync(this);
			}
			return c;
		}

		/// <summary>Calls the method on each component that has it, and logs when none has.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed && Engine.Call(c, methodName, value))
				{
					received = true;
				}
			}
			if (!received)
			{
				Debug.Log(string.Format("SendMessage {0} has no receiver!", methodName));
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.gameObjects)
			{
				// A tag that is not defined gives null in this stub, unlike Unity, which throws.
				if (go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool awoken;
		internal bool started;
		internal bool enabledState;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs at once to its first yield; nothing starts on an inactive object.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Engine.StartCoroutine(this, methodName, value);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			// When an Invoke is due and its name has no matching method, it is dropped without a
			// word, whereas Unity logs that the method couldn't be called.
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time });
		}

		public void CancelInvoke()
		{
			Engine.invokes.RemoveAll(x => x.owner == (object)this);
		}
	}

	/// <summary>
	/// Position and scale compose through the parents; rotation is stored and left out of that.
	/// </summary>
	public class Transform : Component
	{
		internal Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting it keeps the world position and scale, as Unity does.</summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 worldPos = position;
				Vector3 worldScale = lossyScale;
				Attach(value);
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				Vector3 parentPos = value == null ? Vector3.zero : value.position;
				localPosition = Divide(worldPos - parentPos, parentScale);
				localScale = Divide(worldScale, parentScale);
				Engine.Sync(gameObject);
			}
		}

		internal void Attach(Transform value)
		{
			if (mParent != null)
			{
				mParent.children.Remove(this);
			}
			mParent = value;
			if (value != null)
			{
				value.children.Add(this);
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? a.x : a.x / b.x, b.y == 0f ? a.y : a.y / b.y, b.z == 0f ? a.z : a.z / b.z);
		}

		internal Vector3 lossyScale
		{
			get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + Vector3.Scale(mParent.lossyScale, localPosition); }
			set { localPosition = mParent == null ? value : Divide(value - mParent.position, mParent.lossyScale); }
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
