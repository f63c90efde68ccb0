using UnityEngine;

public class Crasher : MonoBehaviour
{
	public int crashType;

	// Use this for initialization
	void Start () {
		// Crashes on the first frame, so any scene holding this never gets past start.
		Application.ForceCrash(crashType);
	}
}
