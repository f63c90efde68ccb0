/*
 * Three saved volumes, each read from its own PlayerPrefs key and returning 1 when that key was
 * never set. The setters store values as given, without clamping.
 */
using UnityEngine;

/// <summary>
/// Saved volumes, each from 0 to 1.
/// </summary>
public static class AudioPrefsController
{
	public static float volumeUI { get { return PlayerPrefs.GetFloat("volumeUI", 1f); } set { PlayerPrefs.SetFloat("volumeUI", value); } }
	public static float volumeMaster { get { return PlayerPrefs.GetFloat("volumeMaster", 1f); } set { PlayerPrefs.SetFloat("volumeMaster", value); } }
	public static float volumeMusicChallenge { get { return PlayerPrefs.GetFloat("volumeMusicChallenge", 1f); } set { PlayerPrefs.SetFloat("volumeMusicChallenge", value); } }
}
