// Stand-in for Unity's UI module (UnityEngine.UI) and UnityEvent (UnityEngine.Events): the components keep
// the values set on them (text, colour, fill, interactable ...); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction listener in listeners.ToArray())
			{
				listener();
			}
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		[SerializeField] Material assignedMaterial;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }

		/// <summary>
		/// Each graphic has its own placeholder material until one is set.
		/// </summary>
		public Material material
		{
			get { return assignedMaterial ?? (assignedMaterial = new Material { name = name }); }
			set { assignedMaterial = value; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		[SerializeField] float fill = 1f;

		/// <summary>
		/// Kept within 0..1, as in Unity.
		/// </summary>
		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		[SerializeField] Font assignedFont;

		public Font font
		{
			get { return assignedFont ?? (assignedFont = new Font { name = "Placeholder" }); }
			set { assignedFont = value; }
		}
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		[NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class Slider : Selectable
	{
		public float value { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	using UnityEngine.Events;

	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; }

		public Scene(string name) { this.name = name; }

		public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
		public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
		public override bool Equals(object other) { return other is Scene && this == (Scene)other; }
		public override int GetHashCode() { return name?.GetHashCode() ?? 0; }
	}

	/// <summary>
	/// One scene at a time. A load happens at the end of the frame: what is not kept is destroyed and
	/// sceneLoaded is raised, which the host answers by building the scene's objects.
	/// </summary>
	public static class SceneManager
	{
		internal static Scene active;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		/// <summary>
		/// Only the loaded scene can be found; any other name gives an invalid scene.
		/// </summary>
		public static Scene GetSceneByName(string name) { return active.name == name ? active : default(Scene); }

		public static void LoadScene(string sceneName) { EngineLoop.pendingScene = sceneName; }

		/// <summary>
		/// Progress stands at 0.9 after a frame, and holds there while activation is not allowed; the scene
		/// loads at the end of the next frame that allows it, and progress becomes 1.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
			EngineLoop.sceneOperations.Add(operation);
			return operation;
		}

		internal static void RaiseLoaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
	}
}
