using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirms buying a store chest; the purchase spends the gems and opens the chest.
/// </summary>
public class UIWindowStoreChest : MonoBehaviour
{
	private const string CHEST_PATH = "Canvas/Chest/CanvasChest";

	public Text textPrice;

	private SfxUIController sfxUIController;
	private UILayersController uiLayersController;
	private int chestIndex;

	public void Initialize(UIStoreMenu uiStoreMenu, SfxUIController sfxUIController, int chestIndex)
	{
		this.sfxUIController = sfxUIController;
		this.chestIndex = chestIndex;
		textPrice.text = ConfigPrefsController.storePriceChest[chestIndex].ToString("###,###,##0");

		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		uiLayersController.AddLayer(gameObject, false);
	}

	public void ButtonBuy()
	{
		int price = ConfigPrefsController.storePriceChest[chestIndex];
		if (PlayerPrefsController.playerGems < price)
		{
			return;
		}

		sfxUIController.PlaySound(SfxUI.ClickBuy);
		PlayerPrefsController.playerGems -= price;
		AnaliticConstants.SendSpendHardAnalitic("Store Chest", price);
		StationInjector.the.InjectInstance<UIController>().UpdateUIGems(false);
		// This window's layer goes first, so the chest opens on top of the store.
		uiLayersController.CloseLastLayer(true);

		ChestController chest = Instantiate(Resources.Load<GameObject>(CHEST_PATH)).GetComponent<ChestController>();
		chest.chestGrade = (ChestGrade)chestIndex;
		chest.Initialize();
	}

	public void ButtonClose()
	{
		sfxUIController.PlaySound(SfxUI.ClickClose);
		uiLayersController.CloseLastLayer(true);
	}
}
