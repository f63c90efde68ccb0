/*
 * Confirmation window that resets the player's XP for gems. Awake prices the reset from the stored
 * level, disables reset when gems fall short and registers the window as a UI layer; cancel,
 * Escape and reset all close that layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowResetXP : MonoBehaviour
{
	public Button buttonReset;
	public Text textPrice;
	private int priceForReset;
	private UIGeneralTechnology uiGeneralTechnology;
	private UILayersController uiLayersController;

	private void Awake()
	{
		uiGeneralTechnology = StationInjector.the.InjectInstance<UIGeneralTechnology>();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		int level = Mathf.Clamp(PlayerPrefs.GetInt("playerLevel"), 0, 10);
		// A stored level of 12 clamps to 10, so the price is ten times the per-level cost,
		// truncated to an int.
		priceForReset = (int)(level * ConfigPrefsController.generalResetCostPerLevel);
		textPrice.text = priceForReset.ToString("###,###,##0");
		buttonReset.interactable = (PlayerPrefsController.playerGems >= priceForReset);
		uiLayersController.AddLayer(base.gameObject, false);
	}

	public void ButtonPressCancel()
	{
		CloseWindow();
	}

	public void ButtonPressReset()
	{
		// The window closes first, then the gems are charged and the technology window is
		// refreshed.
		CloseWindow();
		PlayerPrefsController.ResetXP(priceForReset);
		uiGeneralTechnology.UpdateWindow();
	}

	private void CloseWindow()
	{
		uiLayersController.CloseLastLayer(true);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ButtonPressCancel();
		}
	}
}
