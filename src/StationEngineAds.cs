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
	/// Shows a loaded ad; when none is ready it asks the provider to load one for the next time.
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
		else
		{
			provider.CheckRoutine();
		}
	}
}
