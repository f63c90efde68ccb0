using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main screen's interface: gems counter, store and layers.
/// </summary>
public class UIController : MonoBehaviour
{
	private const string STORE_PATH = "UI/WindowStore/CanvasStore";

	public Text textGems;

	private int shownGems;
	private UILayersController uiLayersController;

	void Awake()
	{
		StationInjector.the.SetObject<UIController>(this);
	}

	void Start()
	{
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		UpdateUIGems(false);
	}

	/// <summary>
	/// With animate, the counter runs from the shown value up or down to the saved gems.
	/// </summary>
	public void UpdateUIGems(bool animate)
	{
		int gems = PlayerPrefsController.playerGems;
		LeanTween.cancel(textGems.gameObject);
		if (animate)
		{
			LeanTween.value(textGems.gameObject, shownGems, gems, 0.5f).setOnUpdate((float val) => ShowGems(Mathf.RoundToInt(val))).setIgnoreTimeScale(true);
		}
		else
		{
			ShowGems(gems);
		}
	}

	private void ShowGems(int gems)
	{
		shownGems = gems;
		textGems.text = gems.ToString("###,###,##0");
	}

	/// <summary>
	/// Back on the castle view, the offer button hidden when the window opened shows again.
	/// </summary>
	public void BackFromUpgradeWindow()
	{
		OfferController offerController = StationInjector.the.InjectInstance<OfferController>();
		if (offerController != null)
		{
			offerController.UnhidePopup();
		}
	}

	public void CloseAllLayers()
	{
		uiLayersController.CloseAllLayers();
	}

	/// <summary>
	/// Opens the store on the given StoreMenuPanels panel.
	/// </summary>
	public void ButtonPressStore(int panel)
	{
		GameObject store = Instantiate(Resources.Load<GameObject>(STORE_PATH));
		store.GetComponent<UIStoreMenu>().ButtonPanel(panel);
	}
}
