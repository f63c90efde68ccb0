using UnityEngine;

public enum SfxUI
{
	ClickDefault,
	ClickClose,
	ClickBuy
}

/// <summary>
/// Plays the interface sounds, one clip per SfxUI value, when sound effects are on.
/// </summary>
public class SfxUIController : MonoBehaviour
{
	public AudioClip[] sounds = new AudioClip[0];

	private AudioSource audioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		StationInjector.the.SetObject<SfxUIController>(this);
	}

	public void PlaySound(SfxUI sound)
	{
		if (PlayerPrefsController.isSfx && (int)sound < sounds.Length)
		{
			audioSource.PlayOneShot(sounds[(int)sound], AudioPrefsController.volumeUI * AudioPrefsController.volumeMaster);
		}
	}
}
