/*
 * Drives the tavern's world-space icon over the castle: from the tavern controller's timer and
 * challenge state it picks the icon sprite, the progress fill and the glow, and it places the
 * bartender and icon canvas by wall level. Start resolves its dependencies from StationInjector,
 * runs a first refresh and subscribes to time retrieval, challenge completion and timer finish,
 * and OnDestroy removes those subscriptions. UpdateTavernIcon resets the layout and tweens, then
 * applies one of four states (no connection, timer running, ready, claim reward) before refreshing
 * the glow and bartender. Update keeps the mission fill in step while the timer is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class TavernUIIcon : MonoBehaviour
{
    #region SERIALIZED_PROPERTIES

    [SerializeField]
    public Canvas iconCanvas;

    [SerializeField]
    public Image icon;

    [SerializeField]
    public Image iconProgressFillBackground;

    [SerializeField]
    public Image iconProgressFill;

    [SerializeField]
    public Image glowImage;

    [SerializeField]
    public Sprite timerProgressFill;

    [SerializeField]
    public Sprite missionProgressFill;

    [SerializeField]
    public Sprite timerIconSprite;

    [SerializeField]
    public Sprite noConnectionIconSprite;

    [SerializeField]
    public Sprite chestIconSprite;

    [SerializeField]
    public Sprite archerIconSprite;

    [SerializeField]
    public Sprite missionIconSprite;

    [SerializeField]
    public GameObject bartender;

    [SerializeField]
    public GameObject tavernIcon;

    [SerializeField]
    public Animator iconAnimator;
    #endregion

    #region PUBLIC_PROPERTIES

    public bool isInitialized;

    #endregion

    #region PRIVATE_PROPERTIES

    private GameObject tavernWindow;

    private TavernController tavernController;

    private StationEngineTimeRetriever timeRetriever;

    private SfxUIController sfxController;

    private UIController uiController;
    private MainController mainController;

    #endregion

    #region CONSTRUCTOR
    #endregion

    #region MONOBEHAVIOUR_METHODS

    private void Awake()
    {
        // Registers this instance so other code can fetch it through InjectInstance; OnDestroy
        // removes it with RemoveObject.
        StationInjector.the.SetObject<TavernUIIcon>(this);
    }

    private void OnEnable()
    {
        // tavernController is still null on the first enable, because OnEnable runs before Start,
        // so the camera move is skipped then and retried only on later re-enables.
        if (this.tavernController != null)
        {
            TryMoveToIcon();
        }
    }

    // Use this for initialization
    private void Start()
    {
        GameObject defenceCamera = GameObject.FindGameObjectWithTag("CameraDefence");
        // The canvas is rendered through the camera tagged CameraDefence, which must exist when
        // Start runs.
        iconCanvas.worldCamera = defenceCamera.GetComponent<Camera>();

        this.tavernController = StationInjector.the.InjectInstance<TavernController>();
        this.timeRetriever = StationInjector.the.InjectInstance<StationEngineTimeRetriever>();
        this.sfxController = StationInjector.the.InjectInstance<SfxUIController>();
        this.uiController = StationInjector.the.InjectInstance<UIController>();
        this.mainController = StationInjector.the.InjectInstance<MainController>();

        // A time retrieval triggers a full refresh, which replaces the no-connection state with
        // the real timer or challenge state.
        this.timeRetriever.onTimeRetrieved.AddCallback(this.OnTimeRetrieved);

        this.isInitialized = true;
        SetBartender();
        UpdateTavernIcon();
        TryMoveToIcon();

        // These two subscriptions come after the first refresh and are removed in OnDestroy with
        // the same delegates.
        this.tavernController.challengeCompleted.AddCallback(this.OnChallengeCompleted);
        this.tavernController.tavernTimer.onFinish.AddCallback(this.TryMoveToIcon);
    }

    // Update is called once per frame
    private void Update()
    {
        // The fill follows the selected challenge's progress only while the timer is ready; while
        // the timer runs, the fill keeps the ratio set in UpdateTavernIcon until the next refresh.
        if (tavernController.CheckTimerReady())
        {
            this.iconProgressFill.fillAmount = this.tavernController.challengeSelected.GetProgress();
        }
    }
    #endregion

    #region METHODS

    /// <summary>
    /// Spins the no-connection sprite a full turn every 1.5 s regardless of timeScale, uses a
    /// 10-unit inset instead of the default 20 and hides the progress ring; the next
    /// UpdateTavernIcon cancels the spin.
    /// </summary>
    private void SetNoConnection()
    {
        this.icon.sprite = this.noConnectionIconSprite;
        this.icon.rectTransform.rotation = Quaternion.Euler(0.0f, -20.0f, 0.0f);
        LeanTween.rotateAround(this.icon.gameObject, Vector3.forward, 360.0f, 1.5f).setLoopClamp().setIgnoreTimeScale(true);
        this.icon.rectTransform.offsetMax = new Vector2(-10.0f, -10.0f);
        this.icon.rectTransform.offsetMin = new Vector2(10.0f, 10.0f);
        this.iconProgressFillBackground.gameObject.SetActive(false);
    }

    private void SetReady()
    {
        // The mission sprite shows until the challenge is completed, then the archer sprite.
        this.icon.sprite = (this.tavernController.CheckChallengeCompleted() == false) ?
            this.missionIconSprite : this.archerIconSprite;
        this.icon.rectTransform.rotation = Quaternion.Euler(0.0f, -20.0f, 0.0f);
        this.iconProgressFillBackground.gameObject.SetActive(true);
    }

    private void SetTimerNotReady()
    {
        this.icon.sprite = this.timerIconSprite;
        this.icon.rectTransform.rotation = Quaternion.Euler(0.0f, -20.0f, 0.0f);
        // The timer ring uses its own sprite and asymmetric offsets; UpdateTavernIcon restores the
        // mission sprite and the 3-unit inset before each state is applied.
        this.iconProgressFill.sprite = this.timerProgressFill;
        this.iconProgressFill.rectTransform.offsetMax = new Vector2(15.0f, 2.0f);
        this.iconProgressFill.rectTransform.offsetMin = new Vector2(-13.0f, -3.0f);
        this.iconProgressFillBackground.gameObject.SetActive(true);
    }

    private void SetClaimReward()
    {
        this.icon.sprite = this.chestIconSprite;
        this.icon.rectTransform.rotation = Quaternion.Euler(0.0f, -20.0f, 0.0f);
        this.iconProgressFillBackground.gameObject.SetActive(false);
        // The animator runs only in the claim state, because every refresh disables it first.
        this.iconAnimator.enabled = true;
    }

    /// <summary>
    /// The three thresholds are checked in order without else, so the last one met wins, and each
    /// compares WallLvl with its condition minus one. With conditions 3, 5 and 8 and WallLvl 4: 4
    /// &gt;= 2 and 4 &gt;= 4 hold but 4 &gt;= 7 fails, so the second position applies. Below the
    /// first threshold, both positions keep their current values.
    /// </summary>
    private void SetBartender()
    {
        if (PlayerPrefsController.WallLvl >= ConfigPrefsController.tavernWallUnlockCondition[0] - 1)
        {
            this.bartender.transform.localPosition = new Vector3(-1.5f, 0.6f, 3);
            this.iconCanvas.transform.localPosition = new Vector3(-0.6f, 1f, 4);
        }

        if (PlayerPrefsController.WallLvl >= ConfigPrefsController.tavernWallUnlockCondition[1] - 1)
        {
            this.bartender.transform.localPosition = new Vector3(-1f, 0.6f, 2.8f);
            this.iconCanvas.transform.localPosition = new Vector3(-0.5f, 1f, 4.7f);
        }

        if (PlayerPrefsController.WallLvl >= ConfigPrefsController.tavernWallUnlockCondition[2] - 1)
        {
            this.bartender.transform.localPosition = new Vector3(-2.6f, 0.6f, 3.6f);
            this.iconCanvas.transform.localPosition = new Vector3(-1.35f, 1.2f, 4.7f);
        }
    }

    #endregion

    #region EVENT_CALLBACKS

    private void OnTimeRetrieved()
    {
        UpdateTavernIcon();
    }

    private void OnChallengeCompleted()
    {
        TryMoveToIcon();
        UpdateTavernIcon();
    }

    #endregion

    #region PUBLIC_METHODS

    public void OpenMissionUI()
    {
        this.sfxController.PlaySound(SfxUI.ClickDefault);
        this.uiController.CloseAllLayers();
        this.mainController.HideOffer();
        // The challenges window opens only while the time retriever is initialized; otherwise the
        // offline dialog is shown.
        if (this.timeRetriever.status == AbstractStationEngineComponent.ComponentStatus.INITIALIZED)
        {
            this.tavernWindow = GameObject.Instantiate(Resources.Load<GameObject>("Tavern/TavernChallenges"));
            // On a first visit or a new mission, firstTime is set to 1 and hasNewMission to 0, and
            // the glow is re-evaluated; an active tavern window keeps the glow off.
            if (tavernController.CheckFirstTime() || this.tavernController.newMissionAvailable)
            {
                this.tavernController.firstTime = 1;
                this.tavernController.hasNewMission = 0;
                TryIconGlow();
            }
        }
        else
        {
            UIGenericDialog.CreateGenericDialogCloseable("TAVERN/offline", 350, 200, false);
        }
    }

    public void UpdateTavernIcon()
    {
        // Each refresh first restores the default look (animator off, spin tween cancelled,
        // 20-unit icon inset, mission fill sprite with a 3-unit inset), so each state setter
        // changes only what differs.
        this.iconAnimator.enabled = false;
        LeanTween.cancel(this.icon.gameObject);
        this.icon.rectTransform.offsetMax = new Vector2(-20.0f, -20.0f);
        this.icon.rectTransform.offsetMin = new Vector2(20.0f, 20.0f);
        this.iconProgressFill.sprite = this.missionProgressFill;
        this.iconProgressFill.rectTransform.offsetMax = new Vector2(-3.0f, -3.0f);
        this.iconProgressFill.rectTransform.offsetMin = new Vector2(3.0f, 3.0f);

        // UpdateTavernIcon is public and may run before Start has injected these, so they are
        // fetched here on demand.
        if (this.timeRetriever == null)
        {
            this.timeRetriever = StationInjector.the.InjectInstance<StationEngineTimeRetriever>();
        }
        if (this.tavernController == null)
        {
            this.tavernController = StationInjector.the.InjectInstance<TavernController>();
        }

        if (this.timeRetriever.status == AbstractStationEngineComponent.ComponentStatus.INITIALIZED)
        {
            if (tavernController.CheckTimerReady())
            {
                // The chest shows only when the daily is completed and its reward is not yet
                // claimed; every other ready case shows the mission or archer icon.
                if (tavernController.CheckDailyCompleted() && !tavernController.CheckClaimedReward())
                {
                    SetClaimReward();
                }
                else
                {
                    SetReady();
                }
            }
            else
            {
                SetTimerNotReady();
                // The fill is the timer's current value over its configured time; for example, 30
                // of 120 gives 0.25.
                this.iconProgressFill.fillAmount = this.tavernController.tavernTimer.currentValue / this.tavernController.tavernTimer.configuration.time;
            }
        }
        else
        {
            SetNoConnection();
        }

        // Glow and bartender run after the state branch on every path, including no connection.
        TryIconGlow();
        SetBartender();
    }

    /// <summary>
    /// Glow is wanted on a first visit, on an unclaimed completed daily, on a completed challenge
    /// while the daily is still open, or when a new mission is available.
    /// </summary>
    public bool CheckTavernGlow()
    {
        return (tavernController.CheckFirstTime())
                || (tavernController.CheckDailyCompleted() && !tavernController.CheckClaimedReward())
                || (tavernController.CheckChallengeCompleted() && !tavernController.CheckDailyCompleted())
                || (tavernController.newMissionAvailable);
    }

    public void TryIconGlow()
    {
        // Glow needs time to be online, a glow reason, no open tavern window, and the Castle screen.
        // A closed window is inactive before its destruction, so the glow returns as it closes.
        if ((this.timeRetriever.status == AbstractStationEngineComponent.ComponentStatus.INITIALIZED)
            && (CheckTavernGlow())
            && (this.tavernWindow == null || !this.tavernWindow.activeSelf) && (MainController.worldScreen == WorldScreen.Castle))
        {
            this.glowImage.enabled = true;
            float time = 0.4f;
            LeanTweenType easeType = LeanTweenType.easeInOutSine;
            // Alpha ping-pongs to 0.25 every 0.4 s and keeps running while timeScale is 0. The pulse
            // of an earlier refresh is stopped and restarts from full alpha, so pulses don't pile up.
            LeanTween.cancel(glowImage.gameObject);
            glowImage.color = Color.white;
            LeanTween.color(glowImage.GetComponent<RectTransform>(), new Color(1, 1, 1, 0.25f), time).setEase(easeType).setLoopPingPong().setIgnoreTimeScale(true);
        }
        else
        {
            this.glowImage.enabled = false;
        }
    }

    public void TryMoveToIcon()
    {
        // The camera moves toward the tavern only on the Castle screen and only while the
        // controller's moveToIcon flag is set.
        if (MainController.worldScreen == WorldScreen.Castle && tavernController.moveToIcon)
        {
            StationInjector.the.InjectInstance<Touch_Battle>().MoveCameraToEdge();
        }
    }
    #endregion

    #region PRIVATE_METHODS

    private void OnDestroy()
    {
        // Start may not have run, so each unsubscription is guarded by its own null check.
        if (this.timeRetriever != null)
        {
            this.timeRetriever.onTimeRetrieved.RemoveCallback(this.OnTimeRetrieved, false);
        }

        if (this.tavernController != null)
        {
            this.tavernController.challengeCompleted.RemoveCallback(this.OnChallengeCompleted, false);
            this.tavernController.tavernTimer.onFinish.RemoveCallback(this.TryMoveToIcon, false);
        }

        StationInjector.the.RemoveObject<TavernUIIcon>(false);
    }
    #endregion
}
