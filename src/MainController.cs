using UnityEngine;

/// <summary>
/// Knows which screen of the world the player is on.
/// </summary>
public class MainController : MonoBehaviour
{
	public static WorldScreen worldScreen { get; set; }

	void Awake()
	{
		StationInjector.the.SetObject<MainController>(this);
	}

	public void HideOffer()
	{
		OfferController offerController = StationInjector.the.InjectInstance<OfferController>();
		if (offerController != null)
		{
			offerController.HidePopup();
		}
	}
}
