/*
 * Pause window that freezes time while it is open and restores normal speed when it closes. It
 * loads the invert-input toggle from ChallengeGameManager.invertInput and writes changes back. The
 * reset and back buttons each open a confirmation dialog whose accept handler calls ResetChallenge
 * or LoadMain; both close the window before the manager changes scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUIPause : MonoBehaviour
{
	TimeController timeController;
	UILayersController uiLayersController;
    ChallengeGameManager challengeGameManager;
    UIInteractableDialog confirmDialog;

    public Toggle invertToggle;
    UILayer layer;
    
    // Use this for initialization
    void Start ()
	{ 
        timeController = StationInjector.the.InjectInstance<TimeController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();

		// The window freezes time in its own Start as well, so the game is paused however the
		// window was created.
		timeController.FreezeGame();

        invertToggle.isOn = ChallengeGameManager.invertInput;

        // The layer is kept so that Update can tell whether this window is the top layer.
        layer = uiLayersController.AddLayer(gameObject);
    }

    public void SetInvertInput(Toggle toggle)
    {
        ChallengeGameManager.invertInput = toggle.isOn;
    }

    public void ButtonResetPause()
    {
        confirmDialog = UIInteractableDialog.CreateGenericDialogInteractable("TAVERN/ui_reset", "TAVERN/ui_reset_confirm", "TAVERN/ui_reset", "NORMAL/cancel", 350f, 250f);
        confirmDialog.onAcceptDialog.AddSingleCallback(ResetChallenge);
        confirmDialog.onCancelDialog.AddSingleCallback(CloseConfirmDialog);
    }

    public void ButtonBackPause()
    {
        confirmDialog = UIInteractableDialog.CreateGenericDialogInteractable("TAVERN/ui_back", "TAVERN/ui_exit_confirm", "TAVERN/ui_back", "NORMAL/cancel", 350f, 250f);
        confirmDialog.onAcceptDialog.AddSingleCallback(LoadMain);
        confirmDialog.onCancelDialog.AddSingleCallback(CloseConfirmDialog);
    }

    public void LoadMain()
    {
        CloseWindow();
        challengeGameManager.LoadMain();
    }

    public void ResetChallenge()
    {
        CloseWindow();
        challengeGameManager.ResetScene();
    }

    public void CloseConfirmDialog()
    {
        
        // Cancel destroys only the dialog; the pause window stays open.
        Destroy(confirmDialog.gameObject);
    }

    public void CloseWindow()
	{
        uiLayersController.CloseLastLayer();
		// Normal speed is restored before the object goes away, so the game does not stay frozen.
		timeController.SetNormalSpeed();
		Destroy(gameObject);
	}

	private void Update()
	{

		// Escape closes the window only when it is the top layer and no layer has already closed
		// this frame, so a single press does not close both a dialog and this window.
		if (Input.GetKeyDown(KeyCode.Escape) && uiLayersController.currentLayer == layer && !uiLayersController.layerClosedThisFrame)
		{
			CloseWindow();
		}
	}
}
