using UnityEngine;

/// <summary>
/// Tells the interface about the device's screen.
/// </summary>
public class UIAdapter
{
	public static UIAdapter instance = new UIAdapter();

	/// <summary>
	/// iPhone X class screens are 19.5:9 (about 2.17); other phones are at most 18:9 (2.0).
	/// </summary>
	public bool IsIPhoneX()
	{
		float longSide = Mathf.Max(Screen.width, Screen.height);
		float shortSide = Mathf.Min(Screen.width, Screen.height);
		return shortSide > 0 && longSide / shortSide > 2.1f;
	}
}
