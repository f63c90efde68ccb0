/*
 * Keeps a static registry of signals and their callbacks, each tagged with the class and line it
 * came from, and shows it as a stack of windows in a persistent debug panel. Signals append
 * entries and raise dirty; Update rebuilds every window when needed, and a vertical multi-finger
 * swipe toggles the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public struct StationSignalCallbackDebugData
{
	public object signal;
	public object callback;
	public string className;
	public int classLine;
	
	public StationSignalCallbackDebugData(StationSignal signal, object callback, string className, int classLine)
	{
		this.signal = signal;
		this.callback = callback;
		this.className = className;
		this.classLine = classLine;
	}
}

public struct StationSignalDebugData
{
	public object signal;
	public string className;
	public int classLine;

	/// <summary>
	/// List is a reference type, so every copy of this struct shares one callback list; entries
	/// added through a signal's own copy also appear in the registry entry.
	/// </summary>
	public List<StationSignalCallbackDebugData> callbackDebug;

	public StationSignalDebugData(object signal, string className, int classLine)
	{
		this.signal = signal;
		this.className = className;
		this.classLine = classLine;
		this.callbackDebug = new List<StationSignalCallbackDebugData>();
	}
}


public class DebugStationSignal : MonoBehaviour
{
	public static bool dirty = true;
	public static int activeSignalsLength = 0;
	public static List<StationSignalDebugData> dataActiveSignals = new List<StationSignalDebugData>();

	public GameObject mainWindow;
	public GameObject signalWindowPrefab;

	public RectTransform content;

	private GameObject[] signalWindows = new GameObject[0];
	
	public float gestureDistance = 100.0f;
	public int fingerCountTouch = 3;
	private float gestureLength;
	private bool gestureAlreadyDone;

	void Awake()
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}
	
	void Update()
	{
		bool gestureDone = isGestureDone();

		if (gestureDone)
		{
			mainWindow.SetActive(!mainWindow.activeSelf);
		}

		// The count check also catches signals registered without raising dirty, as the
		// StationSignal constructor does.
		if (dirty || dataActiveSignals.Count != activeSignalsLength)
		{
			RefreshWindow();
			dirty = false;
		}
	}

	bool isGestureDone()
	{
		if (Input.touches.Length != fingerCountTouch)
		{
			gestureLength = 0.0f;
		}
		else if (Input.touches.Length == fingerCountTouch)
		{
			// Vertical movement of all fingers is summed into one distance; three fingers each
			// moving 40 units in a frame add 120, which passes the default 100.
			for (int i = 0; i < Input.touches.Length; i++)
			{
				if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
				{
					gestureLength = 0;
					gestureAlreadyDone = false;
				}
				else if(Input.touches[i].phase == TouchPhase.Moved)
				{
					gestureLength += Mathf.Abs(Input.touches[i].deltaPosition.y);
				}
			}
		}

		bool ret = (!gestureAlreadyDone && gestureLength > gestureDistance);
		// The latch limits the toggle to one per swipe until a finger ends or is cancelled while
		// fingerCountTouch touches are down.
		gestureAlreadyDone = ret || gestureAlreadyDone ;

		return ret;
	}

	void RefreshWindow()
	{
		DestroyAllWindows();
		CreateWindows();
		activeSignalsLength = dataActiveSignals.Count;
	}

	void DestroyAllWindows()
	{
		for (int i = 0; i < signalWindows.Length; i++)
		{
			Destroy(signalWindows[i]);
		}
	}

	void CreateWindows()
	{
		Vector2 totalSize = new Vector2(0.0f, 0.0f);

		signalWindows = new GameObject[dataActiveSignals.Count];

		for (int i = 0 ; i < dataActiveSignals.Count ; i++)
		{
			GameObject wGo = Instantiate(signalWindowPrefab, content.transform);
			signalWindows[i] = wGo;

			RectTransform rect = wGo.GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2(0.0f, -totalSize.y);

			Text text = wGo.GetComponentInChildren<Text>();
			CharacterInfo ci;
			text.font.GetCharacterInfo('D', out ci);

			DebugWindowSignal window = wGo.GetComponent<DebugWindowSignal>();
			window.signalData = dataActiveSignals[i];
			
			// Width is estimated as the glyph width of 'D' times the text length, read after
			// signalData is assigned; height stacks each window's own height plus its offsetY.
			totalSize.x = Mathf.Max(totalSize.x, ci.glyphWidth * text.text.Length);
			totalSize.y += rect.sizeDelta.y + window.offsetY;
		}

		content.sizeDelta = new Vector2(totalSize.x, totalSize.y);
	}
}
