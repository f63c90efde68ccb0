using UnityEngine;

/// <summary>
/// One challenge wave: the enemy faction, how long it lasts and how many units it sends.
/// </summary>
[CreateAssetMenu(fileName = "ChallengeWaveConfig", menuName = "Challenge/WaveConfig")]
public class ChallengeWaveConfig : ScriptableObject
{
	public Faction faction = Faction.North;
	public float duration = 60f;
	public int unitCount = 10;
}
