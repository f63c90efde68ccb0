using UnityEngine;

/// <summary>
/// A challenge enemy's settings; criticalPoints is floored to the number of weak points shown.
/// </summary>
[CreateAssetMenu(fileName = "ChallengeEnemyData", menuName = "Challenge/EnemyData")]
public class ChallengeEnemyData : ScriptableObject
{
	public float criticalPoints = 1f;
}
