/*
 * Holds inspector references to a set of SoundPool objects.
 */
using UnityEngine;

public class PreloadSoundpools : MonoBehaviour 
{
	public SoundPool[] soundPools;
}
