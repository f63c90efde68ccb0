using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The on-screen offer button with its countdown; pressing it opens the offer window.
/// </summary>
public class UIShowOfferController : MonoBehaviour
{
	private const string OFFER_MENU_PATH = "Canvas/CanvasOfferMenu";

	public GameObject button;
	/// <summary>
	/// One look per offer design (OfferController.offerToShow).
	/// </summary>
	public GameObject[] designs = new GameObject[0];
	public Text textTimer;

	private OfferController offerController;

	public void Initialize(int design)
	{
		offerController = StationInjector.the.InjectInstance<OfferController>();
		for (int i = 0; i < designs.Length; i++)
		{
			designs[i].SetActive(i == design);
		}
		UnhideButton();
	}

	void Update()
	{
		if (offerController != null)
		{
			textTimer.text = offerController.FormatTimer();
		}
	}

	public void HideButton()
	{
		button.SetActive(false);
	}

	public void UnhideButton()
	{
		button.SetActive(true);
	}

	public void ButtonOpenOffer()
	{
		Instantiate(Resources.Load<GameObject>(OFFER_MENU_PATH));
	}
}
