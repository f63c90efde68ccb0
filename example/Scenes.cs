// The game's scenes as the host builds them (Unity's scene files are not part of this code): each scene holds
// only the objects, components and values that its jobs need, as the game's scene would hold them. Prefabs
// and data assets come from src/Resources; art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly List<GameObject> roots = new List<GameObject>();
	static bool registered;

	public static void Register()
	{
		if (!registered)
		{
			SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
			registered = true;
		}
	}

	/// <summary>
	/// The kept Global object comes first, once; then the scene's objects, built inactive and switched on
	/// together, so that every field is in place before Awake.
	/// </summary>
	static void Build(string name)
	{
		if (name != "LogoScene" && name != "CrashScene" && !StationInjector.the.HasInstance<GlobalController>())
		{
			Global();
		}
		switch (name)
		{
			case "LogoScene":
				Logo();
				break;
			case "SplashScene":
				Add<RandomImageSelector>(Root("Splash"), r => { r.splashImage = Add<Image>(Child(r.gameObject, "SplashImage")); r.splashSprites = Sprites("splash_0", "splash_1", "splash_2"); });
				break;
			case "CrashScene":
				Add<Crasher>(Root("Crasher"));
				break;
			case "DebugScene":
				DebugScene();
				break;
			case "MainScene":
				MainScene();
				break;
			case "DailyMissionScene":
				DailyMission();
				break;
			default:
				Console.WriteLine("no scene " + name);
				break;
		}
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}
		roots.Clear();
	}

	/// <summary>
	/// Kept through scene loads: the engine and its service components, the game's controllers and the
	/// tavern with its timer and quests.
	/// </summary>
	static void Global()
	{
		GameObject global = Root("Global");
		Add<GlobalController>(global);
		Add<StationEngineFirebase>(global);
		Add<StationEngineIAP>(global);
		Add<StationEngineLocalNotifications>(global);
		Add<StationEngineTimeRetriever>(global);
		Add<StationEngineCrashlytics>(global);
		Add<StationEngineGameCenter>(global);
		Add<StationEngineAds>(global);
		Add<RateServerRetriever>(global);
		Add<StationTimeManager>(global);
		Add<StationEngine>(global);
		Add<TimeController>(global);
		Add<CardsController>(global);
		Add<MusicController>(Child(global, "Music"), m => m.tracks = Clips("music_main", "music_castle", "music_battle", "music_challenge", "music_map", "music_defend"));
		Add<SfxUIController>(Child(global, "Sfx"), s => s.sounds = Clips("click_default", "click_close", "click_buy"));
		GameObject tavern = Child(global, "Tavern");
		StationTimer timer = Add<StationTimer>(tavern, t => t.saveKey = TavernController.timerKey);
		AbstractChallengeCondition[] quests =
		{
			Add<ChallengeConditionWaves>(tavern, c => c.wavesNeeded = 3),
			Add<ChallengeConditionWaves>(tavern, c => { c.wavesNeeded = 5; c.minPlayerWave = 10; })
		};
		Add<TavernController>(tavern, t => { t.tavernTimer = timer; t.challenges = quests; });
	}

	static void Logo()
	{
		GameObject logo = Root("Logo");
		Add<LogoSceneBehaviour>(logo, l =>
		{
			l.logoImage = Add<Image>(Child(logo, "LogoImage"));
			l.textImage = Add<Image>(Child(logo, "TextImage"));
			l.logoSoundSource = Add<AudioSource>(Child(logo, "LogoSound"), a => a.clip = Clips("logo")[0]);
			l.easingType = LeanTweenType.easeInOutSine;
			l.sceneChangeDelay = 0.5f;
		});
	}

	#region Building
	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T component = go.AddComponent<T>();
		set?.Invoke(component);
		return component;
	}

	static T Load<T>(string path) where T : UnityEngine.Object
	{
		return Resources.Load<T>(path);
	}

	static Sprite[] Sprites(params string[] names)
	{
		return names.Select(n => new Sprite { name = n }).ToArray();
	}

	static AudioClip[] Clips(params string[] names)
	{
		return names.Select(n => new AudioClip { name = n }).ToArray();
	}
	#endregion
}
