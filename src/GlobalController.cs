using UnityEngine;

public class GlobalController : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad(this);

		// Registered in Awake so it is available by the time other Start methods run.
		StationInjector.the.SetObject<GlobalController>(this);
	}


}
