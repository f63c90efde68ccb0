/*
 * Drives the daily challenge scene through host commands and checks what it does: the victory and
 * defeat screens, HUD values, the pause window and its confirm dialogs, the tutorial sequence,
 * siege critical points and interstitial ads. Each test starts a fresh engine through
 * StartChallenge or Start, runs command strings, searches the text they printed, and reads
 * component state with Get and Active. Many asserts depend on timed waits, so the wait lengths are
 * tied to the scene's own delays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The challenge mini-game's frame in DailyMissionScene; the host stands in for the archer gameplay.
/// </summary>
public class ChallengeTests : HostTest
{
	/// <summary>
	/// Sets the expired-unit count to 8, the wave size the tutorial test reads from waveTotalUnits,
	/// so one command ends the whole wave.
	/// </summary>
	const string EXPIRE_ALL = "click ChallengeGameManager set_unitsExpired 8";

	/// <summary>
	/// The tutorial flag is appended after any extra setup lines, so the scene starts straight at
	/// the spawner; the half-second wait lets the scene settle before commands run.
	/// </summary>
	void StartChallenge(params string[] setup)
	{
		Start("DailyMissionScene", setup.Append("set ChallengeTutorialDone 1").ToArray());
		Run("wait 0.5");
	}

	/// <summary>
	/// Get's failure message calls what Host.Find returns an active object, so an inactive object
	/// counts as absent here.
	/// </summary>
	static bool Active(string name)
	{
		return Host.Find(name) != null;
	}

	[Fact]
	public void VictoryRaisesTavernFlagsThenShowsAnAdAndLoadsMain()
	{
		// Without gpgWarningPassed the interstitial test gets ads not initialized, so it is set
		// here for an ad to follow the win.
		StartChallenge("set gpgWarningPassed 1");
		Run(EXPIRE_ALL);

		Assert.True(Active("CanvasWin"));
		Assert.False(Active("PauseButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("hasWonDaily"));
		Assert.Equal(1, PlayerPrefs.GetInt("challengesCompleted"));
		Assert.Equal("victory_1", Get<AudioSource>("ChallengeGameManager").lastClip.name);
		// The ad comes between 1.9 and 2.1 seconds after the win: nothing in the first 1.9 s, the
		// display line in the next 0.2 s, and by then the main scene has loaded.
		Assert.DoesNotContain("OGURY", Run("wait 1.9"));
		Assert.Contains("OGURY - onAdDisplayed", Run("wait 0.2"));
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void HudFollowsLivesPowerAndWaveTime()
	{
		StartChallenge();
		// Lives are set to 2 before the wait, so the life icons below reflect that value.
		Run("click ChallengeGameManager set_playerLives 2");
		// The power fill is written directly on the image, and the glow's x position is then read
		// after the wait.
		Get<Image>("PowerFill").fillAmount = 0.5f;
		Run("wait 8.5");

		Assert.True(Active("Life1"));
		Assert.False(Active("Life2"));
		Assert.Equal(78f, ((RectTransform)Host.Find("PowerGlow").transform).anchoredPosition.x, 3);
		Assert.Equal(0.8f, Get<Image>("WaveTimer").fillAmount, 2);
	}

	[Fact]
	public void PauseFreezesSavesInvertAndConfirmsResetAndBack()
	{
		StartChallenge();
		Run("key Escape", "wait 0.1");
		// Escape opens the pause window, which sets the time scale to 0.
		Assert.Equal(0f, Time.timeScale);
		Toggle toggle = Get<Toggle>("InvertToggle");
		// Invert input starts on; switching the toggle off and calling SetInvertInput stores 0
		// under INVERT_INPUT_KEY.
		Assert.True(toggle.isOn);
		toggle.isOn = false;
		Run("click ChallengeUIPause SetInvertInput InvertToggle");
		Assert.Equal(0, PlayerPrefs.GetInt(ChallengeGameManager.INVERT_INPUT_KEY));

		// Escape closes the confirm dialog on top first, then the window.
		Run("click ChallengeUIPause ButtonResetPause", "key Escape", "wait 0.1");
		Assert.False(Active("CanvasGenericDialogInteracteable"));
		Assert.True(Active("CanvasChallengePause"));
		// The Escape of the frame in which the dialog closed is not the window's.
		Run("click ChallengeUIPause ButtonBackPause", "click UIInteractableDialog ButtonCancel", "key Escape", "wait 0.1");
		Assert.True(Active("CanvasChallengePause"));
		Run("key Escape", "wait 0.1");
		Assert.False(Active("CanvasChallengePause"));
		Assert.Equal(1f, Time.timeScale);

		// Leaving through the pause button and accepting the back dialog loads the main scene with
		// the time scale back at 1, so leaving while paused also unfreezes.
		Run("click ChallengeUIController OpenPauseMenu", "wait 0.1", "click ChallengeUIPause ButtonBackPause", "click UIInteractableDialog ButtonAccept", "wait 0.1");
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LoseScreenFadesInAndRetries()
	{
		StartChallenge();
		Run("click ChallengeGameManager set_playerLives 0");
		// The skull is transparent right after lives reach zero and fully white 0.6 s later;
		// Escape on the lose screen opens no pause window.
		Assert.Equal(0f, Get<Image>("Skull").color.a);
		Run("wait 0.6", "key Escape", "wait 0.1");
		Assert.Equal(Color.white, Get<Image>("Skull").color);
		Assert.False(Active("PauseButton"));
		Assert.False(Active("CanvasChallengePause"));

		// Retrying closes the lose window and puts lives back at 3.
		Run("click ChallengeLose ResetChallenge", "wait 0.1");
		Assert.False(Active("CanvasChallengeLose"));
		Assert.Equal(3, Get<ChallengeGameManager>("ChallengeGameManager").playerLives);
	}

	[Fact]
	public void TutorialShowsTwoDummiesThenTheSpawner()
	{
		// Started without the tutorial flag, so the tutorial controller runs instead of the
		// spawner.
		Start("DailyMissionScene");
		Run("click ChallengeTutorialController StartDummyTutorial", "wait 0.6");
		Assert.True(Active("ChallengeEnemyTargetDummySimple"));
		// One expired unit brings the shield dummy; two end the tutorial, set the done flag and
		// show the spawner with a timed dialog that is gone within 3.1 s.
		Run("click ChallengeGameManager set_unitsExpired 1", "wait 0.6");
		Assert.True(Active("ChallengeEnemyTargetDummyShield"));
		Run("click ChallengeGameManager set_unitsExpired 2", "wait 1.1");
		Assert.Equal(1, PlayerPrefs.GetInt(ChallengeTutorialController.CHALLENGE_TUTORIAL_DONE));
		Assert.StartsWith("Well done", Get<Text>("Text").text);
		Assert.True(Active("ChallengeSpawner"));
		Run("wait 3.1");
		Assert.False(Active("CanvasGenericDialogTimed"));

		// Done before: the spawner at once, with the wave of the tavern's quest.
		StartChallenge();
		Assert.False(Active("ChallengeTutorial"));
		Assert.Equal(8, Get<ChallengeGameManager>("ChallengeGameManager").waveTotalUnits);
	}

	[Fact]
	public void SiegeShowsFlooredDistinctCriticalPointsWithSplitDamage()
	{
		StartChallenge();
		Run("open Challenge/ChallengeEnemySiege");
		// Each of the two critical points on the plain siege enemy takes half the hit damage.
		Assert.Equal(0.5f, Get<ChallengeArrowReciever>("Critical0").hitDamageMultiplier);
		Assert.Equal(0.5f, Get<ChallengeArrowReciever>("Critical1").hitDamageMultiplier);
		Run("open Challenge/ChallengeEnemySiegeLarge");
		Transform large = Host.Find("ChallengeEnemySiegeLarge").transform;
		// The large siege enemy has three child slots; with the default data only two are active.
		Assert.Equal(2, Enumerable.Range(0, 3).Count(i => large.GetChild(i).gameObject.activeSelf));

		// Three on three points: a third each, rounded up to 0.34.
		Resources.Load<ChallengeEnemyData>("Challenge/ChallengeEnemyDataSiege").criticalPoints = 3f;
		// The data asset is changed before the prefab is opened again, so the new instance is
		// built with three critical points.
		Run("open Challenge/ChallengeEnemySiegeLarge");
		large = Host.Find("ChallengeEnemySiegeLarge").transform;
		Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(0.34f, large.GetChild(i).GetComponent<ChallengeArrowReciever>().hitDamageMultiplier));
	}

	[Fact]
	public void InterstitialShowsThroughOguryWhenReadyAndNotForVip()
	{
		StartChallenge();
		// Without gpgWarningPassed the ad system reports that it is not initialized.
		Assert.Contains("NO INTERSTITIAL - ADS NOT INITIALIZED", Run("click StationEngineAds ShowInterstitial Map"));

		StartChallenge("set gpgWarningPassed 1");
		string shown = Run("click StationEngineAds ShowInterstitial Map");
		Assert.Contains("OGURY - onAdDisplayed", shown);
		Assert.Contains("ad type=Interstitial action=Impression position=Map provider=Ogury", shown);
		// The shown ad is used up; the routine check asks for a fresh one, so the next win shows one too.
		string next = Run("scene DailyMissionScene", EXPIRE_ALL, "wait 2.1");
		Assert.Contains("OGURY - onAdDisplayed", next);
		Assert.Contains("action=Impression", next);

		StartChallenge("set gpgWarningPassed 1", "set vipUser 1");
		// A VIP user gets the VIP message and no provider interstitial.
		string vip = Run(EXPIRE_ALL, "wait 2.1");
		Assert.Contains("NO INTERSTITIAL - USER IS VIP", vip);
		Assert.DoesNotContain("OGURY INTERSTITIAL", vip);
	}

	[Fact]
	public void OutcomeIsDecidedOncePerSceneAndLivesStayAtZero()
	{
		StartChallenge();
		ChallengeGameManager manager = Get<ChallengeGameManager>("ChallengeGameManager");
		int ends = 0;
		// Counting onGameEnd dispatches shows whether the outcome is decided more than once.
		manager.onGameEnd.AddCallback(() => ends++);
		// The last unit expiring with one life left wins; a later hit changes nothing.
		Run("click ChallengeGameManager set_playerLives 1", EXPIRE_ALL, "click ChallengeGameManager set_playerLives -2");
		// Setting -2 after the win reads back 0, so lives stay at zero rather than going negative.
		Assert.Equal(0, manager.playerLives);
		Assert.Equal(1, ends);
		Assert.True(Active("CanvasWin"));
		Assert.False(Active("CanvasChallengeLose"));

		// Defeat first: expiring every unit afterwards is no victory.
		StartChallenge();
		// Setting -1 also reads back 0 and ends in defeat, so the later expiry leaves hasWonDaily
		// at 0.
		Run("click ChallengeGameManager set_playerLives -1", EXPIRE_ALL);
		Assert.Equal(0, Get<ChallengeGameManager>("ChallengeGameManager").playerLives);
		Assert.True(Active("CanvasChallengeLose"));
		Assert.False(Active("CanvasWin"));
		Assert.Equal(0, PlayerPrefs.GetInt("hasWonDaily"));
	}
}
