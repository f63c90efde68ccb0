/*
 * Drives the tavern's daily quest in MainScene through saved prefs and clicks, then checks
 * TavernController's state, icon sprites, window texts and rewards. The Tavern property looks the
 * component up on each use, so it follows the scene through the restarts several tests make to
 * check what is restored from prefs. StartMain puts the static world screen back to Castle, sets
 * wall level 4, skips the Play Games prompt and waits half a second. wonDaily is the shared setup
 * for a won but unclaimed day.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tavern's daily quest in MainScene: the quest, its icon, window and rewards, the hero unlock.
/// </summary>
public class TavernTests : HostTest
{
	// A won daily of day 1, week 0, with the timer ready: the window shows the claim button.
	static readonly string[] wonDaily = { "set firstTime 1", "set fixedCurrentChallenge 0", "set ChallengeConditionSavedValueInt 3", "set hasWonDaily 1", "set challengesCompleted 1", "set DailyChallengeTimer 0.0" };

	void StartMain(params string[] setup)
	{
		// worldScreen is static, so a test that left another screen cannot change this test's icon
		// or glow.
		MainController.worldScreen = WorldScreen.Castle;
		Start("MainScene", new[] { "set WallLvl 4", "set gpgWarningPassed 1" }.Concat(setup).ToArray());
		Run("wait 0.5");
	}

	static bool Active(string name)
	{
		return Host.Find(name) != null;
	}

	static string Sprite(string name)
	{
		return Get<Image>(name).sprite.name;
	}

	static TavernController Tavern
	{
		get { return Get<TavernController>("Tavern"); }
	}

	[Fact]
	public void QuestRolledOnFirstRunRestoredNextRunAndRenewedWhenTheTimerRunsOut()
	{
		// A first run picks quest 0 with its timer ready. The window shows "Complete 3 waves" and
		// a bar with two children.
		StartMain();
		Assert.Equal(0, Tavern.currentChallenge);
		Assert.True(Tavern.CheckTimerReady());
		Run("click TavernUIIcon OpenMissionUI");
		Assert.Equal("Complete 3 waves", Get<Text>("ChallengeText").text);
		Assert.Equal(2, Host.Find("ChallengeBar").transform.GetChild(0).childCount);

		// Three waves later the quest is done: the window offers the mini-game.
		PlayerPrefs.SetInt("playerWave", 3);
		Assert.Contains("questCompleted", Run("wait 0.1", "click TavernUIController CloseButton", "click TavernUIIcon OpenMissionUI"));
		Assert.True(Active("Play"));
		// Play starts the mini-game and switches the music to track 3.
		Run("click TavernUIController PlayButton", "wait 0.2");
		Assert.True(Active("ChallengeGameManager"));
		Assert.Equal(3, Get<MusicController>("Music").currentTrack);

		StartMain("set firstTime 1", "set fixedCurrentChallenge 1", "set playerWave 12", "set currentChallengeWave 10", "set DailyChallengeTimer 0.0");
		Assert.Same(Tavern.challenges[1], Tavern.challengeSelected);
		// On a restored run, the waves since the quest began are 12 − 10 = 2, and progress reads
		// 0.4.
		Assert.Equal(0.4f, Tavern.challengeSelected.GetProgress());

		// A claimed daily: the reminder follows the timer on each time save, then the timer runs out.
		StartMain("set firstTime 1", "set fixedCurrentChallenge 0", "set hasWonDaily 1", "set hasClaimedReward 1", "set DailyChallengeTimer 10.0");
		Assert.Equal("icon_timer", Sprite("Icon"));
		// With 10 s left, the reminder is scheduled at the 4.6 s save for 5 s later, repeating
		// every 86400 s. By 9.6 s the timer has run out and a new mission is offered.
		Assert.Contains("scheduled id=1 in=5s every=86400s", Run("wait 4.6"));
		string renewed = Run("wait 5");
		Assert.Contains("CAMERA MOVED TO EDGE", renewed);
		Assert.True(Tavern.newMissionAvailable);
		Assert.Equal(0, Tavern.hasWonDaily);
		Assert.Equal("icon_mission", Sprite("Icon"));
		Assert.True(Get<Image>("Glow").enabled);

		// Saved with ten minutes left an hour ago: the timer ran out while the game was closed.
		StartMain("set firstTime 1", "set fixedCurrentChallenge 0", "set hasWonDaily 1", "set hasClaimedReward 1", "set DailyChallengeTimer 600.0",
			"set DailyChallengeTimerSavedAt " + System.DateTime.UtcNow.AddHours(-1).ToString("o"));
		// The timer is saved with 600 s left an hour earlier, so the elapsed time exceeds it and
		// the timer is ready at start.
		Assert.True(Tavern.CheckTimerReady());
		Assert.True(Tavern.newMissionAvailable);
		Assert.Equal(0, Tavern.hasWonDaily);
	}

	[Fact]
	public void IconIsOfflineUntilTimeIsOnlineThenShowsTheClaimAndGlowsOnTheCastleOnly()
	{
		MainController.worldScreen = WorldScreen.Castle;
		// Without the prompt pref the icon shows no connection and has no glow. Opening it shows
		// the closeable dialog instead of the tavern window.
		Start("MainScene", new[] { "set WallLvl 9" }.Concat(wonDaily).ToArray());
		Run("wait 0.5");
		Assert.Equal("icon_no_connection", Sprite("Icon"));
		Assert.False(Get<Image>("Glow").enabled);
		Run("click TavernUIIcon OpenMissionUI");
		Assert.Equal("No connection. Try again later.", Get<UIGenericDialog>("CanvasGenericDialogCloseable").middleText.text);
		Assert.False(Active("TavernChallenges"));

		// After Continue the chest icon shows, its animator runs and it glows. The bartender and
		// the camera are moved to fixed positions.
		Run("click CanvasGPGError ContinueGame");
		Assert.Equal("icon_chest", Sprite("Icon"));
		Assert.True(Get<Animator>("IconCanvas").enabled);
		Assert.True(Get<Image>("Glow").enabled);
		Assert.Equal(new Vector3(-1f, 0.6f, 2.8f), Host.Find("Bartender").transform.localPosition);
		Assert.Equal(new Vector3(-2f, 0f, 0f), Host.Find("Main Camera").transform.position);

		// Closing the window brings the glow back; off the Castle screen there is none.
		Run("click TavernUIIcon OpenMissionUI", "click TavernUIController CloseButton");
		Assert.True(Get<Image>("Glow").enabled);
		// On the Attack screen an icon update removes the glow. The static screen is then set back
		// to Castle.
		Run("click MainController set_worldScreen Attack", "click TavernUIIcon UpdateTavernIcon");
		Assert.False(Get<Image>("Glow").enabled);
		MainController.worldScreen = WorldScreen.Castle;
	}

	[Fact]
	public void ClaimingDayOneGivesGemsOnceThenShowsTheClockAndTheReminderFollowsTheToggle()
	{
		StartMain(wonDaily);
		Run("click TavernUIIcon OpenMissionUI");
		Assert.True(Active("ClaimButton"));
		Assert.True(Active("Reward"));

		Run("click TavernUIController ClaimRewardButton");
		// The claim disables its button at once, so a second click is refused.
		Assert.Contains("ClaimButton is not interactable", Run("click ClaimButton"));
		Run("wait 1");
		Assert.Equal(5, PlayerPrefsController.playerGems);
		// After 1 s there are 5 gems, five crystal canvases, the next-mission clock and the timer
		// icon.
		Assert.Equal(5, EngineLoop.roots.Count(r => r.name == "CanvasCrystalIAP"));
		Assert.Equal("Next mission in:", Get<Text>("DescriptionText").text);
		Assert.StartsWith("23:59:5", Get<Text>("ChallengeText").text);
		Assert.Equal("icon_timer", Sprite("Icon"));
		Assert.False(Active("ClaimButton"));
		Run("wait 2");
		// Two seconds later the weekly bar shows 1/7 and dailiesCompleted is 1.
		Assert.Equal(1f / 7f, Get<TavernUIController>("TavernChallenges").weeklyProgressBarFill.fillAmount, 3);
		Assert.Equal(1, Tavern.dailiesCompleted);

		// With the tick off, the next time save schedules no reminder. With the tick on again, the
		// reminder is scheduled.
		Run("click TavernUIController TickNotification");
		Assert.False(Get<Image>("Tick").enabled);
		Assert.DoesNotContain("scheduled", Run("wait 5"));
		Run("click TavernUIController TickNotification");
		Assert.Contains("scheduled id=1", Run("wait 5"));
		Run("key Escape", "wait 0.1");
		Assert.False(Active("TavernChallenges"));
		// Closing the window does not pay the gems again.
		Assert.Equal(5, PlayerPrefsController.playerGems);
	}

	[Fact]
	public void ClaimingTheWeeksLastDayUnlocksItsHeroForThreeSecondsAndStartsTheNextWeek()
	{
		// With six dailies done, this claim completes the seventh. It unlocks hero 5 at level 1
		// without gems and moves to week 1 with the day counters reset.
		StartMain(wonDaily.Concat(new[] { "set challengesCompleted 7", "set dailiesCompleted 6" }).ToArray());
		Run("click TavernUIIcon OpenMissionUI", "click TavernUIController ClaimRewardButton", "wait 0.1");
		Assert.Equal("The Berserker", Get<Text>("Name").text);
		Assert.Equal("hero_5", Sprite("Portrait"));
		Assert.Equal(1, PlayerPrefsController.heroeLvl[5]);
		Assert.Equal(0, PlayerPrefsController.playerGems);
		Assert.Equal(new[] { 1, 0, 0 }, new[] { Tavern.weekliesCompleted, Tavern.dailiesCompleted, Tavern.challengesCompleted });
		// After 3 s the new-character canvas is closed and the tavern window is back.
		Run("wait 3");
		Assert.False(Active("CanvasNewCharacter"));
		Assert.True(Active("TavernChallenges"));
	}

	[Fact]
	public void GemsGrowByWeekTheLastDayGivesTheWeeksHeroAndTheTavernOpensFromItsWallLevel()
	{
		StartMain();
		int[] expected = { 5, 5, 10, 10, 15, 20 };
		int[] heroes = { 5, 6, 4 };
		int[] bonus = { 0, 5, 10 };
		for (int week = 0; week < 3; week++)
		{
			Tavern.weekliesCompleted = week;
			// Worked: in week 1 the day-2 reward is 10 + 5 = 15. After seven dailies the reward is
			// 0 gems, and the week gives its hero: 5, 6, then 4.
			Assert.Equal(expected.Select(g => g + bonus[week]), Enumerable.Range(0, 6).Select(Tavern.CalculateGemReward));
			Tavern.dailiesCompleted = 7;
			Assert.Equal(0, Tavern.GetGemReward());
			Assert.Equal(heroes[week], Tavern.UnlockTavernHero());
		}
		Tavern.weekliesCompleted = 3;
		// After three weeks the tavern condition fails.
		Assert.False(Tavern.CheckCondition());

		// Wall level 3 shows no tavern icon and selects no quest, leaving −1.
		StartMain("set WallLvl 3");
		Assert.False(Active("TavernIcon"));
		Assert.False(Tavern.CheckCondition());
		Assert.Equal(-1, Tavern.currentChallenge);
	}

	[Fact]
	public void LegacySaveRestartsOnQuestZeroDoneOnlyIfTheTimerIsReady()
	{
		// The legacy key is removed and the quest restarts at 0. Because the timer is ready, the
		// quest is completed at once and its saved value becomes 4.
		StartMain("set firstTime 1", "set currentChallenge 1", "set DailyChallengeTimer 0.0");
		Assert.False(PlayerPrefs.HasKey(TavernController.LEGACY_currentChallengeKey));
		Assert.Equal(0, Tavern.currentChallenge);
		Assert.True(Tavern.CheckChallengeCompleted());
		Assert.Equal(4, PlayerPrefs.GetInt("ChallengeConditionSavedValueInt"));

		// With 600 s left on the timer, quest 0 is still selected and its float value is saved as
		// 0.
		StartMain("set firstTime 1", "set currentChallenge 1", "set ChallengeConditionSavedValueInt 5", "set DailyChallengeTimer 600.0");
		Assert.Same(Tavern.challenges[0], Tavern.challengeSelected);
		Assert.Equal(0f, PlayerPrefs.GetFloat("ChallengeConditionSavedValue", -1f));
	}
}
