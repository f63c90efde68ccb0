/*
 * Two-button confirmation popup built from one resource prefab. The static factory fills the
 * title, body and both button labels from localization keys, sizes the window, and stores the
 * freeze flag before Start runs, so Start can freeze game time. Accept and cancel take the same
 * path: close the last UI layer, dispatch their own signal, unfreeze if this dialog froze the
 * game, then destroy the object. Escape is routed to cancel. OnDestroy clears the callbacks of
 * both signals.
 */
using I2.Loc;
using StationDevelop;
using UnityEngine;
using UnityEngine.UI;

public class UIInteractableDialog : MonoBehaviour
{

	private const string DIALOG_PATH_INTERACTEABLE = "UI/CanvasGenericDialogInteracteable";

	public UnityEngine.UI.Text titleText;
	public UnityEngine.UI.Text middleText;
	public UnityEngine.UI.Text acceptText;
	public UnityEngine.UI.Text cancelText;
	public RectTransform windowTransform;

	private bool freezeGame;

	private TimeController timeController;
	private UILayersController uiLayersController;

	private UILayer layer;
	public StationSignal onAcceptDialog = new StationSignal();
	public StationSignal onCancelDialog = new StationSignal();

	public static UIInteractableDialog CreateGenericDialogInteractable(string titleLocalizationKey = "", string bodyLocalizationKey = "", string acceptLocalizationKey = "", string cancelLocalizationKey = "", float width = 350.0f, float height = 250.0f, bool freezeGame = false)
	{
		GameObject newPopupGameObject = Instantiate(Resources.Load<GameObject>(DIALOG_PATH_INTERACTEABLE));
		UIInteractableDialog popup = newPopupGameObject.GetComponent<UIInteractableDialog>();
		popup.windowTransform.sizeDelta = new Vector2(width, height);
		popup.titleText.text = ScriptLocalization.Get(titleLocalizationKey);
		popup.middleText.text = ScriptLocalization.Get(bodyLocalizationKey);
		popup.acceptText.text = ScriptLocalization.Get(acceptLocalizationKey);
		popup.cancelText.text = ScriptLocalization.Get(cancelLocalizationKey);
		popup.freezeGame = freezeGame;

		return popup;
	}

	private void Awake()
	{
		timeController = StationInjector.the.InjectInstance<TimeController>();
		uiLayersController = StationInjector.the.InjectInstance<UILayersController>();

		layer = uiLayersController.AddLayer(gameObject, false);
	}

	public void Start()
	{
		if (freezeGame)
		{
			timeController.FreezeGame();
		}
	}

	public void ButtonAccept()
	{
		// The layer is closed before the signal dispatches, so listeners run after this dialog's
		// layer has already been closed.
		uiLayersController.CloseLastLayer(false);
		onAcceptDialog.Dispatch();

		TryRestoreTimeScale();

		Destroy(gameObject);
	}

	public void ButtonCancel()
	{
		uiLayersController.CloseLastLayer(false);
		onCancelDialog.Dispatch();

		TryRestoreTimeScale();

		Destroy(gameObject);
	}

	/// <summary>
	/// Pairs with the FreezeGame call in Start. It unfreezes only when this dialog froze the game,
	/// so a dialog created with freezeGame false leaves time alone.
	/// </summary>
	private void TryRestoreTimeScale()
	{
		if (freezeGame)
		{
			timeController.UnfreezeGame();
		}
	}

	private void Update()
	{
		// Escape counts as cancel, and only for the topmost layer, not for the one that a close
		// earlier in this frame brought to the top.
		if (Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer && !uiLayersController.layerClosedThisFrame)
		{
			ButtonCancel();
		}
	}

	private void OnDestroy()
	{
		onAcceptDialog.RemoveAllCallbacks();
		onCancelDialog.RemoveAllCallbacks();
	}
}
