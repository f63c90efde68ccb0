// Plain stand-in for an outside service: the server that tells the game when to ask for a store rating.
// Here it does nothing but register itself, since the game only injects it and calls no member.
using UnityEngine;

public class RateServerRetriever : MonoBehaviour
{
	void Awake()
	{
		StationInjector.the.SetObject<RateServerRetriever>(this);
	}
}
