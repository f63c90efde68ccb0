using UnityEngine;

/// <summary>
/// Interstitial ads through the Ogury provider; nothing is shown before StationEngine initialises it.
/// </summary>
public class StationEngineAds : AbstractStationEngineComponent
{
	private OguryProvider provider = new OguryProvider();

	void Awake()
	{
		StationInjector.the.SetObject<StationEngineAds>(this);
	}

	public override void Initialize(StationEngine engine)
	{
		base.Initialize(engine);
		provider.Initialize(engine);
	}

	/// <summary>
	/// Shows a loaded ad; then the provider's routine check asks for a fresh one for the next time
	/// (showing uses the ad up), or again when none was ready.
	/// </summary>
	public void ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition position)
	{
		if (status != ComponentStatus.INITIALIZED)
		{
			Debug.Log("NO INTERSTITIAL - ADS NOT INITIALIZED");
			return;
		}

		if (provider.CheckReady())
		{
			provider.ShowInterstitial(position);
		}
		provider.CheckRoutine();
	}
}
