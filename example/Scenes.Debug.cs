// The scene that holds the debug overlays and the sample components that the game's scenes would hold.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void DebugScene()
	{
		Add<SignalsTest>(Root("SignalsTest"));
		Add<UILayersController>(Root("UI"));

		GameObject signals = Root("DebugSignals");
		// Created inactive under the root, so switching the root on in Build leaves this window
		// hidden until DebugStationSignal, which holds it as mainWindow, shows it.
		GameObject window = Child(signals, "SignalWindow", false);
		Add<DebugStationSignal>(signals, d =>
		{
			d.mainWindow = window;
			d.content = (RectTransform)Child(window, "Content").transform;
			d.signalWindowPrefab = Load<GameObject>("Debug/DebugWindowSignal");
		});
		GameObject panel = Root("DebugPanel");
		Add<DebugEnableDisable>(Root("DebugToggle"), d => d.target = panel);

		GameObject spawner = Root("Spawner");
		// The spawner object carries a 4 by 4 by 4 trigger box.
		Add<BoxCollider>(spawner, b => { b.isTrigger = true; b.size = new Vector3(4f, 4f, 4f); });
		// Add returns the component, so the SpawnerBehaviour below is given this same pool.
		StationPool pool = Add<StationPool>(spawner, p => { p.prefab = Load<GameObject>("Samples/PoolCube"); p.maxPoolSize = 3; });
		Add<SpawnerBehaviour>(spawner, s => { s.pool = pool; s.velocity = new Vector3(0f, 0f, 5f); s.spawnTime = 0.5f; });

		GameObject tween = Root("TweenPanel");
		Add<TweenUITransforms>(tween, t =>
		{
			t.fromTransform = (RectTransform)Child(tween, "From").transform;
			t.toTransform = (RectTransform)Child(tween, "To").transform;
			// The To end sits 300 units to the right of From at double scale, and Target is a
			// child of From.
			t.toTransform.anchoredPosition = new Vector2(300f, 0f);
			t.toTransform.localScale = new Vector3(2f, 2f, 2f);
			t.target = Child(t.fromTransform.gameObject, "Target");
		});
		// Add<Slider> returns the slider, and the prefs writer goes on the slider's own object.
		// Its key and its default of 1 match AudioPrefsController.volumeMaster.
		Add<SliderSetPrefsFloat>(Add<Slider>(Root("VolumeSlider")).gameObject, s => { s.key = "volumeMaster"; s.defaultValue = 1f; });
		GameObject tutorial = Root("TutorialHand");
		Add<TutorialUIAdapter>(tutorial, t => { t.anchoredPosition = new Vector2(0f, -40f); t.objectsTransform = new[] { (RectTransform)Child(tutorial, "Hand").transform }; });

		GameObject whatsNew = Root("WhatsNew");
		Add<UIWhatsNewWindow>(whatsNew, w =>
		{
			// The entries' container is sized 400 by 300 while the root is still inactive, before
			// the window's Awake runs.
			w.textContainer = Child(whatsNew, "Container");
			((RectTransform)w.textContainer.transform).sizeDelta = new Vector2(400f, 300f);
			w.whatsNewPrefab = Load<GameObject>("UI/WhatsNewEntry");
			w.whatsNewKeys = new[] { "WHATSNEW/tavern", "WHATSNEW/archers", "WHATSNEW/chests" };
		});
	}
}
