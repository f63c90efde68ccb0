using UnityEngine;

/// <summary>
/// Plays one music track at a time from its list.
/// </summary>
public class MusicController : MonoBehaviour
{
	public AudioClip[] tracks = new AudioClip[0];
	public int currentTrack = -1;

	private AudioSource audioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		StationInjector.the.SetObject<MusicController>(this);
	}

	/// <summary>
	/// A negative volume plays the track at the master volume.
	/// </summary>
	public void ChangeTrack(int track, float volume)
	{
		currentTrack = track;
		audioSource.clip = track < tracks.Length ? tracks[track] : null;
		audioSource.volume = volume < 0f ? AudioPrefsController.volumeMaster : volume;
		audioSource.Play();
	}
}
