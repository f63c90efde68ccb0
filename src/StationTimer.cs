using UnityEngine;

/// <summary>
/// Counts down in real time from configuration.time to 0, where it stays and dispatches onFinish
/// once. The value left is saved under saveKey on each StationTimeManager save.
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
	/// Seconds left. Read from saveKey on first use (a new save starts at configuration.time), so a
	/// value set in another Awake is kept whatever the Awake order.
	/// </summary>
	public float currentValue
	{
		get
		{
			if (secondsLeft == null)
			{
				secondsLeft = PlayerPrefs.GetFloat(saveKey, configuration.time);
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
	}

	void OnDestroy()
	{
		if (timeManager != null)
		{
			timeManager.onTimeSave.RemoveCallback(Save);
		}
	}
}
