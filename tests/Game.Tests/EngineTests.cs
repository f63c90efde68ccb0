/*
 * Checks the engine layer below the challenge: signal callback rules, DebugUtils' caller lookup,
 * MD5 string hashes, the pool behind the debug scene's spawner, TimeController speeds and freezes,
 * and UILayersController's layer stack. The scene tests start DebugScene and read components by
 * object name; the signal and hash tests build their objects directly. The time test puts the
 * static isFastForward and worldScreen back to false and Castle when it ends.
 */
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The engine-level parts: signals, debug utilities, MD5, the pool, time and UI layers.
/// </summary>
public class EngineTests : HostTest
{
	[Fact]
	public void SignalsTestLogsEachCallbackOnItsDispatches()
	{
		Start("DebugScene");
		// Output before the start marker is dropped and lines are trimmed, so only the 13 lines
		// from the marker on are compared.
		string[] lines = Run("wait 0.1").Split('\n').Select(l => l.Trim()).SkipWhile(l => l != "-- Starting Test --").ToArray();

		string every = "This event is called every time the signal is dispatched";
		string twice = "This event is called twice and then removed";
		string once = "This event is called only once and then remove on a signal dispatch";
		// Four dispatches: the permanent callback runs each time until it is removed, the counted
		// one runs on the first two, the single one only on the first, and the last dispatch
		// prints nothing between its markers.
		Assert.Equal(new[] { "-- Starting Test --", "-- Dispatch --", every, twice, once, "-- Dispatch --", every, twice,
			"-- Dispatch --", every, "-- Removing infinite callback --", "-- Dispatch --", "-- Test end --" }, lines.Take(13));
	}

	[Fact]
	public void SignalRules()
	{
		int calls = 0;
		StationSignal signal = new StationSignal();
		StationSignal.SignalCallback count = () => calls++;
		// A count of 0 gives a callback that never fires.
		signal.AddCountedCallback(count, 0);
		signal.Dispatch();
		Assert.Equal(0, calls);

		// The same callback added twice and removed once leaves one copy, so the dispatch adds
		// exactly one call.
		signal.AddCallback(count);
		signal.AddCallback(count);
		signal.RemoveCallback(count);
		signal.Dispatch();
		Assert.Equal(1, calls);

		// A single callback that removes the others while it runs leaves the list consistent.
		signal.AddSingleCallback(() => signal.RemoveCallback(count, true));
		// The first dispatch runs count, bringing calls to 2, and then the single callback, which
		// removes count with the true argument; the second dispatch finds nothing.
		signal.Dispatch();
		signal.Dispatch();
		Assert.Equal(2, calls);
		Assert.Empty(signal.callbackList);

		// A callback that removes the next one leaves the rest of the dispatch running.
		StationSignal.SignalCallback removed = () => calls += 100;
		// The dispatch runs the remover, which drops removed before it runs, and then count, so
		// calls goes up by 1 to 3 instead of by 101.
		signal.AddCallback(() => signal.RemoveCallback(removed));
		signal.AddCallback(removed);
		signal.AddCallback(count);
		signal.Dispatch();
		Assert.Equal(3, calls);

		// A typed single callback that removes itself leaves the dispatch going on to the next.
		StationTypedSignal<int> typed = new StationTypedSignal<int>();
		int received = 0;
		StationTypedSignal<int>.SignalTypedCallback self = null;
		// self starts as null so the lambda can name itself when it removes itself.
		self = value => typed.RemoveCallback(self);
		typed.AddSingleCallback(self);
		typed.AddCallback(value => received = value);
		// received is 3 only if the dispatch still reaches the second callback after the first has
		// removed itself.
		typed.Dispatch(3);
		Assert.Equal(3, received);
	}

	[Fact]
	public void GetParentClassAndLineGivesTheOutermostFileAndLine()
	{
		// Both calls are on one line, so this frame's line number must equal the line DebugUtils
		// reports for the outermost class.
		DebugUtils.GetParentClassAndLine(out string className, out int classLine); int line = new StackFrame(0, true).GetFileLineNumber();

		Assert.Equal("EngineTests", className);
		Assert.Equal(line, classLine);
	}

