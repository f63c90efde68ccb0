using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The general's technology window, showing the XP put into technologies.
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
	}
}
