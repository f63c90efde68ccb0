/*
 * Shows chest prices in a store panel and handles the chest buy buttons. Initialize must run
 * first: it stores the store menu and sound controller and fills in the prices. A buy click opens
 * a chest purchase window if the player has enough gems, otherwise it switches the store to the
 * gems panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStoreChests : MonoBehaviour
{
    public Text[] textPriceChest;
    private UIStoreMenu uiStoreMenu;
    private SfxUIController sfxUIController;

    public void Initialize(UIStoreMenu uiStoreMenu, SfxUIController sfxUIController)
    {
        this.uiStoreMenu = uiStoreMenu;
        this.sfxUIController = sfxUIController;

        UpdatePanel();
    }

    public void ButtonBuyChest(int chestIndex)
    {
        sfxUIController.PlaySound(SfxUI.ClickDefault);

        // The check uses >=, so a gem balance exactly equal to the price is enough.
        if (PlayerPrefsController.playerGems >= ConfigPrefsController.storePriceChest[chestIndex])
        {
            GameObject o = Instantiate(Resources.Load<GameObject>("UI/WindowStore/CanvasStoreBuyChest"));
            UIWindowStoreChest scriptUi = o.GetComponent<UIWindowStoreChest>();
            scriptUi.Initialize(uiStoreMenu, sfxUIController, chestIndex);
        }
        else
        {
            uiStoreMenu.ButtonPanel((int)StoreMenuPanels.Gems);
        }
    }

    public void UpdatePanel()
    {
        for (int i = 0; i < textPriceChest.Length; i++)
        {
            // Each label takes the price at the same index, so storePriceChest must have at least
            // as many entries as textPriceChest; 1500 shows as "1,500" where the culture groups
            // digits with commas.
            textPriceChest[i].text = ConfigPrefsController.storePriceChest[i].ToString("###,###,##0");
        }
    }
}
