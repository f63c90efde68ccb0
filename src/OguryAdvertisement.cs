/*
 * Wraps the WPresage interstitial calls for Ogury ads. Initialize wires an OguryHandler back to
 * the provider and the engine, then starts a load. The handler's found and not-found callbacks set
 * the provider's loaded flag. CheckRoutine requests again while that flag is false, and
 * ShowInterstitial clears it and reports an impression.
 */
using UnityEngine;
using UnityEngine.UI;
using static StationEngineFirebase;

public class OguryEULAHandler : WPresage.IEulaHandler
{
	public void OnEulaClosed()
	{}

	public void OnEulaFound() 
	{	}

	public void OnEulaNotFound() 
	{	}
}

/// <summary>
/// Callback target given to WPresage; both fields must be set before any callback runs, since every
/// method here uses stationEngine.
/// </summary>
public class OguryHandler : WPresage.IADHandler
{
	public OguryProvider oguryProvider;
	public StationEngine stationEngine;
	
	public void OnAdNotFound ()
	{
		oguryProvider.IsLoaded = false;
		stationEngine.PostDebugInfo("OGURY - onAdNotFound");
	}

	public void OnAdFound ()
	{
		oguryProvider.IsLoaded = true;
		stationEngine.PostDebugInfo("OGURY - onAdFound");
	}

	public void OnAdClosed ()
	{
		stationEngine.PostDebugInfo("OGURY - onAdClosed");
	}

	/// <summary>
	/// The error code is not logged, and isLoaded is left unchanged.
	/// </summary>
	public void OnAdError (int code)
	{
		stationEngine.PostDebugInfo("OGURY - onAdError");
	}

	public void OnAdDisplayed ()
	{
		stationEngine.PostDebugInfo("OGURY - onAdDisplayed");
	}
}

public class OguryProvider
{
	#region Private Members

	private StationEngine stationEngine;
	
	// Tracking ADS
	private AnalyticsAdsPosition lastPosition;
	
	private bool isLoaded;
	private OguryHandler handlerImpl;
	
	#endregion
	
	#region Accessors
	
	public bool IsLoaded {
		get { return isLoaded; }
		set { isLoaded = value; }
	}

	#endregion
	
	#region Methods
	
	public OguryProvider()
	{
	}
	
	
	/// <summary>
	/// Must run before the other methods, which use stationEngine and handlerImpl.
	/// </summary>
	public void Initialize(StationEngine _stationEngine)
	{
		stationEngine = _stationEngine;
		
		WPresage.Initialize();
		
		this.handlerImpl = new OguryHandler();
		this.handlerImpl.oguryProvider = this;
		this.handlerImpl.stationEngine = stationEngine;
		
		RequestInterstitial();
	}

	public bool CheckReady()
	{
		return this.isLoaded;
	}
	
	public void CheckRoutine()
	{
		bool isReady = CheckReady();
		if(isReady == false)
		{
			RequestInterstitial();
		}

		stationEngine.PostDebugInfo("OGURY - Routine check: " + isReady.ToString());
	}

	public void RequestInterstitial()
	{
		WPresage.LoadInterstitial(this.handlerImpl);
	}
	
	public void ShowInterstitial(AnalyticsAdsPosition _position)
	{
		stationEngine.PostDebugInfo("OGURY INTERSTITIAL - Showing Interstitial");
		
		WPresage.ShowInterstitial(this.handlerImpl);
		
		// Clearing the flag makes the next CheckRoutine request a new interstitial; the impression
		// is sent without checking isLoaded.
		this.isLoaded = false;
		this.lastPosition = _position;
		
		stationEngine.SendAnalyticAd (AnalyticsAdsType.Interstitial, AnalyticsAdsAction.Impression, lastPosition, AnalyticsAdsProvider.Ogury);
	}

	#endregion
}
