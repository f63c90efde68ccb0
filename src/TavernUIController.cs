/*
 * Drives the tavern window from TavernController state: Awake gathers controllers from the
 * injector, hooks the tavern timer's finish to a redraw, and UpdateWindow draws chests, slots,
 * glows, gem texts, bars, the day marker and the faction flag. SetWindow then picks one of four
 * states: timer pending after a claim, reward ready, challenge done with play shown, or challenge
 * in progress. A claim advances the daily and weekly counters and starts a chest animation whose
 * last step calls RewardPlayer, which grants gems or a hero, tweens the weekly bar and redraws.
 * OnDestroy cancels the tweens and removes the timer callback and injector entry.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TavernUIController : MonoBehaviour
{
	#region UI References
	#region Vector references
	public Vector2 challengeActiveTextPos;
	public Vector2 challengeInActiveTextPos;
	public Vector2 descriptionTextNotification;
	public Vector2 descriptionTextDefault;
	#endregion
	#region Gameobject references
	#region Logic references
	public GameObject descriptionSection;
	public GameObject playButton;
	public GameObject claimButtonParentObject;
	public UnityEngine.UI.Button claimRewardButton;
	#endregion	
	#region Background Graphics
	/// <summary>
	/// Indexed by day together with currentChallengeGlow; UpdateWindow walks both using
	/// rewardGlow's length, so currentChallengeGlow needs at least as many entries.
	/// </summary>
	public GameObject[] rewardGlow; //Indexable
	public GameObject[] rewardGlowSilver;
	public GameObject[] rewardGlowGold;
	public GameObject[] currentChallengeGlow; //Indexable
	public GameObject[] rewardObject; //Indexable
	#endregion
	#endregion
	#region Texts Reference
	public Text descriptionText;
	public Text challengeText;
	#endregion
	#region Graphics References
	//Date graphics
	public GameObject notificationObject;

	//Bar graphics
	public GameObject challengeProgressBar;
	public GameObject weeklyProgressBar;

	public Image weeklyProgressBarFill;
	public Image[] challengeSlotsFill; //Indexable
	public Image challengeProgressFill;
	//Hero graphics
	public Image heroSilhoutteImage;
	/// <summary>
	/// Indexed by weekliesCompleted, so there is one sprite for each of weeks 0 to 2.
	/// </summary>
	public Sprite[] heroSilhoutte = new Sprite[3];
	//Buttons graphics
	public Image notificationTick;

	//Flag graphics
	public Image factionFlagImage;
	/// <summary>
	/// Indexed by the faction enum value minus one.
	/// </summary>
	public Sprite[] factionFlagSprite = new Sprite[4];

	public Color completedColor;
	public Color defaultColor;

	//Chest graphics
	public Image[] rewardChestsImage; //Indexable
	public Sprite rewardChestsOpen;
	public Sprite rewardChestsClosed;

	//Challenge Slots sprites
	public Sprite currentChallengeFill;
	public Sprite challengeCompletedFill;
	public Sprite challengeCompletedHeroFill;
	public Sprite currentChallengeHeroFill;

	//DateText
	public RectTransform dayMarker;
	/// <summary>
	/// Set on claim and read later by RewardPlayer after the animation; zero or less means the
	/// reward is a hero, whose index is kept in unlockedHeroIndex.
	/// </summary>
	private int gemsRewarded;
	private int unlockedHeroIndex;
	
	#endregion
	#region Misc
	private GameObject animatedChest;
	private GameObject animatedGlow;
	private GameObject animatedSilverGlow;
	private GameObject animatedGoldGlow;
	public float dayMarkerOffset = 30;
	
	#endregion
	#region Old Canvas Controller Code Ported
	#region Gems
	public Text[] gemRewardText;
	#endregion
	#endregion
	#region cache values
	private TavernController tavernController;
	private UIController uiController;
	private SfxUIController sfxController;
	private UpgradesController upgradesController;
	private TavernUIIcon tavernUIIcon;
	private MusicController musicController;
	private UILayersController uiLayersController;
	private StationEngineFirebase stationEngineFirebase;
	#endregion	

	/// <summary>
	/// Static, so questStarted is sent at most once per run, from the first window opened while a
	/// challenge is active.
	/// </summary>
	static bool firstTime = true;
	
	#endregion

	#region Unity
	public void Awake()
	{
		// TavernController must already be registered, which its own Awake does.
		tavernController = StationInjector.the.InjectInstance<TavernController>();
		uiController = StationInjector.the.InjectInstance<UIController>();
		sfxController = StationInjector.the.InjectInstance<SfxUIController>();
		upgradesController = StationInjector.the.InjectInstance<UpgradesController>();
		tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
		musicController = StationInjector.the.InjectInstance<MusicController>();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();

		tavernController.tavernTimer.onFinish.AddCallback(OnFinish);

		// Clears only the stored flag; moveToIcon can still read true while a won daily is
		// unclaimed.
		tavernController.moveToIcon = false;

		// Fraction of the week done; for example 3 of 7 dailies gives about 0.43.
		weeklyProgressBarFill.fillAmount = (float)tavernController.dailiesCompleted/ConfigPrefsController.maxAmountOfDailies;

		UpdateWindow();

		if (firstTime && tavernController.challengeActive == 1) {
			stationEngineFirebase.SendCustomAnalitic("questStarted", new string[] { "questNumber", "currentWave" }, new string[]{ (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString()});
			firstTime = false;
		}

		uiLayersController.AddLayer(gameObject, false);

		StationInjector.the.SetObject<TavernUIController>(this);
	}

	void Update()
	{
		// After a claim, the countdown text is refreshed each frame while time remains;
		// currentValue is scaled by 1000 for the clock formatter.
		if (tavernController.CheckClaimedReward() && tavernController.tavernTimer.currentValue > 0)
		{
			challengeText.text = StationTimeUtils.GetFormattedTimeAsClock((tavernController.tavernTimer.currentValue) * 1000f);
		}

		#region Back button action
		if (Input.GetKeyDown(KeyCode.Escape))   //Back Android Button
		{
			CloseButton();
		}
		#endregion
	}

	#region Anotherplace - and maybe refactor this
	public void UpdateWindow()
	{
		// A locked tavern leaves the window as it is.
		if (tavernController.CheckCondition())
		{
			//Rewards => Chests, Glows, Objects
			for(int i = 0; i < rewardChestsImage.Length; i++)
			{
				// Chests before the current day show open: with 2 dailies completed, chests 0 and
				// 1 are open and the rest closed.
				if(i > tavernController.dailiesCompleted - 1)
				{
					rewardChestsImage[i].sprite = rewardChestsClosed;
				}
				else
				{
					rewardChestsImage[i].sprite = rewardChestsOpen;        
				}
			}

			for(int i = 0; i < challengeSlotsFill.Length; i++)
			{
				// Slots up to and including the current day are shown; the last slot uses the hero
				// sprites instead of the plain ones.
				challengeSlotsFill[i].enabled = i <= tavernController.dailiesCompleted;

				if(i < challengeSlotsFill.Length - 1)
				{
					challengeSlotsFill[i].sprite = i > tavernController.challengesCompleted - 1 ? currentChallengeFill : challengeCompletedFill;
				}

				else
				{
					challengeSlotsFill[i].sprite = i > tavernController.challengesCompleted - 1 ? currentChallengeHeroFill : challengeCompletedHeroFill;
				}
			}

			// All glows are switched off here so that SetWindow can light just the relevant one.
			for (int i = 0; i < rewardGlow.Length; i++)
			{
				rewardGlow[i].SetActive(false);
				currentChallengeGlow[i].SetActive(false);
			}

			// Every day's gem amount for the current week is written; reward objects for days
			// already claimed are hidden, and nothing here shows them again.
			for(int i = 0; i<rewardObject.Length; i++)
			{
				gemRewardText[i].text = tavernController.CalculateGemReward(i).ToString();
				if(i<tavernController.dailiesCompleted)
				{
					rewardObject[i].SetActive(false);
				}
			}
	        
			//Notification
			notificationTick.enabled = (tavernController.tavernNotification == 1);

			//Challenge progress
			challengeProgressFill.fillAmount = tavernController.challengeSelected.GetProgress();

			//Hero progress
			heroSilhoutteImage.sprite = heroSilhoutte[tavernController.weekliesCompleted]; 

			//Date text bar
			UpdateDayMarker();

			//Challenge faction
			SetFactionFlag();

			// Runs after the glows are cleared, because it relights them.
			SetWindow();
	        
			SetProgressBarSeparators(weeklyProgressBarFill.gameObject, ConfigPrefsController.maxAmountOfDailies);
		}
	}

	public void CloseButton()
	{
		// The icon is fetched again if Awake found none.
		if(tavernUIIcon == null)
		{
			tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
		}
		uiController.UpdateUIGems(false);
		uiLayersController.CloseLastLayer(false);
		sfxController.PlaySound(SfxUI.ClickClose);
		uiController.BackFromUpgradeWindow();
		// The mission flag is cleared before the icon refresh so that the icon reflects it; the
		// Destroy below triggers OnDestroy's cleanup.
		tavernController.hasNewMission = 0;
		tavernUIIcon.UpdateTavernIcon();
		Destroy(gameObject);
	}

	public void PlayButton()
	{
		stationEngineFirebase.SendCustomAnalitic("miniGameStarted", new string[] { "questNumber", "currentWave" }, new string[]{ (tavernController.challengeWaveIndex + 1).ToString(), PlayerPrefsController.playerWave.ToString()});
		sfxController.PlaySound(SfxUI.ClickDefault);
		SceneManager.LoadSceneAsync("DailyMissionScene");
		musicController.ChangeTrack(3,AudioPrefsController.volumeMusicChallenge);
	}

	public void ClaimRewardButton()
	{
		// Captured before the increment, so analytics report the quest number just claimed.
		int challengeIndex = tavernController.challengeWaveIndex + 1;
		tavernController.hasClaimedReward = 1;
		tavernController.dailiesCompleted += 1;

		tavernController.tavernTimer.Restart(); //Hace el currentValue en 0
		
		// Must follow the increment, because GetGemReward reads the day just claimed as
		// dailiesCompleted - 1.
		gemsRewarded = tavernController.GetGemReward();

		if (gemsRewarded <= 0)
		{
			unlockedHeroIndex = tavernController.UnlockTavernHero();
		} 
		else 
		{
			PlayerPrefsController.playerGems += gemsRewarded;
			stationEngineFirebase.SendCustomAnalitic("earnHard", new string[] { "hardEarnSource", "currentWave", "amountRangeHard" }, new string[]{ "Daily Quest", PlayerPrefsController.playerWave.ToString(), AnaliticConstants.GetRangeHard(gemsRewarded)});
		}

		// Captured before the week rollover can reset dailiesCompleted to 0, so the branch below
		// still sees the claimed day count.
		int lastCompleteChallenge = tavernController.dailiesCompleted;         

		if (tavernController.dailiesCompleted >= ConfigPrefsController.maxAmountOfDailies)
		{
			tavernController.weekliesCompleted += 1;
			tavernController.dailiesCompleted = 0;

			//Add data about the reset of dailies
			tavernController.challengesCompleted = 0;
		}
        
		// With a maximum of 7, claiming day 3 animates chest 2, whose animation ends in
		// RewardPlayer; claiming day 7 skips the animation and rewards at once.
		if (lastCompleteChallenge < ConfigPrefsController.maxAmountOfDailies) {
			AnimateChest (lastCompleteChallenge - 1);
		} 
		else 
		{
			RewardPlayer();
		}

		// Disabled straight away, since every press advances the counters again.
		claimRewardButton.interactable = false;

		sfxController.PlaySound(SfxUI.ClickBuy);

		stationEngineFirebase.SendCustomAnalitic("claimReward", new string[] { "lastQuestNumber", "currentWave"}, new string[]{ challengeIndex.ToString(), PlayerPrefsController.playerWave.ToString()});
	}

	public void SetWindow()
	{
		// Starts from the completed-mission layout and hides every section; the branches below
		// then switch on the state that applies.
		challengeText.rectTransform.offsetMin = challengeInActiveTextPos;
		challengeText.text = ScriptLocalization.Get("TAVERN/completed_mission");
		challengeText.color = completedColor;
	    
		challengeProgressBar.SetActive(false);
		claimButtonParentObject.SetActive(false);
		playButton.SetActive(false);
		descriptionSection.SetActive(true);
		notificationObject.SetActive(false);
		descriptionText.rectTransform.offsetMin = descriptionTextDefault;

		//Set glow aura on challenge number 
		int challengeNumber = tavernController.dailiesCompleted;

		// Indexed by dailiesCompleted, so currentChallengeGlow needs an entry for every value it
		// can hold.
		currentChallengeGlow[challengeNumber].SetActive(true);

		if (tavernController.CheckDailyCompleted())
		{
			// Claimed while the timer still runs is the waiting state; a won daily that is
			// unclaimed, or whose timer has finished, shows the claim button.
			if (tavernController.CheckClaimedReward() && !tavernController.CheckTimerReady())
			{
				descriptionText.text = ScriptLocalization.Get("TAVERN/timer_pending");
				challengeText.text = StationTimeUtils.GetFormattedTimeAsClock((tavernController.tavernTimer.currentValue) * 1000f);
				notificationObject.SetActive(true);
				descriptionText.rectTransform.offsetMin = descriptionTextNotification;
			}
			else
			{
				descriptionSection.SetActive(false);
				claimButtonParentObject.SetActive(true);
				claimRewardButton.interactable = true;
				currentChallengeGlow[challengeNumber].SetActive(false);
				// -1 when challengesCompleted is 0, which skips both the glow and its rotation.
				int indexOfGlow = tavernController.challengesCompleted - 1;
				if (indexOfGlow >= 0)
				{
					rewardGlow[indexOfGlow].SetActive(true);
				}
				AnimateRewardGlowIndicator(indexOfGlow);
	            
			}
	    
		}
		else
		{
			// The challenge condition being met while the daily is not yet won means the mini-game
			// can be played.
			if (tavernController.CheckChallengeCompleted())
			{
				descriptionSection.SetActive(false);
				playButton.SetActive(true);
			}
			else
			{
				challengeText.text = tavernController.challengeSelected.GetDescriptionText();
				descriptionText.text = ScriptLocalization.Get("TAVERN/uncompleted_mission");
				challengeText.color = defaultColor;
				challengeProgressBar.SetActive(true);
				// One segment per unit the challenge needs.
				SetProgressBarSeparators(challengeProgressFill.gameObject,tavernController.challengeSelected.GetValueNeeded());
				challengeText.rectTransform.offsetMin = challengeActiveTextPos;
			}
		}
	}

	public void TickNotification()
	{
		// Flips between 0 and 1; SetNotification reads the new value at the next time save.
		tavernController.tavernNotification = (tavernController.tavernNotification == 0) ? 1 : 0;

		UpdateWindow();

		sfxController.PlaySound(SfxUI.ClickDefault);
	}

	/// <summary>
	/// Spins the silver and gold glows in opposite directions, one full turn every 5 seconds,
	/// looping and unaffected by time scale.
	/// </summary>
	private void AnimateRewardGlowIndicator(int index)
	{
		if (index >= 0)
		{
			animatedSilverGlow = rewardGlowSilver[index];
			animatedGoldGlow = rewardGlowGold[index];
			// The rotations of an earlier refresh are stopped first, so they don't stack.
			LeanTween.cancel(animatedSilverGlow);
			LeanTween.cancel(animatedGoldGlow);
			LeanTween.rotateAround(animatedSilverGlow, Vector3.back, 360f, 5f).setLoopClamp().setIgnoreTimeScale(true);
			LeanTween.rotateAround(animatedGoldGlow, Vector3.forward, 360f, 5f).setLoopClamp().setIgnoreTimeScale(true);
		}
	}
	#region Reward
	/// <summary>
	/// Wobbles the chest to -20 degrees and back (0.225 s each), then starts the glow and squashes
	/// the chest to half height and back (0.15 s each); every step ignores time scale, so it runs
	/// even while the game is paused.
	/// </summary>
	private void AnimateChest(int index)
	{
		animatedChest = rewardChestsImage[index].gameObject;
		LeanTween.rotateZ(animatedChest, -20f, .225f).setEaseOutElastic().setOnComplete
		(
			() =>
			{
				LeanTween.rotateZ(animatedChest, 0, .225f).setEaseOutElastic().setOnComplete
				(
					() =>
					{
						AnimateChestGlow(index);
						LeanTween.scaleY(animatedChest, .5f, .15f).setEaseInOutBack().setOnComplete
						(
							() =>
							{
								LeanTween.scaleY(animatedChest, 1f, .15f).setEaseInOutBack().setIgnoreTimeScale(true);
							}
						).setIgnoreTimeScale(true);
					}
				).setIgnoreTimeScale(true);
			}
		).setIgnoreTimeScale(true);
	}
	/// <summary>
	/// RewardPlayer is called only from this glow's completion, so a negative index skips the
	/// reward step too.
	/// </summary>
	private void AnimateChestGlow(int index)
	{
		if(index >= 0)
		{
			animatedGlow = rewardGlow[index];
			LeanTween.scale(animatedGlow, Vector3.zero, .15f).setOnComplete
			(
				() =>
				{
			    
					LeanTween.scale(animatedGlow, Vector3.one, .15f).setOnComplete(RewardPlayer).setIgnoreTimeScale(true);
				}
			).setIgnoreTimeScale(true);
		}
	}

	void RewardPlayer()
	{
		if (tavernUIIcon == null)
		{
			tavernUIIcon = StationInjector.the.InjectInstance<TavernUIIcon>();
		}
	    
		// After the final weekly, the tavern locks and the window closes; Unity defers Destroy to
		// the end of the frame, so the rest of this method still runs.
		if(!tavernController.CheckCondition())
		{
			CloseButton();
		}
		if(gemsRewarded <= 0)
		{
			ShowTavernHeroReward(unlockedHeroIndex);
		}
		else
		{
			for (int i = 0; i < gemsRewarded; i++)
			{
				// One crystal effect is spawned for each gem.
				Instantiate(Resources.Load("Canvas/CanvasCrystalIAP"));
			}
			uiController.UpdateUIGems(false);
		}

		// After the week's last day the count is back at 0, and the bar fills to complete.
		int dailiesShown = tavernController.dailiesCompleted == 0 ? ConfigPrefsController.maxAmountOfDailies : tavernController.dailiesCompleted;
		// With 3 of 7 days done, the bar tweens from 2/7 to 3/7 over 2 seconds, moving the day
		// marker along with it.
		float currentProgress = (float)dailiesShown / ConfigPrefsController.maxAmountOfDailies;
		float initProgress = ((float)dailiesShown - 1) / ConfigPrefsController.maxAmountOfDailies;
	    
		LeanTween.value(gameObject, initProgress, currentProgress, 2f).setOnUpdate
		(
			(val) =>
			{
				weeklyProgressBarFill.fillAmount = val;
				UpdateDayMarker();
			}
		).setEaseLinear().setIgnoreTimeScale(true);
		// Redraws the window, icon and tavern upgrade state with the updated counters.
		UpdateWindow();
		tavernUIIcon.UpdateTavernIcon();
		upgradesController.TrySetTavern();
	}

	void ShowTavernHeroReward(int heroUnlockedIndex)
	{
		// The prefab must carry AnimationUnlockCharacter, which is given the hero index.
		GameObject newUnlockedWindow = Instantiate(Resources.Load("Canvas/Character/CanvasNewCharacter")) as GameObject;
		AnimationUnlockCharacter display = newUnlockedWindow.GetComponent<AnimationUnlockCharacter>();
		display.Initialize(heroUnlockedIndex);
	}
	#endregion

	#region UI functionalities

	private void SetProgressBarSeparators(GameObject progressBar, int amountSeparators)
	{
		float barWidth = progressBar.GetComponent<RectTransform>().rect.width;
		// Spacing between separators; for a width of 300 and 3 segments, the separators sit at x =
		// -150 + 100 = -50 and -150 + 200 = 50.
		float barOffset = progressBar.GetComponent<RectTransform>().rect.width / amountSeparators;
		float barHeight = progressBar.GetComponent<RectTransform>().rect.height;
		// The separators of an earlier refresh are taken off, so they don't pile up.
		for (int i = 0; i < progressBar.transform.childCount; i++)
		{
			GameObject child = progressBar.transform.GetChild(i).gameObject;
			if (child.name.StartsWith("ProgressBarSeparator"))
			{
				Destroy(child);
			}
		}
		// More than 10 segments draws no separators, though the old ones are still removed.
		if (amountSeparators <= 10)
		{
			for (int i = 1; i < amountSeparators; i++)
			{
				GameObject separator = Instantiate(Resources.Load("UI/ProgressBarSeparator"), progressBar.transform) as GameObject;
				RectTransform separatorTransform = separator.GetComponent<RectTransform>();
				separatorTransform.anchoredPosition = new Vector2(-barWidth / 2 + barOffset * i, 0);
				separatorTransform.sizeDelta = new Vector2(separatorTransform.sizeDelta.x, barHeight * .7f);
				// As first sibling, each separator is drawn before, and so beneath, the bar's
				// other children.
				separatorTransform.SetAsFirstSibling();
			}
		}
	}

	void SetFactionFlag()
	{
		ChallengeWaveConfig configFaction;

		string challengePath = "Challenge/WaveConfig/ChallengeWaveConfig_";
		// -1 means no forced config, so the config is loaded by challengeWaveIndex, for example
		// ChallengeWaveConfig_10 for index 10.
		int index = ChallengeConfigurableSpawner.forcedWaveConfigIndex;

		configFaction = Resources.Load<ChallengeWaveConfig>(challengePath + (index == -1 ? tavernController.challengeWaveIndex : index));
		Faction faction = configFaction.faction;
		factionFlagImage.sprite = factionFlagSprite[(int)faction - 1];
	}

	void UpdateDayMarker()
	{
		// The marker sits at the fill's edge minus dayMarkerOffset; a fill of 0.5 on a 400-wide
		// bar with offset 30 gives x = 170.
		dayMarker.anchoredPosition = new Vector3((weeklyProgressBarFill.fillAmount * weeklyProgressBarFill.GetComponent<RectTransform>().rect.width)-dayMarkerOffset, dayMarker.localPosition.y, 0);
	}
	#endregion
	private void OnFinish()
	{
		// Redraws when the timer ends, so that the window leaves the waiting state.
		UpdateWindow();
	}
	void OnDestroy()
	{
		// The tweens are cancelled so that their completion callbacks don't run on destroyed
		// objects, and the timer callback is removed because the timer belongs to
		// TavernController, which outlives this window.
		StationInjector.the.RemoveObject<TavernUIController>(this);
		// Limpiar logica 
		if(animatedChest != null)
		{
			LeanTween.cancel(animatedChest);
		}
		if(animatedGlow != null)
		{
			LeanTween.cancel(animatedGlow);
		}
		if(animatedSilverGlow != null)
		{
			LeanTween.cancel(animatedSilverGlow);
		}
		if(animatedGoldGlow != null){
			LeanTween.cancel(animatedGoldGlow);
		}
		LeanTween.cancel(gameObject);

		if (tavernController != null)
		{
			tavernController.tavernTimer.onFinish.RemoveCallback(OnFinish, false);
		}
	}
	#endregion
	#endregion
}
