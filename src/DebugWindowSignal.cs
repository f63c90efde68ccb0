/*
 * Renders one registry entry: assigning signalData rebuilds a header and one indented row per
 * callback, and leaves offsetY as the extra height those rows take.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugWindowSignal : MonoBehaviour
{
	private StationSignalDebugData _signalData;

	public float offsetY;

	public StationSignalDebugData signalData
	{
		get
		{
			return _signalData;
		}
		set
		{
			_signalData = value;
			RefreshWindow();
		}
	}
	
	public Text mainText;
	public GameObject debugTextCallback;
	
	void RefreshWindow()
	{
		mainText.text = "Signal | From: " + _signalData.className + ":" + _signalData.classLine;

		if (_signalData.callbackDebug.Count > 0)
		{
			offsetY = GetComponent<RectTransform>().sizeDelta.y;
		}
		
		for (int i = 0; i < _signalData.callbackDebug.Count; i++)
		{
			StationSignalCallbackDebugData cBack = _signalData.callbackDebug[i];
			
			GameObject wGo = Instantiate(debugTextCallback, transform);
			
			RectTransform rect = wGo.GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(0.0f, -offsetY);

			// Each row's height is added except the last. With its own height 30 and three rows 20
			// high, the rows sit at -30, -50 and -70, and offsetY ends at 70.
			offsetY += rect.sizeDelta.y * (i == _signalData.callbackDebug.Count - 1 ? 0.0f : 1.0f );
			
			Text t = wGo.GetComponent<Text>();
			t.text = "\tCallback | From: " + cBack.className + ":" + cBack.classLine;
		}
	}
}
