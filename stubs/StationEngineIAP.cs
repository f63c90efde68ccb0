// Plain stand-in for an outside service: the store's billing (in-app purchases). Here it only holds
// the catalogue of the game's offer ids, so offers exist once it has started; no purchase is ever made.
using UnityEngine;

public class StationEngineIAP : MonoBehaviour
{
	public static bool offersExist;

	// One id per entry of ConfigPrefsController.offerGemsReward.
	public string[] offerIDs = { "offer_0", "offer_1", "offer_2" };

	void Awake()
	{
		StationInjector.the.SetObject<StationEngineIAP>(this);
	}

	void Start()
	{
		offersExist = offerIDs.Length > 0;
	}

	void OnDestroy()
	{
		offersExist = false;
	}

	public string GetOfferID(int index)
	{
		return offerIDs[index];
	}
}
