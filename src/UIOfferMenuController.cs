using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offer window: the running offer's rewards and time left. It closes with the offer.
/// </summary>
public class UIOfferMenuController : MonoBehaviour
{
	public Text textGems;
	public Text textGold;
	public Text textXP;
	public Text textTimer;

	private OfferController offerController;
	private UILayersController uiLayersController;
	private UILayer layer;

	void Awake()
	{
		offerController = StationInjector.the.InjectInstance<OfferController>();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		offerController.offerMenu = this;

		textGems.text = offerController.gemsToGive.ToString("###,###,##0");
		textGold.text = offerController.goldToGive.ToString("###,###,##0");
		textXP.text = offerController.xpToGive.ToString("###,###,##0");

		layer = uiLayersController.AddLayer(gameObject, false);
	}

	void Update()
	{
		textTimer.text = offerController.FormatTimer();
	}

	/// <summary>
	/// Closes this window's own layer, which may not be the top one when the offer ends.
	/// </summary>
	public void CloseWindow()
	{
		uiLayersController.CloseLayer(layer, true);
	}
}
