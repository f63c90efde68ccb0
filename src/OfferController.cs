/*
 * Runs a timed in-app purchase offer: it decides when an offer may appear, spawns its popup,
 * counts its remaining time down each frame and ends it. The remaining seconds are written to
 * PlayerPrefs under "offerTimeLeft" on every frame, so Awake can resume an offer that was still
 * running, with offerActive derived from that time. TryShowOffer gates CreateOfferInstance, while
 * EndOffer restarts the "offerWave" countdown that UpdateOfferCounter lowers by one per call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using System;

public class OfferController : MonoBehaviour {

	[HideInInspector] public bool isShowing = false;
	[HideInInspector] public bool offerActive = false;
	[HideInInspector] public bool isShowingRate = false;
	[HideInInspector] public float timeLeft;
	[HideInInspector] public int offerToShow = 0;
	[HideInInspector] public int gemsToGive;
	[HideInInspector] public int xpToGive;
	[HideInInspector] public int goldToGive;
	[HideInInspector] public GameObject offerPopup;
	UIShowOfferController offerUI;
	[HideInInspector] public UIOfferMenuController offerMenu;

	StationEngine 					stationEngine;
	StationEngineIAP 				stationEngineIAP;
	StationEngineFirebase 			stationEngineFirebase;

	public bool offerEnded{
		get {
			return !offerActive;
		}
	}

	public bool shouldWarnOffer{
		get {
			// Also true once the timer reaches zero or goes negative.
			return timeLeft <= 20f;
		}
	}

	public static int currentOfferIndex{
		get {
			return PlayerPrefs.GetInt( "iapIndex", 0 );
		}
	}

	void Awake(){
		stationEngine = StationInjector.the.InjectInstance<StationEngine> ();
		stationEngineIAP = StationInjector.the.InjectInstance<StationEngineIAP> ();
		stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase> ();

		timeLeft = PlayerPrefs.GetFloat ("offerTimeLeft", 0);
		offerActive = timeLeft > 0;

		CalculateOfferRewards ();
		StationInjector.the.SetObject<OfferController> (this);
	}

	void Update(){
		UpdateOffer ();

	}

	void CalculateOfferRewards(){
		int index = PlayerPrefs.GetInt ("offerIndex");
		float ratio = UnityEngine.Random.Range (ConfigPrefsController.offerRatioMin, ConfigPrefsController.offerRatioMax);
		int goldMagicNumber = ConfigPrefsController.goldMagicNumber * PlayerPrefsController.offerWave;
		int playerPrefsOfferRatio = 0;
		// The stored ratio is reused only while an offer is active, so a resumed offer keeps its
		// rewards. Otherwise a new random ratio is rounded up.
		if(offerActive && PlayerPrefs.HasKey ("currentOfferRatio")){
			playerPrefsOfferRatio = PlayerPrefs.GetInt ("currentOfferRatio");
		}else{
			playerPrefsOfferRatio = Mathf.CeilToInt (ratio);
		}
		float offerRatio = playerPrefsOfferRatio;
		float offerRatioAsPercentage = offerRatio / 100;

		// Throws if the stored "offerIndex" is outside offerGemsReward. A missing key reads as 0.
		gemsToGive = ConfigPrefsController.offerGemsReward [index];
		// For example, 100 gems with a ratio of 25 (0.25) and a gold multiplier product of 10
		// gives ceil(100 * 0.25 * 10) = 250 gold.
		goldToGive = Mathf.CeilToInt(gemsToGive * offerRatioAsPercentage * goldMagicNumber);
		xpToGive = Mathf.CeilToInt (gemsToGive * offerRatioAsPercentage / ConfigPrefsController.gemsToXP);
		PlayerPrefsController.offerRatio = playerPrefsOfferRatio;
	}

	public void EndOffer(){
		// The countdown is reset only once it has run out, which blocks IsAvailable until
		// UpdateOfferCounter brings it back to zero.
		if(PlayerPrefs.GetInt("offerWave") <= 0){
			PlayerPrefs.SetInt("offerWave", ConfigPrefsController.offerWaveFlag);
		}

		if(offerMenu != null){
			offerMenu.CloseWindow ();
		}
		timeLeft = 0;
		PlayerPrefs.SetFloat ("offerTimeLeft", timeLeft);
		PlayerPrefs.Save ();
		PlayerPrefsController.openOffer = false;
		isShowing = false;
		offerActive = false;
		HidePopup ();
	}

	public bool IsAvailable(){
		// Needs no popup or rating prompt on screen, a high enough wave, a finished countdown, the
		// battle or map scene, and existing offers.
		return !isShowing && !isShowingRate && (PlayerPrefs.GetInt("playerWave") >= ConfigPrefsController.offerMinWave)
			&& PlayerPrefs.GetInt("offerWave") <= 0  && ( MainController.worldScreen == WorldScreen.Battle || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MapScene"))
			&& StationEngineIAP.offersExist;
	}

	public void TryShowOffer(){

		if (IsAvailable () && PlayerPrefs.GetInt("tutorialStep_27",0) == 1) {
			CreateOfferInstance ();
		}
	}

	public void CreateOfferInstance(){		
		
		// A new offer resets the timer and picks a variant. An already active offer keeps its time
		// and reuses the last variant.
		if (!offerActive) {
			PlayerPrefs.SetFloat ("offerTimeLeft", ConfigPrefsController.offerDuration);

			stationEngineFirebase.SendCustomAnalitic ("displayOffer", new string[]{"currentWave", "iapID"}, new string[]{PlayerPrefsController.playerWave.ToString(), stationEngineIAP.GetOfferID(currentOfferIndex)});

			PlayerPrefs.SetInt ("offerIndex", currentOfferIndex);
			PlayerPrefsController.offerWave = PlayerPrefsController.playerWave;

			// Alternates the variants. Going from 0 to 1 happens only below level 165, and any
			// other case leaves offerToShow unchanged.
			if (PlayerPrefs.GetInt ("lastOffer") == 0 && PlayerPrefsController.playerLevel < 165) {
				offerToShow = 1;
			} else if (PlayerPrefs.GetInt ("lastOffer") == 1) {
				offerToShow = 0;
			}

			stationEngineFirebase.SendAnalyticOfferDesignEvent ("OfferShow", 0f);

		} else {
			offerToShow = PlayerPrefs.GetInt ("lastOffer");
		}
		CalculateOfferRewards ();

		offerPopup = Instantiate(Resources.Load ("Canvas/CanvasShowOffer")) as GameObject;
		offerUI = offerPopup.GetComponent<UIShowOfferController>();
		offerUI.Initialize(offerToShow);

		PlayerPrefs.SetInt("lastOffer", offerToShow);
		PlayerPrefs.Save ();

		isShowing = true;
		offerActive = true;

		// Reads back the value written above for a new offer, or the saved time when resuming.
		timeLeft = PlayerPrefs.GetFloat("offerTimeLeft", ConfigPrefsController.offerDuration);

	}

	public void DestroyPopup(){
		if(offerPopup != null ){
			Destroy (offerPopup);
		}
	}

	public void HidePopup(){
		if(offerPopup != null ){
			// Only hides the button; offerUI is set by CreateOfferInstance.
			offerUI.HideButton ();
		}
	}

	public void UnhidePopup(){
		if(offerPopup != null && offerActive){
			offerUI.UnhideButton ();
		}
	}

	public void UpdateOffer(){
		if (offerActive) {
			// Uses unscaled time, so pausing or changing Time.timeScale does not stop the
			// countdown.
			timeLeft -= Time.unscaledDeltaTime;
			PlayerPrefs.SetFloat ("offerTimeLeft", timeLeft);
			if (timeLeft <= 0) {
				EndOffer ();
			}
		}
	}

	public void UpdateOfferCounter(){
		if (PlayerPrefs.GetInt ("offerWave") > 0) {
			PlayerPrefs.SetInt ("offerWave", PlayerPrefs.GetInt("offerWave") - 1);
		}

		stationEngine.PostDebugInfo("WAVES UNTIL OFFER: " + PlayerPrefsController.offerWaveCounter);
	}

	public string FormatTimer(){
		TimeSpan time = TimeSpan.FromSeconds (timeLeft);
		// Days are dropped, so a timer of 25 hours shows as 01:00:00.
		string str = string.Format ("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
		return str;
	}

}
