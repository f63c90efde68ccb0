using UnityEngine;

/// <summary>
/// Saves the game every saveInterval seconds of real time; timers save their values on onTimeSave.
/// </summary>
public class StationTimeManager : MonoBehaviour
{
	public float saveInterval = 5f;
	public StationSignal onTimeSave = new StationSignal();

	private float counter;

	void Awake()
	{
		StationInjector.the.SetObject<StationTimeManager>(this);
	}

	void Update()
	{
		counter += Time.unscaledDeltaTime;
		if (counter >= saveInterval)
		{
			counter -= saveInterval;
			PlayerPrefs.Save();
			onTimeSave.Dispatch();
		}
	}
}
