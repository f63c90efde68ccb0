// Plain stand-in for an outside service: Firebase analytics. Here every event is only logged, as one
// Debug.Log line "[Analytics] event key=value ...". It also holds the analytics enums of the ads.
using System.Globalization;
using System.Text;
using UnityEngine;

public class StationEngineFirebase : MonoBehaviour
{
	public enum AnalyticsAdsPosition { Map, Castle, Battle }
	public enum AnalyticsAdsType { Interstitial, RewardedVideo }
	public enum AnalyticsAdsAction { Impression, Click }
	public enum AnalyticsAdsProvider { Ogury }

	void Awake()
	{
		StationInjector.the.SetObject<StationEngineFirebase>(this);
	}

	public void SendCustomAnalitic(string eventName, string[] keys, string[] values)
	{
		StringBuilder line = new StringBuilder("[Analytics] " + eventName);
		for (int i = 0; i < keys.Length; i++)
		{
			line.Append(" " + keys[i] + "=" + (i < values.Length ? values[i] : ""));
		}
		Debug.Log(line.ToString());
	}

	public void SendUniqueAnalitic(string eventName, float value)
	{
		SendCustomAnalitic(eventName, new string[] { "value" }, new string[] { value.ToString(CultureInfo.InvariantCulture) });
	}

	public void SendAnalyticOfferDesignEvent(string eventName, float value)
	{
		SendUniqueAnalitic(eventName, value);
	}

	public void SendAnalyticAd(AnalyticsAdsType type, AnalyticsAdsAction action, AnalyticsAdsPosition position, AnalyticsAdsProvider provider)
	{
		SendCustomAnalitic("ad", new string[] { "type", "action", "position", "provider" }, new string[] { type.ToString(), action.ToString(), position.ToString(), provider.ToString() });
	}
}
