/*
 * Runs the chest reward screen. Two face-down cards burst out from the center, and the player taps
 * each one to reveal a card drawn for the chest grade. A tap draws, saves and logs the card at
 * once, then flips the slot in two 90-degree halves, swapping the back for the drawn card at the
 * edge-on midpoint. cardFlippingObject acts as a lock, so only one flip runs at a time. Once both
 * slots are flipped, Update counts down on unscaled time, then closes this layer, tells the
 * ChestController to tear down, and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestUI : MonoBehaviour
{
    public RectTransform transformCardLeft;
    public RectTransform transformCardRight;
    public Image imageBackgroundCardLeft;
    public Image imageBackgroundCardRight;
    public Image imageGlowCardLeft;
    public Image imageGlowCardRight;
    public Image imageBackground;
    
    private CardsController cardsController;
    private UILayersController uiLayersController;
    private AudioSource audioSource;
    private ChestController chestController;
    private ChestGrade chestGrade;
    
    private Color colorBackground;
    private Vector2 finalPositionCardLeft;
    private Vector2 finalPositionCardRight;
    /// <summary>
    /// Seconds to wait after the second flip before closing, reduced by unscaled delta in Update.
    /// </summary>
    private float timeDelayDestroy = 4.0f;
    /// <summary>
    /// Gate for taps. It is set by AnimationSetGlowTouch, which runs as soon as the 2s burst tweens
    /// start, not when they end.
    /// </summary>
    private bool finishedChestUnlock;
    private bool flippedLeft;
    private bool flippedRight;
    /// <summary>
    /// Remembers which slot is flipping, because the tween completion callbacks take no arguments.
    /// </summary>
    private int cardFlippingIndex;
    /// <summary>
    /// Non-null from a tap until the second flip half completes. PressCardFlip ignores taps while
    /// it is set.
    /// </summary>
    private GameObject cardFlippingObject;
    private RectTransform cardFlippingTransform;

    private StationEngineFirebase stationEngineFirebase;
    
    //---------------------------------------------------------
    // MONO BEHAVIOUR
    //---------------------------------------------------------

    public void Initialize(ChestController chestController, ChestGrade chestGrade)
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        cardsController = StationInjector.the.InjectInstance<CardsController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        stationEngineFirebase = StationInjector.the.InjectInstance<StationEngineFirebase>();

        this.chestController = chestController;
        this.chestGrade = chestGrade;
        
        imageGlowCardLeft.enabled = false;
        imageGlowCardRight.enabled = false;
        
        // The positions set in the editor become the burst targets. The cards are then collapsed
        // to the center at near-zero scale.
        finalPositionCardLeft = transformCardLeft.anchoredPosition;
        finalPositionCardRight = transformCardRight.anchoredPosition;
        transformCardLeft.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        transformCardRight.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        transformCardLeft.anchoredPosition = Vector2.zero;
        transformCardRight.anchoredPosition = Vector2.zero;
        
        colorBackground = imageBackground.color;
        var colorTransparent = new Color(0, 0, 0, 0);
        imageBackground.color = colorTransparent;
        
        AnimationFadeOn();
        AnimationExplodeChest();

        uiLayersController.AddLayer(this.gameObject, false);
    }
    
    public void PressCardFlip(int cardIndex)
    {
        // Rejects taps during a flip, before the cards are unlocked, and on a slot that is already
        // flipped.
        if (cardFlippingObject != null || !finishedChestUnlock)
            return;

        if (cardIndex == 0 && flippedLeft)
            return;
        
        if (cardIndex == 1 && flippedRight)
            return;
        
        cardFlippingIndex = cardIndex;
        // The card is saved before any animation plays, so the reward is kept even if the screen
        // closes mid-flip.
        var cardBase = cardsController.DrawCard(chestGrade);
        PlayerPrefsController.cardGradeArray.Add(cardBase.CardGrade);
        PlayerPrefsController.cardEffectArray.Add(cardBase.CardEffect);
        PlayerPrefsController.SaveCards();
        
        // cardName is the grade name followed by the effect name, sent together with the current
        // wave.
        stationEngineFirebase.SendCustomAnalitic("gainCard", new string[] { "currentWave", "cardName" }, new string[] { PlayerPrefsController.playerWave.ToString(), cardBase.CardGrade.ToString() + cardBase.CardEffect.ToString() });

        var path = cardsController.GetCardPath(cardBase.CardEffect, cardBase.CardGrade);
        cardFlippingObject = Instantiate(Resources.Load<GameObject>(path));
        cardFlippingTransform = cardFlippingObject.GetComponent<RectTransform>();
        
        if (cardIndex == 0)
        {
            audioSource.Play();
            
            flippedLeft = true;
            imageGlowCardLeft.enabled = false;
            cardFlippingTransform.SetParent(transformCardLeft);
        }
        else if (cardIndex == 1)
        {
            audioSource.Play();

            flippedRight = true;
            imageGlowCardRight.enabled = false;
            cardFlippingTransform.SetParent(transformCardRight);
        }
        
        cardFlippingTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        cardFlippingTransform.anchoredPosition = Vector2.zero;
        // Pre-rotated 180 degrees on Y, so after the slot turns 180 degrees in total the card face
        // ends at 360 and reads correctly.
        cardFlippingTransform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        var cardUI = cardFlippingObject.GetComponent<CardUI>();
        cardUI.Initialize(cardBase.CardEffect, cardBase.CardGrade);
        // Hidden until AnimationFlipCardFinish, when the slot is edge-on.
        cardFlippingObject.SetActive(false);

        if (cardIndex == 0)
        {
            AnimationFlipCardStart(transformCardLeft);
        }
        else if (cardIndex == 1)
        {
            AnimationFlipCardStart(transformCardRight);
        }
    }

    private void Update()
    {
        if (flippedLeft && flippedRight)
        {
            // The countdown starts once both slots are flipped. With the default 4s, the screen
            // closes about four seconds after the second tap.
            timeDelayDestroy -= Time.unscaledDeltaTime;
            if (timeDelayDestroy <= 0)
            {
                // This UI's layer was added after the ChestController's, so it is the last one.
                // ChestController.DestroyController then closes its own layer.
                uiLayersController.CloseLastLayer(false);
                chestController.DestroyController();
                Destroy(gameObject);
            }
        }
    }

    //---------------------------------------------------------
    // ANIMATIONS
    //---------------------------------------------------------
    
    private void AnimationFadeOn()
    {
        LeanTween.color(imageBackground.rectTransform, colorBackground, .5f).setIgnoreTimeScale(true);
    }

    private void AnimationExplodeChest()
    {
        const float timeToMoveLeft = 2f;
        const float timeToMoveRight = 2f;
        var easeType = LeanTweenType.easeOutElastic;
        
        LeanTween.move(transformCardLeft, finalPositionCardLeft, timeToMoveLeft).setIgnoreTimeScale(true).setEase(easeType);
        LeanTween.scale(transformCardLeft, new Vector3(1, 1, 1), timeToMoveLeft).setIgnoreTimeScale(true).setEase(easeType);

        LeanTween.move(transformCardRight, finalPositionCardRight, timeToMoveRight).setIgnoreTimeScale(true).setEase(easeType);
        LeanTween.scale(transformCardRight, new Vector3(1, 1, 1), timeToMoveRight).setIgnoreTimeScale(true).setEase(easeType);

        AnimationSetGlowTouch();
    }
    
    private void AnimationSetGlowTouch()
    {
        finishedChestUnlock = true;
        imageGlowCardLeft.enabled = true;
        imageGlowCardLeft.GetComponent<Animator>().SetTrigger("Refract");
        
        imageGlowCardRight.enabled = true;
        imageGlowCardRight.GetComponent<Animator>().SetTrigger("Refract");
    }
    
    private void AnimationFlipCardStart(RectTransform cardTransformFlipStart)
    {
        // The first half turns 90 degrees in 0.35s, leaving the card edge-on.
        LeanTween.rotateAround(cardTransformFlipStart, Vector3.up, 90.0f, 0.35f).setIgnoreTimeScale(true).setOnComplete(AnimationFlipCardFinish);
    }
    
    private void AnimationFlipCardFinish()
    {
        // Determinar qual face da carta deve ser exibida pós virada (virada ao meio / antes de terminar de virar)
        cardFlippingObject.SetActive(true);

        // For the flipping slot, the back image is hidden and a second 90 degrees completes the
        // 180-degree turn.
        if (cardFlippingIndex == 0)
        {
            imageBackgroundCardLeft.enabled = false;
            LeanTween.rotateAround(transformCardLeft, Vector3.up, 90.0f, 0.35f).setIgnoreTimeScale(true).setOnComplete(AnimationFlipCardFinished);
        }
        else
        {
            imageBackgroundCardRight.enabled = false;
            LeanTween.rotateAround(transformCardRight, Vector3.up, 90.0f, 0.35f).setIgnoreTimeScale(true).setOnComplete(AnimationFlipCardFinished);
        }
    }

    private void AnimationFlipCardFinished()
    {
        // Clearing these releases the lock so the other slot can be tapped.
        cardFlippingObject = null;
        cardFlippingTransform = null;
    }
}
