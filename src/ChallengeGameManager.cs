/*
 * Tracks the outcome of one challenge wave. Callers assign unitsExpired and playerLives, and each
 * assignment runs CheckGameCondition. That ends the wave with SetVictory or SetDefeat once lives
 * reach zero or the expired count reaches waveTotalUnits. waveFinished then latches, so later
 * assignments change nothing, and onGameEnd fires once at that moment. The manager registers
 * itself with StationInjector in Awake and removes itself in OnDestroy, so other components can
 * resolve it while it exists. Victory waits two seconds, may show an interstitial, and then
 * returns to the main scene; defeat only shows a lose canvas.
 */
#pragma warning disable 0618
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChallengeGameManager : MonoBehaviour
{

    /// <summary>
    /// This PlayerPrefs key backs invertInput, so the setting persists between sessions.
    /// </summary>
    public const string INVERT_INPUT_KEY = "ChallengeInvertInput";

    /// <summary>
    /// SetVictory and SetDefeat set this, and CheckGameCondition skips all further checks once it
    /// is set; StartWave does not clear it.
    /// </summary>
    [HideInInspector]
    public bool waveFinished = false;
    [HideInInspector]
    public int waveTotalUnits;

    AudioSource audioSource;
    public SoundPool victorySound;
    public SoundPool lossSound;

    private int _unitsExpired;
    private int _playerLives;

    TavernController tavernController = null;
    ChallengeUIController challengeUIController = null;
    MusicController musicController = null;
    StationEngine stationEngine;
    StationEngineAds stationEngineAds;
    StationEngineFirebase stationEngineFirebase;
    RateServerRetriever rateServerRetriever;

    public StationSignal onUnitExpired = new StationSignal();
    public StationSignal onGameEnd = new StationSignal();

    /// <summary>
    /// The default of 1 means input is inverted until the player turns it off.
    /// </summary>
    public static bool invertInput {
        get
        {
            return PlayerPrefs.GetInt(INVERT_INPUT_KEY, 1) == 1;
        }
        set {
            PlayerPrefs.SetInt(INVERT_INPUT_KEY, value ? 1 : 0);
        }
    }

    public int unitsExpired
    {
        get
        {
			return _unitsExpired;
        }
        set 
        {
            // The listeners of onUnitExpired see the new count before the wave can end, so the
            // tutorial reacts to expiries before any victory check runs.
            _unitsExpired = value;
            onUnitExpired.Dispatch();
            CheckGameCondition();
        }
    }

    public int playerLives
    {
        get
        {
            return _playerLives;
        }
        set
        {
            // Negative values are clamped to zero; for example, assigning -2 stores 0, which
            // CheckGameCondition treats as defeat.
            _playerLives = Mathf.Max(value, 0);
            // The UI controller is resolved only in Start, so an assignment made before then skips
            // the refresh.
            if (challengeUIController != null)
            {
                challengeUIController.UpdateLifeSlots();
            }
            CheckGameCondition();
        }
    }

    bool haveAllUnitsExpired
    {
        get
        {
            // The check uses >= so that overshooting still counts. If StartWave has not been
            // called, waveTotalUnits is 0, so any check with lives left ends in victory.
            return unitsExpired >= waveTotalUnits;
        }
    }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        tavernController = StationInjector.the.InjectInstance<TavernController>();
        musicController = StationInjector.the.InjectInstance<MusicController>();
        stationEngine = StationInjector.the.InjectInstance<StationEngine>();
        stationEngineAds = StationInjector.the.InjectInstance<StationEngineAds>();
        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
        rateServerRetriever = StationInjector.the.InjectInstance<RateServerRetriever>();

		// The backing fields are written directly so that no UI refresh or game-end check runs
		// before the other components exist.
		_playerLives = ConfigPrefsController.challengeLives;

        _unitsExpired = 0;

        StationInjector.the.SetObject(this);
    }

    void Start()
    {
        // This is resolved in Start rather than Awake so that the UI controller's own Awake
        // registration has already run.
        challengeUIController = StationInjector.the.InjectInstance<ChallengeUIController>();
        stationEngineFirebase.SendUniqueAnalitic("firstPlayArcherLevel" + (tavernController.challengeWaveIndex + 1), float.NegativeInfinity);
        // The key holds the 1-based wave index while the challenge is played; victory and LoadMain
        // set it back to 0.
        PlayerPrefs.SetInt("minigameRagequitKey", tavernController.challengeWaveIndex + 1);
    }

    public void StartWave(int waveUnitCount)
    {
        // The count is reset through the field, so neither onUnitExpired nor CheckGameCondition
        // fires here.
        _unitsExpired = 0;
        waveTotalUnits = waveUnitCount;
    }

    public void SetVictory()
    {
        stationEngineFirebase.SendCustomAnalitic("miniGameCompleted", new string[] { "questNumber", "currentWave" }, new string[] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });
        Instantiate<Object>(Resources.Load("Canvas/Message/CanvasWin"));
        // TryShowInterstitial always ends by calling LoadMain, so the win canvas stays visible for
        // two seconds before the scene changes.
        LeanTween.delayedCall(2, TryShowInterstitial);

        tavernController.hasWonDaily = 1;
        tavernController.challengesCompleted++;

        if (PlayerPrefsController.isSfx)
        {
            audioSource.PlayOneShot(victorySound.GetRandomSound(), AudioPrefsController.volumeUI * AudioPrefsController.volumeMaster * victorySound.volumeModifier);
        }

        PlayerPrefs.SetInt("minigameRagequitKey", 0);
        waveFinished = true;
    }

    public void SetDefeat()
    {
        stationEngineFirebase.SendCustomAnalitic("miniGameFail", new string[] { "questNumber", "currentWave" }, new string[] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });
        Instantiate<Object>(Resources.Load("Canvas/Message/CanvasChallengeLose"));

        if (PlayerPrefsController.isSfx)
        {
            audioSource.PlayOneShot(lossSound.GetRandomSound(), AudioPrefsController.volumeUI * AudioPrefsController.volumeMaster * lossSound.volumeModifier);
        }

        waveFinished = true;
    }

    void TryShowInterstitial()
    {
        // An interstitial is shown only under the Android ad model, and only when vipUser is 0; a
        // missing key reads as 0, so that player counts as non-VIP.
        if (PlayerPrefsController.gameAdModel == AdModel.Android)
        {
            stationEngine.PostDebugInfo("SHOULD SHOW INTERSTITIAL");
            if (PlayerPrefs.GetInt("vipUser") == 0)
            {
                stationEngineAds.ShowInterstitial(StationEngineFirebase.AnalyticsAdsPosition.Map);
            }
            else
            {
                stationEngine.PostDebugInfo("NO INTERSTITIAL - USER IS VIP");
            }
        }

        LoadMain();
    }

    public void LoadMain()
    {
        PlayerPrefs.SetInt("minigameRagequitKey", 0);
        musicController.ChangeTrack(MusicBank.MAIN, -1);
        // Without a registered StationEngine, the challenge scene is reloaded through ResetScene
        // instead of loading MainScene.
        if (!StationInjector.the.HasInstance<StationEngine>())
        {
            ResetScene();
        }
        else
        {
            SceneManager.LoadScene("MainScene");
        }
    }

    public void ResetScene()
    {
        // A restart also logs a fresh start event before the challenge scene reloads.
        stationEngineFirebase.SendCustomAnalitic("minigameRestart", new string[] { "questNumber", "currentWave" }, new string[] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });
		stationEngineFirebase.SendCustomAnalitic("miniGameStarted", new string[] { "questNumber", "currentWave" }, new string[] { (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString() });
        SceneManager.LoadScene("DailyMissionScene");
    }
    
    void CheckGameCondition()
    {
        // Victory is tested first. With 1 life and 5 of 5 units expired, the wave is won; with 0
        // lives, it is lost even if every unit has expired.
        if (!waveFinished)
        {
            if (_playerLives > 0 && haveAllUnitsExpired)
            {
                SetVictory();
            }
            else if (_playerLives <= 0)
            {
                SetDefeat();
            }

            // onGameEnd is dispatched only in the call that set waveFinished, because later calls
            // fail the outer check.
            if (waveFinished)
            {
                onGameEnd.Dispatch();
            }
        }
    }

    private void OnDestroy()
    {
        StationInjector.the.RemoveObject<ChallengeGameManager>();
    }
}
