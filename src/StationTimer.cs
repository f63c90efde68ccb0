using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Counts down in real time from configuration.time to 0, where it stays and dispatches onFinish
/// once. The value left is saved under saveKey on each StationTimeManager save, with the moment of
/// the save (UTC) under saveKey + "SavedAt", so the time also runs down while the game is closed.
/// </summary>
public class StationTimer : MonoBehaviour
{
	[System.Serializable]
	public class Configuration
	{
		public float time = 86400f;
	}

	public Configuration configuration = new Configuration();
	public string saveKey = "StationTimer";
	public StationSignal onFinish = new StationSignal();

	private float? secondsLeft;
	private StationTimeManager timeManager;

	/// <summary>
	/// Seconds left. Read from saveKey on first use (a new save starts at configuration.time), less the
	/// time passed since the save, so a value set in another Awake is kept whatever the Awake order.
	/// </summary>
	public float currentValue
	{
		get
		{
			if (secondsLeft == null)
			{
				secondsLeft = PlayerPrefs.GetFloat(saveKey, configuration.time);
				string savedAt = PlayerPrefs.GetString(saveKey + "SavedAt", "");
				if (savedAt != "" && secondsLeft > 0f)
				{
					// A timer that ran out while the game was closed keeps the least time left, so
					// its first frame finishes it and dispatches onFinish as in play.
					double closedSeconds = (DateTime.UtcNow - DateTime.Parse(savedAt, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)).TotalSeconds;
					secondsLeft = Mathf.Max(secondsLeft.Value - (float)closedSeconds, float.Epsilon);
				}
			}
			return secondsLeft.Value;
		}
		set { secondsLeft = value; }
	}

	public bool finished { get { return currentValue <= 0f; } }

	void Start()
	{
		timeManager = StationInjector.the.InjectInstance<StationTimeManager>();
		timeManager.onTimeSave.AddCallback(Save);
	}

	void Update()
	{
		if (currentValue > 0f)
		{
			currentValue = Mathf.Max(currentValue - Time.unscaledDeltaTime, 0f);
			if (currentValue <= 0f)
			{
				onFinish.Dispatch();
			}
		}
	}

	public void Restart()
	{
		currentValue = configuration.time;
	}

	void Save()
	{
		PlayerPrefs.SetFloat(saveKey, currentValue);
		PlayerPrefs.SetString(saveKey + "SavedAt", DateTime.UtcNow.ToString("o"));
	}

	void OnDestroy()
	{
		if (timeManager != null)
		{
			timeManager.onTimeSave.RemoveCallback(Save);
		}
	}
}
