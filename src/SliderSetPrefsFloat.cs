/*
 * On wake, loads a saved float preference into the attached Slider, falling back to defaultValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSetPrefsFloat : MonoBehaviour
{

	public string key = string.Empty;
	public float defaultValue;

	void Awake ()
	{
		Slider slider = GetComponent<Slider>();
		slider.value = PlayerPrefs.GetFloat(key, defaultValue);
	}

}
