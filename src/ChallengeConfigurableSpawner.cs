using UnityEngine;

/// <summary>
/// Loads the wave of the current tavern quest and starts it; waveSpawnCounter measures the wave's
/// time. The enemies themselves are spawned by the archer gameplay, which is not in this code.
/// </summary>
public class ChallengeConfigurableSpawner : MonoBehaviour
{
	public const string WAVE_CONFIG_PATH = "Challenge/WaveConfig/ChallengeWaveConfig_";

	/// <summary>
	/// A debug override of the wave config index; -1 means none.
	/// </summary>
	public static int forcedWaveConfigIndex = -1;

	public ChallengeWaveConfig waveConfiguration;
	public float waveSpawnCounter;

	void Start()
	{
		int index = forcedWaveConfigIndex != -1 ? forcedWaveConfigIndex : StationInjector.the.InjectInstance<TavernController>().challengeWaveIndex;
		waveConfiguration = Resources.Load<ChallengeWaveConfig>(WAVE_CONFIG_PATH + index);
		StationInjector.the.SetObject(this);
		StationInjector.the.InjectInstance<ChallengeGameManager>().StartWave(waveConfiguration.unitCount);
	}

	void Update()
	{
		if (waveConfiguration != null)
		{
			waveSpawnCounter = Mathf.Min(waveSpawnCounter + Time.deltaTime, waveConfiguration.duration);
		}
	}

	void OnDestroy()
	{
		StationInjector.the.RemoveObject<ChallengeConfigurableSpawner>(this);
	}
}
