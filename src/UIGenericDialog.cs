/*
 * Builds simple message popups from two resource prefabs, one closed by the player and one that
 * closes itself after a delay. The static factories instantiate the prefab and set its size,
 * localized text and freeze flag before Unity runs Start, so Start sees the flag and can freeze
 * game time. Awake registers the dialog as a UI layer. ButtonClose can be reached by a click, by
 * Escape or by the timer; it closes the last layer, fires onCloseDialog, unfreezes if needed and
 * destroys the object.
 */
using I2.Loc;
using StationDevelop;
using UnityEngine;
using UnityEngine.UI;

public class UIGenericDialog : MonoBehaviour
{
	/// <summary>
	/// -1 means there is no timer. Any other value is a delay in seconds of unscaled time, so the
	/// timer keeps counting even when the time scale is zero.
	/// </summary>
	public float closeTime = -1;

	private const string DIALOG_PATH_CLOSEABLE = "UI/CanvasGenericDialogCloseable";
	private const string DIALOG_PATH_TIMED = "UI/CanvasGenericDialogTimed";
	private float closeCounter;

	public UnityEngine.UI.Text middleText;
	public RectTransform windowTransform;

	private bool freezeGame;

	private TimeController timeController;
	private UILayersController uiLayersController;

	private UILayer layer;
	public StationSignal onCloseDialog = new StationSignal();

	public static UIGenericDialog CreateGenericDialogCloseable(string textLocalizationKey = "", float width = 350.0f, float height = 200.0f, bool freezeGame = false)
	{
		GameObject newPopupGameObject = Instantiate(Resources.Load<GameObject>(DIALOG_PATH_CLOSEABLE));
		UIGenericDialog popup = newPopupGameObject.GetComponent<UIGenericDialog>();
		popup.windowTransform.sizeDelta = new Vector2(width, height);
		popup.middleText.text = ScriptLocalization.Get(textLocalizationKey);
		popup.freezeGame = freezeGame;

		return popup;
	}

	public static UIGenericDialog CreateGenericDialogTimed(string textLocalizationKey = "", float time = 1f, float width = 500.0f, float height = 100.0f, bool freezeGame = false)
	{
		GameObject newPopupGameObject = Instantiate(Resources.Load<GameObject>(DIALOG_PATH_TIMED));
		UIGenericDialog popup = newPopupGameObject.GetComponent<UIGenericDialog>();
		popup.closeTime = time;
		popup.windowTransform.sizeDelta = new Vector2(width, height);
		popup.middleText.text = ScriptLocalization.Get(textLocalizationKey);
		popup.freezeGame = freezeGame;

		return popup;
	}

	private void Awake()
	{
		timeController = StationInjector.the.InjectInstance<TimeController>();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
		layer = uiLayersController.AddLayer(gameObject, false);
	}

	private void Start()
	{
		if (freezeGame)
		{
			timeController.FreezeGame();
		}
	}

	public void ButtonClose()
	{
		uiLayersController.CloseLastLayer(false);
		onCloseDialog.Dispatch();

		if (freezeGame)
		{
			timeController.UnfreezeGame();
		}

		Destroy(gameObject);
	}

	private void Update()
	{
		if (closeTime != -1)
		{
			closeCounter += Time.unscaledDeltaTime;
			// The comparison is strictly greater: with a time of 1, the dialog closes on the first
			// frame where the summed unscaled deltas exceed one second.
			if (closeCounter > closeTime)
			{
				ButtonClose();
			}
		}
		//else if current layer, press esc to close this
		else if (Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer && !uiLayersController.layerClosedThisFrame)
		{
			ButtonClose();
		}
	}

	private void OnDestroy()
	{
		onCloseDialog.RemoveAllCallbacks();
	}
}
