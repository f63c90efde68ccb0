using UnityEngine;

/// <summary>
/// A part of an enemy that arrows hit; the hit's damage is multiplied by hitDamageMultiplier.
/// </summary>
public class ChallengeArrowReciever : MonoBehaviour
{
	public float hitDamageMultiplier { get; set; } = 1f;
}
