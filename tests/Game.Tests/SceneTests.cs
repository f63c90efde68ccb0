/*
 * Runs the debug, logo, splash and main scenes on the host and checks small UI components by
 * advancing time with "wait" and feeding touches, keys and clicks. Each wait marks a point before
 * or after a timed change, and the asserts read presence through Host.Find, a transform's
 * position, scale or colour, or Time.timeScale. One test instead launches the example program in a
 * separate process with a crashing scene and checks how that process exits. Tests that change
 * static state such as the signal list, Time.timeScale or Screen size clear it first or set it
 * back.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The debug overlays, dialogs, the logo and the small components, through the host's scenes.
/// </summary>
public class SceneTests : HostTest
{
	[Fact]
	public void ThreeFingerSwipeTogglesTheSignalWindowWithOneRowPerCallback()
	{
		// The list of active signals is static, so clearing it keeps entries left by earlier tests
		// out of the window.
		DebugStationSignal.dataActiveSignals.Clear();
		Start("DebugScene");

		// Each touch token is one finger, with its phase and an optional movement. Two fingers
		// moving 60 do not open the window; three fingers moving 40 do.
		Run("touch Moved:0,60 Moved:0,60", "wait 0.3");
		Assert.False(Host.Find("SignalWindow"));
		Run("touch Moved:0,40 Moved:0,40 Moved:0,40", "wait 0.1");
		Assert.True(Host.Find("SignalWindow"));

		// The scene's signals, each with where it was made and one row per callback still registered.
		Transform content = Get<Transform>("Content");
		// There is one DebugWindowSignal per content child. texts holds each window's rows, the
		// signal row first and then its callback rows.
		DebugWindowSignal[] windows = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<DebugWindowSignal>()).ToArray();
		string[][] texts = windows.Select(w => Enumerable.Range(0, w.transform.childCount).Select(i => w.transform.GetChild(i).GetComponent<Text>().text).ToArray()).ToArray();
		int save = System.Array.FindIndex(texts, t => t[0] == "Signal | From: StationTimeManager:9");
		Assert.Equal(new[] { "\tCallback | From: TavernController:164", "\tCallback | From: StationTimer:55" }, texts[save].Skip(1));
		// The third row, the second callback, sits at y −70. The next window starts 110 units
		// below this one.
		Assert.Equal(-70f, ((RectTransform)windows[save].transform.GetChild(2)).anchoredPosition.y);
		Assert.Equal(((RectTransform)windows[save].transform).anchoredPosition.y - 110f, ((RectTransform)windows[save + 1].transform).anchoredPosition.y);
		// The sample's callbacks were used up or removed.
		Assert.Equal(new[] { "Signal | From: SignalsTest:13" }, texts.Last());

		// Held, it fires once; lifted and swiped again, it closes.
		Run("wait 0.2", "touch Ended Ended Ended", "wait 0.1", "touch Moved:0,40 Moved:0,40 Moved:0,40", "wait 0.1");
		Assert.False(Host.Find("SignalWindow"));
	}

	[Fact]
	public void TwoFingersWithTheFirstHeldStillToggleTheTargetOnce()
	{
		Start("DebugScene");
		// One finger down opens DebugPanel within 1 s. With that finger held still and a second
		// one beginning, the panel is closed 1.5 s later.
		Run("touch Began", "wait 1");
		Assert.True(Host.Find("DebugPanel"));
		Run("touch Stationary Began", "wait 1.5");
		Assert.False(Host.Find("DebugPanel"));
	}

	[Fact]
	public void CrasherEndsTheProcessWithAFailure()
	{
		// A separate process lets the crash end the example program instead of the test runner.
		// Commands are written to its standard input.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll") + " CrashScene")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		using (Process process = Process.Start(start))
		{
			process.StandardInput.WriteLine("wait 1");
			process.StandardInput.WriteLine("show");
			// Closing stdin ends the command stream.
			process.StandardInput.Close();
			// Standard output is read to its end before WaitForExit, so a full pipe cannot block
			// the child process.
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.NotEqual(0, process.ExitCode);
			Assert.DoesNotContain("/Crasher", output);
		}
	}

	[Fact]
	public void DialogsCloseByEscapeOrTimeAndRestoreTime()
	{
		Start("DebugScene");
		// The What's New window is closed first, so Escape reaches the dialogs created next.
		Run("wait 0.1", "click WhatsNew CloseWindow");
		UIGenericDialog closeable = UIGenericDialog.CreateGenericDialogCloseable("TAVERN/offline", 350f, 200f, true);
		int closed = 0;
		closeable.onCloseDialog.AddCallback(() => closed++);
		// The confirm dialog is created second, so it is the top dialog.
		UIInteractableDialog confirm = UIInteractableDialog.CreateGenericDialogInteractable("TAVERN/ui_back", "TAVERN/ui_exit_confirm", "TAVERN/ui_back", "NORMAL/cancel");
		int accepted = 0, cancelled = 0;
		confirm.onAcceptDialog.AddCallback(() => accepted++);
		confirm.onCancelDialog.AddCallback(() => cancelled++);
		Run("wait 0.1");
		Assert.Equal("No connection. Try again later.", closeable.middleText.text);
		// While the dialogs are open, time is stopped.
		Assert.Equal(0f, Time.timeScale);

		// Escape goes to the top dialog only: the confirm cancels, then the closeable closes.
		Run("key Escape", "wait 0.1");
		Assert.Equal((0, 1, 0), (accepted, cancelled, closed));
		Run("key Escape", "wait 0.1");
		Assert.Equal(1, closed);
		Assert.Equal(1f, Time.timeScale);
		// Unity's overloaded == reports destroyed objects as null, so both dialogs have been
		// destroyed.
		Assert.True(closeable == null && confirm == null);

		// The timed dialog, given 1 s, still exists at 0.9 s and is gone by 1.1 s, and time runs
		// again.
		UIGenericDialog timed = UIGenericDialog.CreateGenericDialogTimed("", 1f, 500f, 100f, true);
		Run("wait 0.9");
		Assert.True(timed != null);
		Run("wait 0.2");
		Assert.True(timed == null);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void MessageAnimationGrowsFadesAndDestroysItself()
	{
		Start("DebugScene");
		// The message has reached full scale by 1.5 s, is part-way through its fade at 2.3 s, and
		// is destroyed by 2.6 s.
		Run("open Canvas/Message/CanvasWin", "wait 1.5");
		Assert.Equal(Vector3.one, Get<Transform>("Message").localScale);
		Run("wait 0.8");
		Assert.InRange(Get<Transform>("Message").GetChild(0).GetComponent<Text>().color.a, 0.01f, 0.99f);
		Run("wait 0.3");
		Assert.Null(Host.Find("CanvasWin"));
	}

	[Fact]
	public void CrystalFallsFadesAndDestroysItself()
	{
		Start("DebugScene");
		Run("open Canvas/CanvasCrystalIAP");
		// The crystal starts at y 400, is within 20 of 0 after 2.1 s, and is destroyed by 2.6 s.
		Assert.Equal(400f, Get<RectTransform>("Crystal").anchoredPosition.y);
		Run("wait 2.1");
		Assert.InRange(Get<RectTransform>("Crystal").anchoredPosition.y, -20f, 20f);
		Run("wait 0.5");
		Assert.Null(Host.Find("CanvasCrystalIAP"));
	}

	[Fact]
	public void TweenRotateLoopTurnsOnceAPeriodForEver()
	{
		Start("DebugScene");
		Run("open Canvas/CanvasLoadingInvasion", "wait 0.5");
		// About 120° after 0.5 s, and the same angle 1.5 s later. This fits a loop that turns once
		// every 1.5 s and keeps turning after the first turn.
		Assert.InRange(Get<Transform>("Spinner").localEulerAngles.z, 110f, 130f);
		Run("wait 1.5");
		Assert.InRange(Get<Transform>("Spinner").localEulerAngles.z, 110f, 130f);
	}

	[Fact]
	public void DestroyByTimeCountsScaledTime()
	{
		Start("DebugScene");
		// With the time scale at 0, three seconds of waiting do not destroy the canvas. Once the
		// scale is 1, it is gone after 2.1 s.
		Time.timeScale = 0f;
		Run("open Canvas/CanvasLoadingInvasion", "wait 3");
		Assert.NotNull(Host.Find("CanvasLoadingInvasion"));
		Time.timeScale = 1f;
		Run("wait 2.1");
		Assert.Null(Host.Find("CanvasLoadingInvasion"));
	}

	[Fact]
	public void TweenUITransformsGoesFromToAndBack()
	{
		Start("DebugScene");
		TweenUITransforms tween = Get<TweenUITransforms>("TweenPanel");
		int completed = 0;
		// The callback counts completions, one for each direction of the tween.
		tween.onTweenCompleted.AddCallback(() => completed++);
		Run("click TweenPanel TweenFromTo", "wait 1");
		// After FromTo the target is reparented under toTransform, placed at its position and
		// scaled to 2. ToFrom brings back fromTransform as parent, its position and scale 1.
		Assert.Same(tween.toTransform, tween.target.transform.parent);
		Assert.Equal(tween.toTransform.position, tween.target.transform.position);
		Assert.Equal(new Vector3(2f, 2f, 2f), tween.target.transform.localScale);
		Run("click TweenPanel TweenToFrom", "wait 1");
		Assert.Same(tween.fromTransform, tween.target.transform.parent);
		Assert.Equal(tween.fromTransform.position, tween.target.transform.position);
		Assert.Equal(Vector3.one, tween.target.transform.localScale);
		Assert.Equal(2, completed);
	}

	[Fact]
	public void TargetDummyFadesInThenTurnsItsCollidersOn()
	{
		Start("DebugScene");
		Run("open Challenge/ChallengeEnemyTargetDummySimple", "wait 0.5");
		// At 0.5 s there is no hitbox yet and the sprite is half faded in. By 1.1 s the hitbox
		// exists and the spawn component has been removed.
		Assert.Null(Host.Find("Hitbox"));
		Assert.InRange(Get<SpriteRenderer>("Sprite").color.a, 0.3f, 0.7f);
		Run("wait 0.6");
		Assert.NotNull(Host.Find("Hitbox"));
		Assert.Null(Get<ChallengeTargetDummySpawn>("ChallengeEnemyTargetDummySimple"));
	}

	[Fact]
	public void BartenderSwitchesToTheVariationAfter20SecondsAndBackAfter3()
	{
		Start("MainScene", "set WallLvl 4");
		Animator animator = Get<Animator>("Bartender");
		// Timeline: the variation starts at 20.1 s and the default returns by 23.1 s. The default
		// still holds at 42.9 s and the variation is back by 43.3 s, so the 20 s count restarts
		// each time the default returns.
		Run("wait 20.1");
		Assert.False(animator.GetBool("isDefault"));
		Run("wait 3");
		Assert.True(animator.GetBool("isDefault"));
		Run("wait 19.8");
		Assert.True(animator.GetBool("isDefault"));
		Run("wait 0.4");
		Assert.False(animator.GetBool("isDefault"));
	}

	[Fact]
	public void SplashShowsOneOfItsImages()
	{
		Start("SplashScene");
		RandomImageSelector selector = Get<RandomImageSelector>("Splash");
		// The image shown at start is one of the selector's sprites.
		Assert.Contains(selector.splashImage.sprite, selector.splashSprites);
	}

	[Fact]
	public void SliderShowsTheSavedValue()
	{
		Start("DebugScene", "set volumeMaster 0.25");
		// The volume saved before the scene started is shown on the slider.
		Assert.Equal(0.25f, Get<Slider>("VolumeSlider").value);
	}

	[Fact]
	public void TutorialElementsMoveOnAnIPhoneXScreen()
	{
		Start("DebugScene");
		Run("wait 0.1");
		Assert.Equal(Vector2.zero, Get<RectTransform>("Hand").anchoredPosition);
		// Screen size is static. It is set for the second start and set back to 1920×1080 before
		// the assert, so a failure cannot leave the iPhone X size for later tests.
		Screen.width = 2436;
		Screen.height = 1125;
		Start("DebugScene");
		Run("wait 0.1");
		Screen.width = 1920;
		Screen.height = 1080;
		Assert.Equal(new Vector2(0f, -40f), Get<RectTransform>("Hand").anchoredPosition);
	}

	[Fact]
	public void LogoFadesPlaysItsSoundAndHandsOverToTheSplash()
	{
		Start("LogoScene");
		// At 1 s the sound has played once, the logo is mid-fade and the text is at full
		// intensity.
		Run("wait 1");
		AudioSource sound = Get<AudioSource>("LogoSound");
		Assert.Equal(1, sound.playCount);
		Assert.InRange(Get<Image>("LogoImage").material.GetFloat("_Intensity"), 0.1f, 0.9f);
		Assert.Equal(1f, Get<Image>("TextImage").material.GetFloat("_Intensity"));
		// At 4 s the splash scene is active and the text has faded to 0. The Logo object outlives
		// the scene change and is destroyed a second later.
		Run("wait 3");
		Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
		Assert.Equal(0f, Get<Image>("TextImage").material.GetFloat("_Intensity"));
		Run("wait 1");
		Assert.Null(Host.Find("Logo"));
	}

	[Fact]
	public void WhatsNewStacksOneLocalizedEntryPerKeyAndCloses()
	{
		Start("DebugScene");
		Run("wait 0.1");
		RectTransform[] entries = Enumerable.Range(0, 3).Select(i => (RectTransform)Get<Transform>("Container").GetChild(i)).ToArray();
		Assert.Equal("Train your archers in the challenge.", entries[1].GetComponent<Text>().text);
		// The three entries are stacked 100 units apart and each is 400×100. Entry 1 holds the
		// localized text for its key.
		Assert.Equal(new[] { 0f, -100f, -200f }, entries.Select(e => e.anchoredPosition.y));
		Assert.All(entries, e => Assert.Equal(new Vector2(400f, 100f), e.sizeDelta));
		Run("click WhatsNew CloseWindow");
		Assert.Null(Host.Find("WhatsNew"));
	}
}
