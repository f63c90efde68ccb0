/*
 * Tests the timed offer, the Play Games connection prompt and crash reporting in MainScene. The
 * offer tests drive OfferController through clicks and pref sets, then read the analytics lines
 * Run returns, the saved prefs and the reward fields. Crash reports come from the static
 * RaygunClient.sent list. Sent returns only the reports added while its action runs, so reports
 * from earlier tests never count.
 */
using System.Linq;
using Mindscape.Raygun4Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Offers, the Play Games prompt and crash reports.
/// </summary>
public class ServiceTests : HostTest
{
	static bool Shown(string name)
	{
		// True while Host.Find returns an object with that name.
		return Host.Find(name) != null;
	}

	[Fact]
	public void OfferIsRefusedThenMadeHiddenResumedAndEnded()
	{
		Start("MainScene", "set gpgWarningPassed 1", "set playerWave 9", "set playerLevel 10", "set offerWave 1");
		// With wave 9 on the Battle screen no offer appears. At wave 12 the counter reaches 0, but
		// no offer appears on Battle or after a Castle round trip until tutorialStep_27 is set
		// below.
		Run("wait 0.1", "click MainController set_worldScreen Battle", "click OfferController TryShowOffer");
		Assert.False(Shown("CanvasShowOffer"));
		Run("set playerWave 12", "click OfferController TryShowOffer");
		Assert.False(Shown("CanvasShowOffer"));
		Assert.Contains("WAVES UNTIL OFFER: 0", Run("click OfferController UpdateOfferCounter"));
		Run("click MainController set_worldScreen Castle", "click OfferController TryShowOffer", "click MainController set_worldScreen Battle", "click OfferController TryShowOffer");
		Assert.False(Shown("CanvasShowOffer"));

		string made = Run("set tutorialStep_27 1", "click OfferController TryShowOffer", "wait 1", "click UIShowOfferController ButtonOpenOffer", "wait 0.1");
		Assert.Contains("[Analytics] displayOffer currentWave=12 iapID=offer_0", made);
		Assert.True(Shown("Design1") && !Shown("Design0"));
		// Worked: a one-hour offer that has run about 1.1 s shows 00:59:58.
		Assert.Equal("00:59:58", Get<UIShowOfferController>("CanvasShowOffer").textTimer.text);
		int ratio = PlayerPrefs.GetInt("currentOfferRatio");
		// Worked: the gold is the ratio × 48, which is 4 × the wave of 12, formatted with
		// thousands separators.
		Assert.Equal((ratio * 48).ToString("###,###,##0"), Get<UIOfferMenuController>("CanvasOfferMenu").textGold.text);

		GameObject button = Get<UIShowOfferController>("CanvasShowOffer").button;
		// HideOffer hides the offer button and BackFromUpgradeWindow shows it again.
		Run("click MainController HideOffer");
		Assert.False(button.activeSelf);
		Run("click UIController BackFromUpgradeWindow");
		Assert.True(button.activeSelf);

		// Loaded again with 1.5 s left: same design, ratio and time, no new offer reported.
		string resumed = Run("set offerTimeLeft 1.5", "scene MainScene", "wait 0.1", "click OfferController TryShowOffer", "click UIShowOfferController ButtonOpenOffer", "wait 0.1");
		Assert.DoesNotContain("displayOffer", resumed);
		Assert.True(Shown("Design1"));
		Assert.Equal("00:00:01", Get<UIOfferMenuController>("CanvasOfferMenu").textTimer.text);
		Assert.Equal(ratio, PlayerPrefs.GetInt("currentOfferRatio"));

		button = Get<UIShowOfferController>("CanvasShowOffer").button;
		// The last 1.5 s run out. The button and the menu are gone, offerWave is saved as 5, and
		// no offer is available.
		Run("wait 1.5");
		Assert.False(button.activeSelf || Shown("CanvasOfferMenu"));
		Assert.Equal(5, PlayerPrefs.GetInt("offerWave"));
		Assert.False(Get<OfferController>("OfferController").IsAvailable());
	}

	[Fact]
	public void OfferRewardsAndDesigns()
	{
		// A running offer at ratio 26 made at wave 10: 100 gems x 0.26 x (4 x 10) gold, 100 x 0.26 / 5 XP rounded up.
		Start("MainScene", "set gpgWarningPassed 1", "set offerTimeLeft 100.5", "set currentOfferRatio 26", "set offerMadeWave 10", "set playerWave 10", "set playerLevel 165");
		OfferController offer = Get<OfferController>("OfferController");
		Assert.Equal(new[] { 100, 1040, 6 }, new[] { offer.gemsToGive, offer.goldToGive, offer.xpToGive });

		// From level 165 design 1 no longer follows 0; below it the designs alternate.
		int[] designs = new int[4];
		for (int i = 0; i < 4; i++)
		{
			// Each pass ends the offer and creates a new one. Passes 0 and 1 run at level 165 and
			// give design 0 both times. Pass 2 drops to level 164 and gives 1, then pass 3 gives 0
			// again.
			Run(i == 2 ? "set playerLevel 164" : "wait 0.1", "click OfferController EndOffer", "click OfferController CreateOfferInstance");
			designs[i] = PlayerPrefs.GetInt("lastOffer");
		}
		Assert.Equal(new[] { 0, 0, 1, 0 }, designs);
		int ratio = PlayerPrefs.GetInt("currentOfferRatio");
		Assert.InRange(ratio, 20, 30);
		// The wave is still 10, so gold is ratio × 40. XP uses integer division on (ratio + 4),
		// which rounds ratio / 5 up.
		Assert.Equal(new[] { ratio * 40, (ratio + 4) / 5 }, new[] { offer.goldToGive, offer.xpToGive });
	}

