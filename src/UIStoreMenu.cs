using UnityEngine;

public enum StoreMenuPanels
{
	Gems,
	Chests
}

/// <summary>
/// The store window: one panel per StoreMenuPanels value, shown one at a time.
/// </summary>
public class UIStoreMenu : MonoBehaviour
{
	public GameObject[] panels = new GameObject[0];
	public UIStoreChests storeChests;

	private UILayersController uiLayersController;
	private SfxUIController sfxUIController;

	void Awake()
	{
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		sfxUIController = StationInjector.the.InjectInstance<SfxUIController>();
		storeChests.Initialize(this, sfxUIController);
		uiLayersController.AddLayer(gameObject, false);
	}

	public void ButtonPanel(int panel)
	{
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i].SetActive(i == panel);
		}
	}

	public void ButtonClose()
	{
		sfxUIController.PlaySound(SfxUI.ClickClose);
		uiLayersController.CloseLastLayer(true);
	}
}
