// The challenge mini-game's scene: the outcome, its interface, the tutorial and the wave spawner. The archer
// gameplay itself (arrows, enemies) is not in this code.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void DailyMission()
	{
		GameObject manager = Root("ChallengeGameManager");
		Add<AudioSource>(manager);
		// The set callbacks run right after AddComponent while the root is still inactive, so both
		// sound pools are in place before the manager's Awake.
		Add<ChallengeGameManager>(manager, g =>
		{
			g.victorySound = Load<SoundPool>("Sounds/ChallengeVictory");
			g.lossSound = Load<SoundPool>("Sounds/ChallengeLoss");
		});

		GameObject ui = Root("ChallengeUI");
		Add<UILayersController>(ui);
		Add<ChallengeUIController>(ui, c =>
		{
			c.archerPowerFill = Add<Image>(Child(ui, "PowerFill"), i => { i.rectTransform.sizeDelta = new Vector2(400f, 40f); i.fillAmount = 0f; });
			c.archerPowerFillEffect = (RectTransform)Child(ui, "PowerGlow").transform;
			c.waveTimerFill = Add<Image>(Child(ui, "WaveTimer"));
			c.pauseButton = Child(ui, "PauseButton");
			// Three life slots, matching the default ConfigPrefsController.challengeLives.
			c.lifeSlot = new[] { Child(ui, "Life0"), Child(ui, "Life1"), Child(ui, "Life2") };
		});

		GameObject spawner = Root("ChallengeSpawner");
		spawner.SetActive(false);
		// Taken out of roots so Build does not switch it on. It stays inactive, so its Start,
		// which loads the quest's wave config and calls ChallengeGameManager.StartWave, does not
		// run until something activates it.
		roots.Remove(spawner);
		Add<ChallengeConfigurableSpawner>(spawner);
		GameObject tutorial = Root("ChallengeTutorial");
		Add<ChallengeTutorialController>(tutorial, t =>
		{
			t.challengeSpawner = spawner.GetComponent<ChallengeConfigurableSpawner>();
			t.tutorialEndDialogTextKey = "TAVERN/tutorial_end";
			t.dummySpawnPoint = Child(tutorial, "DummySpawnPoint").transform;
		});
	}
}