	[Fact]
	public void MD5StringHashIsLowercaseHexOfUtf8()
	{
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5Utils.GetMD5StringHash(""));
		// The input has non-ASCII letters, so the result depends on hashing the UTF-8 bytes; both
		// expected values are lowercase hex.
		Assert.Equal("ed0c22cc110ede12327851863c078138", MD5Utils.GetMD5StringHash("héllo wörld"));
	}

	[Fact]
	public void SpawnerTakesInstancesFromThePoolAndTheyComeBackWhenLeavingTheTrigger()
	{
		Start("DebugScene");
		StationPool pool = Get<StationPool>("Spawner");
		// After 0.8 s the spawner has taken one instance from the pool, moving along positive z.
		Run("wait 0.8");
		PoolInstance first = pool.poolObjects.Single();
		Assert.True(first.gameObject.activeSelf);
		Assert.True(first.transform.position.z > 0f);

		// Out of the 4-unit trigger at 5 units/s: deactivated, queued, then handed out again at the spawner.
		Run("wait 0.4");
		// There is still a single pooled object, so the same instance came back and was handed out
		// again, now near the spawner below z 1.
		Assert.Single(pool.poolObjects);
		Assert.True(first.gameObject.activeSelf);
		Assert.True(first.transform.position.z < 1f);
	}

	[Fact]
	public void PoolCapsCreationAndReusesTheOldestWhenFull()
	{
		Start("DebugScene");
		SpawnerBehaviour spawner = Get<SpawnerBehaviour>("Spawner");
		StationPool pool = Get<StationPool>("Spawner");
		// At 0.1 units/s no instance leaves the trigger, so after 2.2 s the pool holds 3 objects,
		// all active, and creates no more.
		spawner.velocity = new Vector3(0f, 0f, 0.1f);
		Run("wait 2.2");
		Assert.Equal(3, pool.poolObjects.Count);
		Assert.Equal(3, pool.poolObjects.Count(p => p.gameObject.activeSelf));

		// With fifoWhenFull the next spawn reuses the instance with the smallest lastInstancedTime
		// rather than waiting for a free one.
		pool.fifoWhenFull = true;
		float oldest = pool.poolObjects.Min(p => p.lastInstancedTime);
		PoolInstance reused = pool.poolObjects.First(p => p.lastInstancedTime == oldest);
		Run("wait 0.1");
		Assert.Equal(3, pool.poolObjects.Count);
		Assert.True(reused.lastInstancedTime > oldest);
		Assert.True(reused.transform.position.z < 0.1f);
	}

	[Fact]
	public void TimeControllerSpeedByScreenAndFreeze()
	{
		Start("DebugScene");
		TimeController time = Get<TimeController>("Global");
		PlayerPrefsController.isFastForward = true;
		// Castle, Attack and Defend run at normal speed even with fast forward on; Battle switches
		// to fast.
		foreach (WorldScreen screen in new[] { WorldScreen.Castle, WorldScreen.Attack, WorldScreen.Defend })
		{
			MainController.worldScreen = screen;
			time.SetGameSpeed();
			Assert.Equal(ConfigPrefsController.speedNormal, Time.timeScale);
		}
		MainController.worldScreen = WorldScreen.Battle;
		time.SetGameSpeed();
		Assert.True(time.gameFastSpeed);

		// A second freeze keeps the stored speed.
		time.FreezeGame();
		time.FreezeGame();
		Assert.True(time.gameFrezed);
		time.UnfreezeGame();
		// Unfreezing restores the fast speed stored by the first freeze, not the zero from the
		// second.
		Assert.Equal(ConfigPrefsController.speedFast, Time.timeScale);

		PlayerPrefsController.isFastForward = false;
		time.SetGameSpeed();
		Assert.Equal(ConfigPrefsController.speedNormal, Time.timeScale);
		MainController.worldScreen = WorldScreen.Castle;
	}

	[Fact]
	public void LayersAddCloseShiftReshowAndSignal()
	{
		Start("DebugScene");
		UILayersController layers = Get<UILayersController>("UI");
		// Five plain objects act as windows: 0 is the base layer, 1 to 3 are stacked, and 4 is
		// added later with hiding.
		GameObject[] windows = Enumerable.Range(0, 5).Select(i => new GameObject("Window" + i)).ToArray();
		int opened = 0;
		UILayer closed = default(UILayer);
		layers.layerOpened.AddCallback(l => opened++);
		layers.layerClosed.AddCallback(l => closed = l);

		layers.SetBaseLayer(windows[0]);
		layers.AddLayer(windows[1]);
		layers.AddLayer(windows[2]);
		UILayer top = layers.AddLayer(windows[3]);
		Assert.Equal(3, layers.currentLayerIndex);
		// The base layer at index 0 cannot be closed.
		Assert.False(layers.CloseLayer(0));

		// Closing below the top, twice, shifts the entries above down a slot each time.
		Assert.True(layers.CloseLayer(1));
		Assert.True(layers.CloseLayer(1));
		// The second close removed windows[2], which was already at index 1 because the first
		// close shifted it down.
		Assert.Same(windows[2], closed.instance);
		Assert.Equal(1, closed.index);
		Assert.False(windows[1].activeSelf || windows[2].activeSelf);
		Assert.Equal(1, layers.currentLayerIndex);
		Assert.True(layers.currentLayer == top);
		Assert.Equal(1, layers.currentLayer.index);
		// The slot above the new top is reset to default.
		Assert.True(layers.layers[2] == default(UILayer));

		// A layer that hid the one below shows it again when it closes.
		layers.AddLayer(windows[4], true);
		Assert.False(windows[3].activeSelf);
		layers.CloseLastLayer();
		Assert.True(windows[3].activeSelf);
		Assert.Equal(5, opened);

		// Closing every layer returns to the base layer, which stays shown while the remaining top
		// window is hidden.
		layers.CloseAllLayers();
		Assert.True(layers.onBaseLayer);
		Assert.False(windows[3].activeSelf);
		Assert.True(windows[0].activeSelf);
	}
}
