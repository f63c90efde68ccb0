/*
 * Drives the challenge HUD. Each frame it positions the power-fill effect, drains the wave timer
 * bar, and opens the pause menu on Escape. It also mirrors the manager's lives through lifeSlot
 * objects. It registers itself in Awake so ChallengeGameManager can resolve it in Start and call
 * UpdateLifeSlots. It hides the pause button when onGameEnd fires, and on destroy it unsubscribes
 * and unregisters.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUIController : MonoBehaviour
{
	public Image archerPowerFill;
	public float fillEffectOffset = 122;
	public Image waveTimerFill;
	public RectTransform archerPowerFillEffect;
    public GameObject pauseButton;
    public GameObject[] lifeSlot;

    ChallengeConfigurableSpawner challengeConfigurableSpawner;
    TimeController timeController;
    UILayersController uiLayersController;
    ChallengeGameManager gameManager;

    private void Awake()
	{
        StationInjector.the.SetObject(this);
	}

	private void Start()
	{
        // The spawner arrives through a callback rather than a return value, so it stays null
        // until SetConfigurableSpawner runs; TryUpdateWaveDurationFill checks for that.
        StationInjector.the.TryOrDelegateInjection<ChallengeConfigurableSpawner>(SetConfigurableSpawner);
        timeController = StationInjector.the.InjectInstance<TimeController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        gameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
        gameManager.onGameEnd.AddCallback(DisablePauseButton);
        UpdateLifeSlots();
        uiLayersController.SetBaseLayer(gameObject);
    }

    void SetConfigurableSpawner(object instance)
    {
        challengeConfigurableSpawner = (ChallengeConfigurableSpawner)instance;
    }

    void Update()
	{
        UpdateBarFill();
        TryUpdateWaveDurationFill();
        TryPauseGame();
	}

    public void UpdateLifeSlots()
    {
        for(int i = 0; i < lifeSlot.Length; i ++)
        {
            // Slot i is shown when lives are at least i+1; for example, 2 lives with 3 slots show
            // slots 0 and 1.
            lifeSlot[i].SetActive(gameManager.playerLives >= i + 1);
        }
    }

    void UpdateBarFill()
	{
		// x is the fill fraction times the bar width minus the offset; for example, 0.5 × 400 −
		// 122 = 78, which keeps the effect at the edge of the fill.
		this.archerPowerFillEffect.anchoredPosition = new Vector3(this.archerPowerFill.fillAmount * this.archerPowerFill.rectTransform.rect.width - this.fillEffectOffset, this.archerPowerFillEffect.localPosition.y);		
	}

    void TryUpdateWaveDurationFill()
    {
        if (challengeConfigurableSpawner != null && challengeConfigurableSpawner.waveConfiguration != null)
        {
            // The bar shows the remaining fraction; for example, a counter of 15 with a duration
            // of 60 gives 0.75.
            waveTimerFill.fillAmount = 1f - (challengeConfigurableSpawner.waveSpawnCounter / challengeConfigurableSpawner.waveConfiguration.duration);
        }
    }

    public void OpenPauseMenu()
    {
        // The menu opens only when no other layer is on top, so Escape or the button cannot stack
        // a pause menu over another window.
        if (uiLayersController.onBaseLayer)
        {
            timeController.FreezeGame();

            Instantiate(Resources.Load("Windows/CanvasChallengePause"));
        }
    }

    void TryPauseGame() 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OpenPauseMenu();
        }
    }

    void DisablePauseButton()
    {
        pauseButton.SetActive(false);
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.onGameEnd.RemoveCallback(DisablePauseButton, false);
        }
        StationInjector.the.RemoveObject<ChallengeUIController>();
    }
}
