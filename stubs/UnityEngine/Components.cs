// Stand-in for the Unity engine's built-in components and assets (audio, animation, rendering, physics,
// fonts, attributes). No sound, animation or rendering device is here: art and sound are blank placeholders
// that keep the values set on them, and AudioSource / Animator record what was asked of them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Blank placeholder art, known by its name.
	/// </summary>
	public class Sprite : Object
	{
	}

	/// <summary>
	/// Blank placeholder sound, known by its name.
	/// </summary>
	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { return floats.TryGetValue(property, out float value) ? value : 0f; }
	}

	public class Font : Object
	{
		public int fontSize = 14;

		/// <summary>
		/// A monospaced placeholder font: every glyph is as wide as 0.6 of the size.
		/// </summary>
		public bool GetCharacterInfo(char ch, out CharacterInfo info)
		{
			info = new CharacterInfo { glyphWidth = Mathf.RoundToInt(fontSize * 0.6f) };
			return true;
		}
	}

	public struct CharacterInfo
	{
		public int glyphWidth;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		[NonSerialized] public int playCount;
		[NonSerialized] public AudioClip lastClip;

		public void Play()
		{
			playCount++;
			lastClip = clip;
		}

		public void PlayOneShot(AudioClip shot, float volumeScale = 1f)
		{
			playCount++;
			lastClip = shot;
		}
	}

	public class Animator : Behaviour
	{
		[NonSerialized] public List<string> triggers = new List<string>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	public class Camera : Behaviour
	{
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[NonSerialized] Material instance;

		/// <summary>
		/// Each renderer gets its own copy on first use, as in Unity.
		/// </summary>
		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = new Material { name = sharedMaterial?.name, color = sharedMaterial?.color ?? Color.white };
				}
				return instance;
			}
			set { instance = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Contains(Vector3 point)
		{
			Vector3 d = point - (transform.position + center);
			return Math.Abs(d.x) <= size.x / 2f && Math.Abs(d.y) <= size.y / 2f && Math.Abs(d.z) <= size.z / 2f;
		}
	}

	public class Rigidbody : Component
	{
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class AsyncOperation
	{
		internal string sceneName;

		public bool allowSceneActivation { get; set; } = true;
		public float progress { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}
}

namespace UnityEngine.SocialPlatforms
{
}

namespace UnityEngine.Purchasing
{
}
