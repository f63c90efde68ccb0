// Stand-in for the Unity engine's player loop (not rebuilt here): the frame runner that a host calls
// (stand-in only: EngineLoop.RunFrame / EndFrame / Reset), Unity messages found by name, end-of-frame
// destruction, scene loads, Instantiate's copy of a tree, and the trigger exits that the game's pool needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool loadingAsset;
		static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<AsyncOperation> sceneOperations = new List<AsyncOperation>();
		internal static string pendingScene;
		static float fixedTime;
		static readonly Dictionary<(Rigidbody, BoxCollider), bool> insideTrigger = new Dictionary<(Rigidbody, BoxCollider), bool>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Scene roots, in creation order (stand-in only, for a host).
		/// </summary>
		public static GameObject[] roots { get { return objects.Where(o => o.transform.parent == null).ToArray(); } }

		/// <summary>
		/// One frame of the given length: Start, FixedUpdate (fixed steps), Update, LateUpdate, tweens, then
		/// the end of the frame.
		/// </summary>
		public static void RunFrame(float seconds)
		{
			Time.Advance(seconds);
			Input.BeginFrame();
			RunStarts();
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Send("FixedUpdate");
				PhysicsStep();
			}
			Send("Update");
			Send("LateUpdate");
			try
			{
				LeanTween.Advance();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			EndFrame();
			Input.EndFrame();
		}

		/// <summary>
		/// Destroys what was destroyed during the frame and loads a scene that was asked for.
		/// </summary>
		public static void EndFrame()
		{
			FlushDestroyed();
			foreach (AsyncOperation operation in sceneOperations.ToArray())
			{
				if (operation.progress < 0.9f)
				{
					operation.progress = 0.9f;
				}
				else if (operation.allowSceneActivation)
				{
					sceneOperations.Remove(operation);
					LoadNow(operation.sceneName);
					operation.progress = 1f;
				}
			}
			while (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadNow(scene);
			}
		}

		/// <summary>
		/// Destroys every object, kept ones too, and clears time, input, tweens, prefs and loaded assets.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject root in roots)
			{
				DestroyNow(root);
			}
			objects.Clear();
			destroyQueue.Clear();
			sceneOperations.Clear();
			insideTrigger.Clear();
			pendingScene = null;
			fixedTime = 0f;
			SceneManager.active = default(Scene);
			Resources.cache.Clear();
			LeanTween.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Application.ClearHandlers();
			Random.InitState(0);
		}

		static void LoadNow(string sceneName)
		{
			foreach (GameObject root in roots)
			{
				if (!root.keptOnLoad)
				{
					DestroyNow(root);
				}
			}
			FlushDestroyed();
			SceneManager.active = new Scene(sceneName);
			SceneManager.RaiseLoaded();
			FlushDestroyed();
		}

		internal static void QueueDestroy(Object target)
		{
			if (!destroyQueue.Contains(target))
			{
				destroyQueue.Add(target);
			}
		}

		static void FlushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object target in queued)
				{
					DestroyNow(target);
				}
			}
		}

		static void DestroyNow(Object target)
		{
			if (target.destroyed)
			{
				return;
			}
			if (target is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component component in go.components.ToArray())
				{
					DestroyComponent(component);
				}
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (target is Component component && !(component is Transform))
			{
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
			}
			else
			{
				target.destroyed = true;
			}
		}

		static void DestroyComponent(Component component)
		{
			if (component is Behaviour behaviour)
			{
				if (behaviour.enableSent)
				{
					behaviour.enableSent = false;
					Invoke(behaviour, "OnDisable");
				}
				if (behaviour.awoken)
				{
					Invoke(behaviour, "OnDestroy");
				}
			}
			component.destroyed = true;
		}

		/// <summary>
		/// Brings the messages of an object (and its children) in line with its state: Awake once it is
		/// active, then OnEnable or OnDisable as its behaviours become live or stop being so.
		/// </summary>
		internal static void Refresh(GameObject go, bool withChildren = true)
		{
			if (go == null || go.isAsset)
			{
				return;
			}
			foreach (Component component in go.components.ToArray())
			{
				if (!(component is Behaviour behaviour) || behaviour.destroyed)
				{
					continue;
				}
				if (!behaviour.awoken && go.activeInHierarchy)
				{
					behaviour.awoken = true;
					Invoke(behaviour, "Awake");
				}
				bool live = behaviour.awoken && !behaviour.destroyed && behaviour.isActiveAndEnabled;
				if (live && !behaviour.enableSent)
				{
					behaviour.enableSent = true;
					Invoke(behaviour, "OnEnable");
				}
				else if (!live && behaviour.enableSent)
				{
					behaviour.enableSent = false;
					Invoke(behaviour, "OnDisable");
				}
			}
			if (withChildren)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					Refresh(child.gameObject);
				}
			}
		}

		static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components.ToArray())
				{
					if (component is Behaviour behaviour && !behaviour.destroyed && behaviour.awoken && behaviour.isActiveAndEnabled)
					{
						yield return behaviour;
					}
				}
			}
		}

		static void RunStarts()
		{
			List<Behaviour> waiting;
			while ((waiting = LiveBehaviours().Where(b => !b.started).ToList()).Count > 0)
			{
				foreach (Behaviour behaviour in waiting)
				{
					if (!behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
					{
						behaviour.started = true;
						Invoke(behaviour, "Start");
					}
				}
			}
		}

		static void Send(string message)
		{
			foreach (Behaviour behaviour in LiveBehaviours().ToList())
			{
				if (behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
				{
					Invoke(behaviour, message);
				}
			}
		}

		/// <summary>
		/// A body that leaves a trigger box gets OnTriggerExit on each of its behaviours.
		/// </summary>
		static void PhysicsStep()
		{
			List<BoxCollider> triggers = objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.GetComponents<BoxCollider>()).Where(c => c.isTrigger && c.enabled).ToList();
			foreach (var key in insideTrigger.Keys.ToList())
			{
				if (!key.Item1 || !key.Item1.gameObject.activeInHierarchy)
				{
					insideTrigger.Remove(key);
				}
			}
			foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToList())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				foreach (BoxCollider trigger in body == null ? new List<BoxCollider>() : triggers)
				{
					bool inside = trigger.Contains(go.transform.position);
					if (insideTrigger.TryGetValue((body, trigger), out bool wasInside) && wasInside && !inside)
					{
						foreach (Behaviour behaviour in go.GetComponents<Behaviour>())
						{
							if (behaviour.isActiveAndEnabled)
							{
								Invoke(behaviour, "OnTriggerExit", trigger);
							}
						}
					}
					insideTrigger[(body, trigger)] = inside && go.activeInHierarchy;
				}
			}
		}

		/// <summary>
		/// Runs a Unity message (any access level, declared anywhere up to MonoBehaviour); an exception is
		/// logged and the frame goes on.
		/// </summary>
		internal static void Invoke(Behaviour behaviour, string message, object argument = null)
		{
			Type type = behaviour.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == (argument == null ? 0 : 1));
				}
				messages[(type, message)] = method;
			}
			if (method != null)
			{
				Call(() => method.Invoke(behaviour, argument == null ? null : new[] { argument }));
			}
		}

		/// <summary>
		/// Runs game code as Unity would: an exception is logged as an exception and the caller goes on.
		/// </summary>
		public static void Call(Action action)
		{
			try
			{
				action();
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	/// <summary>
	/// Instantiate's copy: the tree, its components and their serialized fields; references that point
	/// inside the copied tree point into the copy.
	/// </summary>
	static class Cloner
	{
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, map);
			copy.building = true;
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component source)
				{
					CopyFields(source, pair.Value, source.GetType(), map);
				}
			}
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			copy.building = false;
			EngineLoop.Refresh(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.activeSelfValue = original.activeSelfValue;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component component in original.components.Skip(1))
			{
				Component added = (Component)Activator.CreateInstance(component.GetType(), true);
				added.owner = copy;
				added.name = copy.name;
				if (added is Behaviour behaviour)
				{
					behaviour.serializedEnabled = ((Behaviour)component).serializedEnabled;
				}
				copy.components.Add(added);
				map[component] = added;
			}
			foreach (Transform child in original.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.building = true;
				childCopy.transform.SetParent(copy.transform, false);
				childCopy.building = false;
			}
			return copy;
		}

		/// <summary>
		/// Unity's serialization rules: public or [SerializeField] fields of serializable types; the
		/// engine's own components keep all their state but what is [NonSerialized].
		/// </summary>
		internal static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly || !(engineType || field.IsPublic || field.IsDefined(typeof(SerializeField))))
					{
						continue;
					}
					if (TryCopy(field.GetValue(source), field.FieldType, map, out object value))
					{
						field.SetValue(target, value);
					}
				}
			}
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || type.IsValueType && !type.IsGenericType)
			{
				return true;
			}
			if (value is Object unityObject)
			{
				copy = map.TryGetValue(unityObject, out Object inside) ? inside : unityObject;
				return true;
			}
			if (value is Array array)
			{
				Array copied = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					if (!TryCopy(array.GetValue(i), type.GetElementType(), map, out object element))
					{
						return false;
					}
					copied.SetValue(element, i);
				}
				copy = copied;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					if (!TryCopy(item, type.GetGenericArguments()[0], map, out object element))
					{
						return false;
					}
					list.Add(element);
				}
				copy = list;
				return true;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
			{
				copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
				CopyFields(value, copy, value.GetType(), map);
				return true;
			}
			return false;
		}
	}
}
