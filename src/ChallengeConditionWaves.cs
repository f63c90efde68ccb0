using I2.Loc;
using UnityEngine;

/// <summary>
/// "Complete N waves": counts the waves the player has completed since the quest was rolled.
/// </summary>
public class ChallengeConditionWaves : AbstractChallengeCondition
{
	public int wavesNeeded = 3;
	/// <summary>
	/// The quest can be rolled from this player wave on.
	/// </summary>
	public int minPlayerWave = 0;

	void Update()
	{
		SetProgress(PlayerPrefsController.playerWave - PlayerPrefs.GetInt(TavernController.currentChallengeWaveKey, 0));
	}

	public override bool CheckCanBeSet()
	{
		return PlayerPrefsController.playerWave >= minPlayerWave;
	}

	public override int GetValueNeeded()
	{
		return wavesNeeded;
	}

	public override string GetDescriptionText()
	{
		return string.Format(ScriptLocalization.Get("TAVERN/challenge_waves"), wavesNeeded);
	}
}
