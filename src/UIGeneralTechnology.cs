using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The general's technology window, showing the XP put into technologies; an update also refreshes the
/// gems counter, which a reset spends.
/// </summary>
public class UIGeneralTechnology : MonoBehaviour
{
	public Text textXP;

	void Awake()
	{
		StationInjector.the.SetObject<UIGeneralTechnology>(this);
	}

	void Start()
	{
		UpdateWindow();
	}

	public void UpdateWindow()
	{
		textXP.text = PlayerPrefsController.generalTechnologyXP.ToString("###,###,##0");
		StationInjector.the.InjectInstance<UIController>().UpdateUIGems(false);
	}
}
