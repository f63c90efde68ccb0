/*
 * Toggles the target's active state, and survives scene loads, when exactly gestureTouchCount
 * fingers press and hold still. The press arms when the last touch begins, and it fires once touch
 * 0 has stayed stationary longer than showPressTime in unscaled seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugEnableDisable : MonoBehaviour
{
	public GameObject target;
	public int gestureTouchCount = 2;
	public float showPressTime = 0.5f;
	public KeyCode desktopKey;

	private bool gestureStarted;
	private float gestureLength;
		
	void Awake() 
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		bool gestureDone = isGestureDone();

		if(gestureDone)
		{
			target.SetActive(!target.activeSelf);
		}
	}
	
	bool isGestureDone()
	{
		bool ret = false;
		if (Input.touchCount != gestureTouchCount)
		{
			gestureLength = 0;
			gestureStarted = false;
		}
		else if (Input.touchCount == gestureTouchCount)
		{
			Touch touch1 = Input.GetTouch(gestureTouchCount-1);
			
			if (touch1.phase == TouchPhase.Began)
			{
				gestureStarted = true;
			}

			if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
			{
				gestureLength = 0;	
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Stationary)
			{
				gestureLength += Time.unscaledDeltaTime;
			}
		}

		// Firing disarms the press, so holding on toggles only once; at 0.5 s and 60 fps it fires
		// after about 31 stationary frames.
		ret = gestureStarted && gestureLength > showPressTime;

		if ((gestureStarted) && ret)
		{
			gestureStarted = false;
		}
		
		return ret;
	}
}
