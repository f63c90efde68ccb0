using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives on the kept Global object with the service components. Once Play Games sign-in succeeds,
/// or the player has accepted to go on without it, the components are initialised.
/// </summary>
public class StationEngine : MonoBehaviour
{
	private const string GPG_ERROR_PATH = "UI/CanvasGPGError";

	private StationEngineFirebase stationEngineFirebase;

	void Awake()
	{
		StationInjector.the.SetObject<StationEngine>(this);
	}

	void Start()
	{
		TryGPGConnection(true);
	}

	public void PostDebugInfo(string info)
	{
		Debug.Log(info);
	}

	/// <summary>
	/// A failed sign-in shows the UIGPGError prompt (retry or continue) unless its warning was passed.
	/// </summary>
	public void TryGPGConnection(bool firstAttempt)
	{
		Social.localUser.Authenticate((bool success) =>
		{
			PostDebugInfo("GPG CONNECTION " + (firstAttempt ? "" : "RETRY ") + (success ? "SUCCEEDED" : "FAILED"));
			if (success || PlayerPrefsController.gpgWarningPassed)
			{
				InitializeComponents();
			}
			else
			{
				Instantiate(Resources.Load<GameObject>(GPG_ERROR_PATH));
			}
		});
	}

	/// <summary>
	/// Initialises every engine component on this object, and the ads component, once each.
	/// </summary>
	public void InitializeComponents()
	{
		List<AbstractStationEngineComponent> components = new List<AbstractStationEngineComponent>(GetComponents<AbstractStationEngineComponent>());
		StationEngineAds ads = StationInjector.the.InjectInstance<StationEngineAds>();
		if (ads != null && !components.Contains(ads))
		{
			components.Add(ads);
		}

		foreach (AbstractStationEngineComponent component in components)
		{
			if (component.status != AbstractStationEngineComponent.ComponentStatus.INITIALIZED)
			{
				component.Initialize(this);
			}
		}
	}

	public void SendAnalyticAd(StationEngineFirebase.AnalyticsAdsType type, StationEngineFirebase.AnalyticsAdsAction action, StationEngineFirebase.AnalyticsAdsPosition position, StationEngineFirebase.AnalyticsAdsProvider provider)
	{
		if (stationEngineFirebase == null)
		{
			stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
		}
		stationEngineFirebase.SendAnalyticAd(type, action, position, provider);
	}
}
