using UnityEngine;

/// <summary>
/// A set of interchangeable clips for one sound; one is picked at random each time.
/// </summary>
[CreateAssetMenu(fileName = "SoundPool", menuName = "Audio/SoundPool")]
public class SoundPool : ScriptableObject
{
	public AudioClip[] sounds = new AudioClip[0];
	public float volumeModifier = 1f;

	/// <summary>
	/// Null when the pool is empty.
	/// </summary>
	public AudioClip GetRandomSound()
	{
		return sounds.Length == 0 ? null : sounds[Random.Range(0, sounds.Length)];
	}
}
