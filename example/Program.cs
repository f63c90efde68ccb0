// The start: a short console host that plays Unity's part for the game's scripts. It builds the scenes in
// code (Scenes.cs), runs fixed frames, and passes on typed clicks, keys and touches, one command a line:
//   wait SECONDS | click OBJECT [METHOD [ARG ...]] | open PREFAB | key KEY | touch [PHASE[:dx,dy] ...]
//   scene NAME | set KEY VALUE | show [OBJECT] | prefs
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Host.Run(line);
		}
	}
}

public static class Host
{
	const float FRAME = 1f / 30f;

	/// <summary>
	/// A fresh engine, then SCENE if one is given.
	/// </summary>
	public static void Start(string scene)
	{
		EngineLoop.Reset();
		StationInjector.the = new StationInjector();
		Scenes.Register();
		if (scene != null)
		{
			Run("scene " + scene);
		}
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		Console.WriteLine("> " + line);
		switch (words[0])
		{
			case "wait":
				for (int i = Math.Max(1, (int)Math.Round(Parse(words[1]) * 30f)); i > 0; i--)
				{
					EngineLoop.RunFrame(FRAME);
				}
				break;
			case "click":
				Click(words[1], words.Length > 2 ? words[2] : null, words.Skip(3).ToArray());
				EngineLoop.EndFrame();
				break;
			case "open":
				EngineLoop.Call(() => UnityEngine.Object.Instantiate(Resources.Load(words[1])));
				EngineLoop.EndFrame();
				break;
			case "key":
				Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
				break;
			case "touch":
				Input.SetTouches(words.Skip(1).Select(Touch).ToArray());
				break;
			case "scene":
				SceneManager.LoadScene(words[1]);
				EngineLoop.EndFrame();
				break;
			case "set":
				if (int.TryParse(words[2], out int number))
				{
					PlayerPrefs.SetInt(words[1], number);
				}
				else if (float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float real))
				{
					PlayerPrefs.SetFloat(words[1], real);
				}
				else
				{
					PlayerPrefs.SetString(words[1], words[2]);
				}
				break;
			case "show":
				if (words.Length > 1)
				{
					Inspect(Find(words[1]));
				}
				else
				{
					foreach (GameObject root in EngineLoop.roots)
					{
						Show(root, "");
					}
				}
				break;
			case "prefs":
				foreach (KeyValuePair<string, object> pref in PlayerPrefs.all)
				{
					Console.WriteLine(pref.Key + " = " + Convert.ToString(pref.Value, CultureInfo.InvariantCulture));
				}
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	/// <summary>
	/// The newest active object with that name, or holding a component of that type.
	/// </summary>
	public static GameObject Find(string name)
	{
		List<GameObject> active = All().Where(o => o.activeInHierarchy).Reverse().ToList();
		return active.FirstOrDefault(o => o.name == name)
			?? active.FirstOrDefault(o => o.GetComponents<Component>().Any(c => c.GetType().Name == name));
	}

	static IEnumerable<GameObject> All()
	{
		Stack<Transform> open = new Stack<Transform>(EngineLoop.roots.Reverse().Select(r => r.transform));
		while (open.Count > 0)
		{
			Transform current = open.Pop();
			yield return current.gameObject;
			for (int i = current.childCount - 1; i >= 0; i--)
			{
				open.Push(current.GetChild(i));
			}
		}
	}

	/// <summary>
	/// What a button wired in a scene does: METHOD (any access level, with its ARGs) on the component that
	/// has it, the component of type OBJECT first; with no METHOD, the object's Button, if it is interactable.
	/// </summary>
	static void Click(string name, string method, string[] arguments)
	{
		GameObject target = Find(name);
		if (target == null)
		{
			Console.WriteLine("no active object " + name);
			return;
		}
		if (method == null)
		{
			Button button = target.GetComponent<Button>();
			if (button == null || !button.interactable)
			{
				Console.WriteLine(button == null ? "no button on " + name : name + " is not interactable");
				return;
			}
			EngineLoop.Call(button.onClick.Invoke);
			return;
		}
		foreach (Component component in target.GetComponents<Component>().OrderBy(c => c.GetType().Name != name))
		{
			MethodInfo found = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == arguments.Length);
			if (found != null)
			{
				object[] values = arguments.Select((a, i) => Value(a, found.GetParameters()[i].ParameterType)).ToArray();
				EngineLoop.Call(() =>
				{
					object result = found.Invoke(component, values);
					if (found.ReturnType != typeof(void))
					{
						Console.WriteLine("= " + Convert.ToString(result, CultureInfo.InvariantCulture));
					}
				});
				return;
			}
		}
		Console.WriteLine("no method " + method + " on " + name);
	}

	static object Value(string text, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// "@Path" is an asset; any other name an active object, or its component of that type.
			GameObject go = text.StartsWith("@") ? null : Find(text);
			return text.StartsWith("@") ? Resources.Load(text.Substring(1)) : type == typeof(GameObject) ? go : go?.GetComponent(type);
		}
		return type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static float Parse(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// PHASE[:dx,dy], one a finger.
	/// </summary>
	static Touch Touch(string text, int finger)
	{
		string[] parts = text.Split(':');
		float[] delta = parts.Length > 1 ? parts[1].Split(',').Select(Parse).ToArray() : new float[] { 0f, 0f };
		return new Touch { fingerId = finger, phase = Enum.Parse<TouchPhase>(parts[0], true), deltaPosition = new Vector2(delta[0], delta[1]) };
	}

	/// <summary>
	/// One object's components with their public fields, and the engine's settable properties.
	/// </summary>
	static void Inspect(GameObject go)
	{
		foreach (Component component in go?.GetComponents<Component>() ?? new Component[0])
		{
			IEnumerable<MemberInfo> members = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
				.Concat<MemberInfo>(component.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanWrite
					&& (p.DeclaringType.Namespace ?? "").StartsWith("UnityEngine") && p.DeclaringType != typeof(Component) && p.Name != "parent"))
				.Where(m => m.DeclaringType != typeof(UnityEngine.Object));
			Console.WriteLine(component.GetType().Name + ": " + string.Join(", ", members.Select(m => m.Name + "="
				+ Describe(m is FieldInfo f ? f.GetValue(component) : ((PropertyInfo)m).GetValue(component)))));
		}
	}

	static string Describe(object value)
	{
		return value is System.Collections.IEnumerable items && !(value is string)
			? "[" + string.Join(" ", items.Cast<object>().Select(Describe)) + "]"
			: Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Each object's path, its text and image fill; an inactive object is listed but not opened.
	/// </summary>
	static void Show(GameObject go, string parent)
	{
		string path = parent + "/" + go.name;
		string line = path;
		Text text = go.GetComponent<Text>();
		Image image = go.GetComponent<Image>();
		if (text != null && text.enabled)
		{
			line += " \"" + text.text + "\"";
		}
		if (image != null && image.enabled && image.fillAmount < 1f)
		{
			line += " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
		}
		Console.WriteLine(go.activeSelf ? line : line + " (inactive)");
		for (int i = 0; go.activeSelf && i < go.transform.childCount; i++)
		{
			Show(go.transform.GetChild(i).gameObject, path);
		}
	}
}
