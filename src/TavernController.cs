/*
 * Keeps the tavern's daily-challenge progress in PlayerPrefs and decides which challenge is
 * active. Awake hooks the time manager's save to notification scheduling and the tavern timer's
 * finish to OnFinish, then registers this instance with the injector. Start, if the tavern is
 * unlocked, refreshes the pool of settable challenges and either rolls a new one or restores the
 * saved index. Gem and hero rewards are derived from weekliesCompleted and dailiesCompleted, which
 * TavernUIController advances when a reward is claimed.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class TavernController : MonoBehaviour {

	/// <summary>
	/// Dispatched from OnChallengeCompleted, after the analytics event is sent and moveToIcon is
	/// set.
	/// </summary>
	public StationSignal challengeCompleted = new StationSignal(); // la oreja esta (UIController)

	public AbstractChallengeCondition[] challenges;
	public AbstractChallengeCondition[] GetChallenges{ get {return challenges;} }
	public AbstractChallengeCondition challengeSelected;
	/// <summary>
	/// When this is the selected challenge and can no longer be set, TryRestoreChallenge takes the
	/// legacy path and falls back to challenge 0.
	/// </summary>
	[SerializeField]private AbstractChallengeCondition citiesChallenge;

	public StationTimer tavernTimer;
	public TavernUIIcon tavernUIIcon;// dummy

	#region Prefs
	/// <summary>
	/// Set and cleared inside TryRestoreChallenge, so it only steers the single RestoreChallenge
	/// call made there.
	/// </summary>
	private bool hasLegacyIndex = false;
	public const string LEGACY_currentChallengeKey = "currentChallenge";
	public const string currentChallengeKey = "fixedCurrentChallenge";
	public const string hasWonDailyKey = "hasWonDaily";
	public const string hasClaimedRewardKey = "hasClaimedReward";
	public const string dailiesCompletedKey = "dailiesCompleted";
	public const string currentChallengeWaveKey = "currentChallengeWave";
	public const string challengesCompletedKey = "challengesCompleted";
	public const string challengeActiveKey = "challengeActive";
	public const string weekliesCompletedKey = "weekliesCompleted";
	public const string firstTimeKey = "firstTime";	
	public const string newMissionKey = "newMission";
	public const string tavernNotificationKey = "tavernNotification";
	public const string timerKey = "DailyChallengeTimer";
	#endregion
	public const string MOVE_TO_ICON = "ChallengeMoveToIcon";
	public bool moveToIcon
	{
		// Reads true when the stored flag is 1 or when the daily is won but not claimed; the
		// setter only writes the flag, so assigning false still reads true in that second case.
		get { return (PlayerPrefs.GetInt(MOVE_TO_ICON, 0) == 1) || (CheckDailyCompleted() && !CheckClaimedReward()); }
		set { PlayerPrefs.SetInt(MOVE_TO_ICON, value ? 1 : 0); }
	}

	#region Cache Values

	#region Local notifications
	private StationTimeManager stationTimeManager;
	private StationEngineLocalNotifications stationEngineLocalNotifications;
	private const int TAVERN_NOTIFICATION_ID = 1;
	#endregion
	private StationEngineFirebase stationEngineFirebase;

	#endregion

	public int tavernNotification
	{
		get { return PlayerPrefs.GetInt(tavernNotificationKey, 1); }
		set { PlayerPrefs.SetInt(tavernNotificationKey, value); }
	}
	public int challengesCompleted
	{
		get { return PlayerPrefs.GetInt(challengesCompletedKey, 0); }
		set { PlayerPrefs.SetInt(challengesCompletedKey, value); }
	}

	public int challengeActive 
	{
		get { return PlayerPrefs.GetInt(challengeActiveKey, 0); }
		set { PlayerPrefs.SetInt(challengeActiveKey, value); }
	}

	/// <summary>
	/// Static, so the pool is shared by all instances and kept across scene loads;
	/// SetAvailableChallenges only adds and removes entries and never clears it.
	/// </summary>
	static List<AbstractChallengeCondition> availableChallenges = new List<AbstractChallengeCondition>();

	public int LEGACY_currentChallenge
	{
		get { return PlayerPrefs.GetInt(LEGACY_currentChallengeKey, -1); }
		set { PlayerPrefs.SetInt(LEGACY_currentChallengeKey, value); }
	}

	public int currentChallenge
	{
		get { return PlayerPrefs.GetInt(currentChallengeKey, -1); }
		set { PlayerPrefs.SetInt(currentChallengeKey, value); }
	}

//------
	public int hasWonDaily
	{
	   get { return PlayerPrefs.GetInt(hasWonDailyKey, 0); }
	   set { PlayerPrefs.SetInt(hasWonDailyKey, value); }
	}

	public int hasClaimedReward
	{
		get { return PlayerPrefs.GetInt(hasClaimedRewardKey, 0); }
		set { PlayerPrefs.SetInt(hasClaimedRewardKey, value); }
	}

	public int firstTime
	{
		get { return PlayerPrefs.GetInt(firstTimeKey, 0); }
		set { PlayerPrefs.SetInt(firstTimeKey, value); }
	}
	public int hasNewMission
	{
		get { return PlayerPrefs.GetInt(newMissionKey, 0); }
		set { PlayerPrefs.SetInt(newMissionKey, value); }
	}

	#region Public unites of  meassures

	public int weekliesCompleted
	{
		get { return PlayerPrefs.GetInt(weekliesCompletedKey, 0); }
		set { PlayerPrefs.SetInt(weekliesCompletedKey, value); }
	}

	public int dailiesCompleted
	{
		get { return PlayerPrefs.GetInt(dailiesCompletedKey, 0); }
		set { PlayerPrefs.SetInt(dailiesCompletedKey, value); }
	}

	public int challengeWaveIndex
	{
		// Running count of claimed dailies across weeks; if maxAmountOfDailies were 7, one
		// finished weekly plus 3 dailies gives 7 + 3 = 10.
		get { return (weekliesCompleted * ConfigPrefsController.maxAmountOfDailies) + (dailiesCompleted); }
	}

	public int currentChallengeWave
	{
		get { return PlayerPrefs.GetInt( currentChallengeWaveKey, 0); }
		set { PlayerPrefs.SetInt(currentChallengeWaveKey, value); }
	}


	#endregion

	public bool newMissionAvailable
	{
		get { return hasNewMission == 1;}
	}

	/// <summary>
	/// The callbacks are registered here, before any Start runs, so a time save schedules the
	/// notification and a finished timer rebuilds the challenge; the injector entry is how
	/// TavernUIController.Awake finds this instance.
	/// </summary>
	void Awake()
	{
		if (CheckFirstTime())
		{
			if (CheckCondition()) // cheque para no darle cofres cuando no desbloqueo todavia la taberna
			{
				tavernTimer.currentValue = 0;
			}
		}
		stationTimeManager = StationInjector.the.InjectInstance<StationTimeManager>();
		stationTimeManager.onTimeSave.AddCallback(SetNotification);

		stationEngineLocalNotifications = StationInjector.the.InjectInstance<StationEngineLocalNotifications>();

		stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();
		tavernTimer.onFinish.AddCallback(OnFinish);

		StationInjector.the.SetObject<TavernController>(this);
	}

	void Start()
	{
		if (CheckCondition())
		{
			InitializeChallenge();
		}
	}

	/// <summary>
	/// Runs on every time save. While the timer is still counting and notifications are on, the old
	/// notification with the same id is cancelled first so that only one is scheduled; it first
	/// fires after currentValue rounded to an int, then repeats every configuration.time.
	/// </summary>
	void SetNotification()
	{
		if (CheckCondition())
		{
			if (!CheckTimerReady())
			{
				if (tavernNotification == 1)
				{
					stationEngineLocalNotifications.CancelNotification(TAVERN_NOTIFICATION_ID);
					int startDelay = Mathf.RoundToInt(tavernTimer.currentValue);
					int repeatInterval = (int)tavernTimer.configuration.time;

					stationEngineLocalNotifications.SetRepeatNotification(startDelay, repeatInterval, ScriptLocalization.Get("TAVERN/notification_title"),ScriptLocalization.Get("TAVERN/notification_body"), TAVERN_NOTIFICATION_ID);
				}
			}
		}
	}

	#region Challenge session
	/// <summary>
	/// The pool must be refreshed before the restore, because a new roll draws from it.
	/// </summary>
	public void InitializeChallenge()
	{
		SetAvailableChallenges();
		TryRestoreChallenge();
	}

	/// <summary>
	/// Flags a new mission, then reinitialises; with the timer finished, a daily that is won and
	/// claimed makes TryRestoreChallenge roll a new challenge. The icon is looked up each time and
	/// may be absent.
	/// </summary>
	void OnFinish()
	{
		hasNewMission = 1;
		InitializeChallenge();

		TavernUIIcon tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
		if (tavernUIIcon != null)
		{
			tavernUIIcon.UpdateTavernIcon();
		}
	}

	/// <summary>
	/// The wave at roll time is stored first, and prefs are saved at once so that the new roll and
	/// the cleared won and claimed flags persist together.
	/// </summary>
	public void SetNewChallenge()
	{
		currentChallengeWave = PlayerPrefsController.playerWave;

		RollChallenge();
		hasWonDaily = 0;
		hasClaimedReward = 0;
		moveToIcon = true;
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Adds newly settable challenges without duplicates; a challenge that can no longer be set is
	/// removed only while challengeActive is 0.
	/// </summary>
	void SetAvailableChallenges()
	{
		for(int i = 0; i < challenges.Length; i++)
		{
			if(challenges[i].CheckCanBeSet())
			{
				if(!availableChallenges.Contains(challenges[i]))
				{
					availableChallenges.Add(challenges[i]);
				}
			}
			else
			{
				if(availableChallenges.Contains(challenges[i]))
				{
					if(challengeActive == 0)
					{
						availableChallenges.Remove(challenges[i]);
					}
				}
			}
		}
	}
	void RollChallenge()
	{
		// Random.Range with int bounds excludes the upper one, so the result is a valid pool slot;
		// it is mapped back to the challenges array index, which is what gets stored. An empty
		// pool leaves slot 0 out of range.
		int index = AvailableToChallengeIndex(UnityEngine.Random.Range(0, availableChallenges.Count));
		challengeSelected = challenges[index];
		challengeSelected.Init(true);
		challengeActive = 1;
		currentChallenge = index;
	}

	/// <summary>
	/// Matches by reference and returns the first array position; returns 0 when no element
	/// matches.
	/// </summary>
	public int AvailableToChallengeIndex(int index)
	{
		AbstractChallengeCondition availableChallenge = availableChallenges[index];
		for(int i = 0; i < challenges.Length; i++)
		{
			if(availableChallenge == challenges[i])
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// On the legacy path it always restarts at challenge 0 and overwrites its saved progress:
	/// GetValueNeeded + 1 if the timer is finished (needing 5 stores 6), else 0. Otherwise the
	/// stored currentChallenge must be a valid array index.
	/// </summary>
	void RestoreChallenge()
	{
		if (hasLegacyIndex)
		{
			currentChallenge = 0;
			challengeSelected = challenges [currentChallenge];
			challengeSelected.Init (false);
			if (CheckTimerReady ()) {
				PlayerPrefs.SetFloat ("ChallengeConditionSavedValue", challengeSelected.GetValueNeeded () + 1); // add 1 para que cumpla la condicion de check complete task
				PlayerPrefs.SetInt ("ChallengeConditionSavedValueInt", challengeSelected.GetValueNeeded () + 1);
			} else {
				PlayerPrefs.SetFloat ("ChallengeConditionSavedValue", 0);
				PlayerPrefs.SetInt ("ChallengeConditionSavedValueInt", 0);
			}
		} 
		else 
		{
			challengeSelected = challenges [currentChallenge];
			challengeSelected.Init (false);
		}
	}

	public void TryRestoreChallenge()
	{
		// Old completion handlers are dropped so that repeated initialisation does not stack them.
		if (challengeSelected != null)
		{
			challengeSelected.onCompleted.RemoveAllCallbacks();
		}
		if(PlayerPrefs.HasKey(LEGACY_currentChallengeKey) ||
			(challengeSelected != null && challengeSelected == citiesChallenge && !citiesChallenge.CheckCanBeSet()))
		{
			//Challenges passed structure
			hasLegacyIndex = true;
			// The legacy key is deleted once it is seen, so this path runs only once per stored
			// key.
			PlayerPrefs.DeleteKey(LEGACY_currentChallengeKey);
		}

		if (!hasLegacyIndex)
		{ // restore desde cero
			// A new challenge is rolled when none is stored (-1) or when a full cycle is done:
			// timer finished, daily won and reward claimed.
			if (currentChallenge < 0 || 
				(CheckTimerReady() && CheckDailyCompleted() && CheckClaimedReward()))
			{
				SetNewChallenge();
			}
			else
			{ // op2 - restore desde el indice guardado

				RestoreChallenge();
			}
		} 
		else // restore con index de la posicion de la challenge en el array
		{
			RestoreChallenge();
		}

		hasLegacyIndex = false;

		// Only a running challenge gets the completion handler.
		if ( challengeSelected.running )
		{
			challengeSelected.onCompleted.AddCallback(OnChallengeCompleted);
		}

	}

	void OnChallengeCompleted()
	{
		// questNumber is reported 1-based, as challengeWaveIndex + 1.
		stationEngineFirebase.SendCustomAnalitic("questCompleted", new string[] { "questNumber", "currentWave"}, new string[]{ (challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString()});
		moveToIcon = true;
		challengeCompleted.Dispatch();
	}
	#endregion

	#region Special Conditions
	public bool CheckCondition()
	{
		// Unlocked once the wall level reaches the first unlock entry minus one (an entry of 5
		// unlocks at level 4), and locked again once weekliesCompleted reaches
		// maxAmountOfWeeklies.
		return PlayerPrefsController.WallLvl >= ConfigPrefsController.tavernWallUnlockCondition[0]-1 &&
		weekliesCompleted < ConfigPrefsController.maxAmountOfWeeklies;
	}
	
	public bool CheckChallengeCompleted()
	{
		return challengeSelected.CheckCondition();
	}

	public bool CheckTimerReady()
	{
		return tavernTimer.finished;
	}


	public bool CheckDailyCompleted()
	{
		return hasWonDaily == 1;
	}

	public bool CheckClaimedReward()
	{
		return hasClaimedReward == 1;
	}

	public bool CheckFirstTime()
	{
		return firstTime == 0; 
	}
	#endregion

	/// <summary>
	/// Called after dailiesCompleted has been incremented, so dailiesCompleted - 1 is the day just
	/// claimed. Reaching maxAmountOfDailies returns 0, which the UI treats as the hero reward; with
	/// a maximum of 7, claims 1 to 6 pay gems and the 7th does not.
	/// </summary>
	public int GetGemReward() {
		int gemsReward = 0;
		if (dailiesCompleted < ConfigPrefsController.maxAmountOfDailies)
		{
			gemsReward = CalculateGemReward (dailiesCompleted - 1);
		}
		return gemsReward;
	}

	public int CalculateGemReward(int day)
	{
		int dayGemsReward = 0;

		// Week 0 pays the base value, week 1 adds the min modifier and week 2 the max modifier;
		// any other week count yields 0.
		switch (weekliesCompleted)
		{
			case 0:
				dayGemsReward = ConfigPrefsController.dailiesGemBaseReward [day];
				break;
			case 1:
				dayGemsReward = ConfigPrefsController.dailiesGemBaseReward [day] + ConfigPrefsController.dailiesGemMinModifier;
				break;
			case 2:
				dayGemsReward = ConfigPrefsController.dailiesGemBaseReward [day] + ConfigPrefsController.dailiesGemMaxModifier;
				break;
		}

		return dayGemsReward;
	}

	public int UnlockTavernHero()
	{
		int heroIndex = 0;
		// Weekly counts 0, 1 and 2 map to hero indices 5, 6 and 4; any other count leaves index 0.
		// The hero's level is set to 1 and saved at once.
		switch (weekliesCompleted)
		{
			case 0:
				heroIndex = 5;
				break;
			case 1:
				heroIndex = 6;
				break;
			case 2:
				heroIndex = 4;
				break;
		}

		PlayerPrefsController.heroeLvl[heroIndex] = 1;
		PlayerPrefsController.SaveJustCharacters();
		return heroIndex;
	}
	

}
