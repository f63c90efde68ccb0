// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform, RectTransform). Unity is not rebuilt: this keeps the scene tree, the components
// and their Unity messages (found by name, see EngineLoop) so that the game's scripts run on .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the scene tree, components and their message state so the game's scripts run without
	/// the engine; changing activity, enabled state or parent calls EngineLoop.Refresh, which sends
	/// Awake, OnEnable and OnDisable at once.
	/// </summary>
	public class Object
	{
		[NonSerialized] public string name;
		[NonSerialized] internal bool destroyed;

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return (name ?? "") + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				EngineLoop.QueueDestroy(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null); }

		public static Object Instantiate(Object original, Transform parent)
		{
			if (original is GameObject go)
			{
				return Cloner.Clone(go, parent);
			}
			// Only GameObjects and Components can be copied in this stub: any other object, such
			// as a ScriptableObject or Material, fails this cast and throws, while Unity clones
			// those too.
			Component component = (Component)original;
			GameObject copy = Cloner.Clone(component.gameObject, parent);
			return copy.components[component.gameObject.components.IndexOf(component)];
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool isEnabled = true;
		// Message state: Awake ran, OnEnable ran (without OnDisable since), Start ran.
		[NonSerialized] internal bool awoken, enableSent, started;

		/// <summary>
		/// Kept through Instantiate; changing it sends OnEnable/OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					EngineLoop.Refresh(owner);
				}
			}
		}

		internal bool serializedEnabled { get { return isEnabled; } set { isEnabled = value; } }

		public bool isActiveAndEnabled { get { return isEnabled && owner.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// This stub only constructs the instance, whereas Unity also sends Awake and OnEnable to a
		/// new ScriptableObject.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfValue = true;
		// Prefabs loaded from Resources are assets: out of the scene, no messages.
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool keptOnLoad;
		// Set while Instantiate copies a tree, so no message runs before its fields are in place.
		[NonSerialized] internal bool building;
		[NonSerialized] readonly RectTransform rectTransform;

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag that is not defined;
		/// for such a tag, FindGameObjectWithTag here gives null rather than throwing.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("GameObject") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineLoop.loadingAsset;
			// Every object here gets a RectTransform, even outside a canvas, while Unity gives a
			// plain Transform.
			rectTransform = new RectTransform();
			rectTransform.owner = this;
			components.Add(rectTransform);
			if (!isAsset)
			{
				EngineLoop.objects.Add(this);
			}
		}

		public Transform transform { get { return rectTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				return activeSelfValue && !isAsset && !destroyed && !building
					&& (rectTransform.parent == null || rectTransform.parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue != value)
			{
				activeSelfValue = value;
				EngineLoop.Refresh(this);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			component.name = name;
			components.Add(component);
			EngineLoop.Refresh(this, false);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found && !c.destroyed)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// This object first, then its children depth first; inactive objects are skipped, as in Unity.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			if (!activeSelfValue)
			{
				return default(T);
			}
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < rectTransform.childCount; i++)
			{
				found = rectTransform.GetChild(i).gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return EngineLoop.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	/// <summary>
	/// Positions add up along the parents (rotation and scale are kept but do not move children here).
	/// </summary>
	public class Transform : Component
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
			}
			EngineLoop.Refresh(gameObject);
		}

		public void SetAsFirstSibling()
		{
			// On a root this does nothing in this stub, while Unity moves the root to the front of
			// the scene's root order.
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
				parentTransform.children.Insert(0, this);
			}
		}
	}

	/// <summary>
	/// Anchors sit at the parent's centre: anchoredPosition is the local x and y, the rect is sizeDelta.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
	}
}
