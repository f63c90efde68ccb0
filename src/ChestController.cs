/*
 * Shows a chest opening while the game is frozen. The chest drops from above into place, its
 * Animator receives the open trigger, and a reward canvas is then spawned and given this
 * controller. That canvas later calls DestroyController, which closes the layer and unfreezes the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestController : MonoBehaviour
{
    public ChestGrade chestGrade;
    public RectTransform transformChest;
    public Animator animatorChest;
    
    private GameObject canvasObjectChest;
    private TimeController timeController;
    private UILayersController uiLayersController;
    private AudioSource audioSource;
    private float offsetY = -50f;

    //---------------------------------------------------------
    // MONO BEHAVIOUR
    //---------------------------------------------------------

    public void Initialize()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        timeController = StationInjector.the.InjectInstance<TimeController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        timeController.FreezeGame();

        // The chest starts 450 units above center, and AnimationShowChest then moves it to offsetY
        // over 0.4s.
        transformChest.anchoredPosition = new Vector2(0.0f, 450f);
        
        AnimationShowChest();
        // The 0.808s sound delay is counted from Initialize, separately from the move-and-open
        // chain.
        LeanTween.delayedCall(0.808f, PlaySound).setIgnoreTimeScale(true);

        uiLayersController.AddLayer(this.gameObject, false);
    }
    
    private void AnimationShowChest()
    {
        LeanTween.move(transformChest, new Vector2(0.0f, offsetY), 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.linear).setOnComplete(AnimationOpenChest);
    }
    
    private void AnimationOpenChest()
    {
        animatorChest.SetTrigger("Open");
        // The reward appears 1.2s after the open trigger, which is 1.6s after Initialize.
        LeanTween.delayedCall(1.2f, SpawnReward).setIgnoreTimeScale(true);
    }

    private void SpawnReward()
    {
        canvasObjectChest = Instantiate(Resources.Load<GameObject>("Canvas/Chest/CanvasChestReward"));
        var chestUI = canvasObjectChest.GetComponent<ChestUI>();
        chestUI.Initialize(this, chestGrade);
    }

    private void PlaySound()
    {
        audioSource.Play();
    }
    
    public void DestroyController()
    {
        uiLayersController.CloseLastLayer(true);
        timeController.UnfreezeGame();
    }
}