	[Fact]
	public void PlayGamesPromptRetriesAndContinues()
	{
		// Without gpgWarningPassed the prompt appears. A failed retry logs its message and
		// destroys the original prompt component while an object with that name stays shown, and
		// the time retriever stays uninitialized.
		Start("MainScene", "set WallLvl 6");
		Run("wait 0.1");
		UIGPGError prompt = Get<UIGPGError>("CanvasGPGError");
		Assert.Contains("GPG CONNECTION RETRY FAILED", Run("click CanvasGPGError RetryConnection", "wait 0.1"));
		Assert.True(prompt == null && Shown("CanvasGPGError"));
		StationEngineTimeRetriever time = Get<StationEngineTimeRetriever>("Global");
		Assert.Equal(AbstractStationEngineComponent.ComponentStatus.NOT_INITIALIZED, time.status);

		// Continuing closes the prompt, initializes time and shows the progress background.
		Run("click CanvasGPGError ContinueGame", "wait 0.1");
		Assert.False(Shown("CanvasGPGError"));
		Assert.Equal(AbstractStationEngineComponent.ComponentStatus.INITIALIZED, time.status);
		Assert.True(Shown("ProgressBackground"));

		// With the pref set, no prompt appears and time is initialized at start.
		Start("MainScene", "set gpgWarningPassed 1");
		Run("wait 0.1");
		Assert.False(Shown("CanvasGPGError"));
		Assert.Equal(AbstractStationEngineComponent.ComponentStatus.INITIALIZED, Get<StationEngineTimeRetriever>("Global").status);
	}

	/// <summary>
	/// The reports sent while the commands or the action ran.
	/// </summary>
	static RaygunClient.Report[] Sent(System.Action action)
	{
		// The count before the action marks where the new reports begin.
		int from = RaygunClient.sent.Count;
		action();
		return RaygunClient.sent.Skip(from).ToArray();
	}

	void StartReporting()
	{
		Start("MainScene", "set gpgWarningPassed 1");
		Run("wait 0.1");
	}

	[Fact]
	public void CrashReportsEachGameExceptionOnce()
	{
		StartReporting();
		// Both calls throw IndexOutOfRangeException, yet only one report is sent. Its tags give
		// the kind, an error counter and the platform.
		RaygunClient.Report[] sent = Sent(() => Run("click StationEngineIAP GetOfferID 9", "click StationEngineIAP GetOfferID 7"));
		Assert.Single(sent);
		Assert.StartsWith("IndexOutOfRangeException", sent[0].message);
		Assert.Equal(new[] { "Exception", "ErrorCount_0", "Android" }, sent[0].tags);

		// Thrown inside the runtime's helpers (a list indexer, a number parse): each trace starts at the game's frame.
		string[] helpers = { "click TavernController AvailableToChallengeIndex -1", "click UIHeroSelector set_heroData @Heroes/Hero_4" };
		// An unparseable saved hero level makes set_heroData fail in a number parse, and index −1
		// fails in a list indexer. Each command runs twice but is reported once, with the counter
		// going on at 1 and 2.
		sent = Sent(() => Run(new[] { "set heroeLvl x", "open UI/HeroSelector" }.Concat(helpers).Concat(helpers).ToArray()));
		Assert.Equal(new[] { "ArgumentOutOfRangeException", "FormatException" }, sent.Select(r => r.message.Split(':')[0]));
		Assert.Equal(new[] { "ErrorCount_1", "ErrorCount_2" }, sent.Select(r => r.tags[1]));
	}

	[Fact]
	public void CrashReportFilter()
	{
		StartReporting();
		RaygunClient.Report[] sent = Sent(() =>
		{
			Debug.LogError("error");
			Debug.LogWarning("warning");
			Debug.LogException(new System.InvalidOperationException("exception"));
			for (int i = 0; i < 2; i++)
			{
				Debug.LogError("repeated " + i);
			}
			Debug.LogWarning(" !!! [Play Games Plugin DLL] 01/02/18 10:00:00 +00:00 WARNING: no token");
			Debug.LogError(" *** [Play Games Plugin DLL] 01/02/18 10:00:00 +00:00 ERROR: no user");
			Debug.LogWarning("improper JSON formatting: {");
			Debug.Log("log");
		});
		// Of the nine logs, "repeated 1", the JSON warning and the plain log are not sent. The
		// Play Games lines lose the marker and timestamp before the bracket.
		Assert.Equal(new[] { "error", "warning", "InvalidOperationException: exception", "repeated 0", "[Play Games Plugin DLL] WARNING: no token", "[Play Games Plugin DLL] ERROR: no user" }, sent.Select(r => r.message));
		// The counter tag does not rise with every report: the warning and the exception both
		// carry 1, and the last two reports both carry 3.
		Assert.Equal(new[] { "Error,ErrorCount_0", "Warning,ErrorCount_1", "Exception,ErrorCount_1", "Error,ErrorCount_2", "Warning,ErrorCount_3", "Error,ErrorCount_3" },
			sent.Select(r => r.tags[0] + "," + r.tags[1]));
	}
}
