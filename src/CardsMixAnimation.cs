/*
 * Plays a fusion sequence that turns several identical cards into one card of the next grade while
 * the game is frozen. Initialize spawns one copy per slot and starts a chain of LeanTween delays
 * and completion callbacks: ShowCards, MergeCards, GlowMix, ShowNewCard, ExaltNewCard and
 * DestroyMe, each scheduling the next. Every tween runs on unscaled time, so the chain does not
 * depend on Time.timeScale during the freeze. DestroyMe unfreezes, notifies the inventory menu,
 * closes the UI layer opened in Initialize and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardsMixAnimation : MonoBehaviour
{
    public Image imageBackground;
    public RectTransform[] transformCards;
    public RectTransform transformCardResult;
    public Image imageMixEffect;

    private TimeController timeController;
    private CardsController cardsController;
    private UILayersController uiLayersController;
    private UIInventoryMenu uiInventoryMenu;
    private AudioSource audioSource;
    
    private Color colorBackground;
    /// <summary>
    /// One entry per spawned input card, filled by SpawnCardsToMix. ShowCards, MergeCards and
    /// ShowNewCard iterate all three entries, so every entry must be set before they run.
    /// </summary>
    private RectTransform[] transformCardsMerge = new RectTransform[3];
    private RectTransform transformCardResultMerge;
    private CardEffect newCardEffect;
    private CardGrade newCardGrade;

    //---------------------------------------------------------
    // MONO BEHAVIOUR
    //---------------------------------------------------------

    void Awake()
    {
    }
    
    /// <summary>
    /// Call once right after instantiation. It resolves dependencies, freezes the game and starts
    /// the whole sequence, so nothing animates until it runs.
    /// </summary>
    public void Initialize(UIInventoryMenu uiInventoryMenu, CardEffect cardEffect, CardGrade cardGrade)
    {
        cardsController = StationInjector.the.InjectInstance<CardsController>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        audioSource = gameObject.GetComponent<AudioSource>();
        timeController = StationInjector.the.InjectInstance<TimeController>();
        timeController.FreezeGame();

        this.uiInventoryMenu = uiInventoryMenu;
        
        // The designed background color is kept so ShowCards can fade from transparent back to it.
        colorBackground = imageBackground.color;
        var colorTransparent = new Color(0, 0, 0, 0);
        imageBackground.color = colorTransparent;
        imageMixEffect.color = colorTransparent;
        imageMixEffect.enabled = false;

        newCardEffect = cardEffect;

        // Aqui ele usa no Lvl+1 pois a carta mixada será maior
        newCardGrade = cardGrade + 1;

        SpawnCardsToMix(cardGrade);

        uiLayersController.AddLayer(this.gameObject, false);
    }

    private void SpawnCardsToMix(CardGrade cardGrade)
    {
        var path = cardsController.GetCardPath(newCardEffect, cardGrade);

        for (var i = 0; i < transformCards.Length; i++)
        {
            var objectToSpawn = Instantiate(Resources.Load<GameObject>(path));
            var spawnObjectTransform = objectToSpawn.GetComponent<RectTransform>();
            spawnObjectTransform.SetParent(transformCards[i]);
            // Kept at near-invisible scale until ShowCards tweens it to 1.
            spawnObjectTransform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            spawnObjectTransform.anchoredPosition = Vector2.zero;
            transformCardsMerge[i] = spawnObjectTransform;

            var cardUI = objectToSpawn.GetComponent<CardUI>();
            cardUI.Initialize(newCardEffect, cardGrade);
        }
        
        LeanTween.delayedCall(0.5f, ShowCards).setIgnoreTimeScale(true);
    }

    private void ShowCards()
    {
        LeanTween.color(imageBackground.rectTransform, colorBackground, .5f).setIgnoreTimeScale(true);
        
        for (var i = 0; i < transformCardsMerge.Length; i++)
        {
            // The scale tween lasts 0.65s and MergeCards follows 0.7s after ShowCards starts, so
            // the cards finish popping in before they merge.
            LeanTween.scale(transformCardsMerge[i], new Vector3(1.0f, 1.0f, 1.0f), .65f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeOutElastic);
        }
        
        LeanTween.delayedCall(0.7f, MergeCards).setIgnoreTimeScale(true);
    }

    private void MergeCards()
    {
        for (var i = 0; i < transformCardsMerge.Length; i++)
        {
            // SetParent keeps the world position by default, so the card stays put visually and
            // then tweens its anchored position to the center of slot 0.
            transformCardsMerge[i].SetParent(transformCards[0]);
            LeanTween.move(transformCardsMerge[i], Vector3.zero, 1.0f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInElastic);
        }
        
        // The glow starts 0.8s into the 1.0s move, and its 0.8s fade-in ends at 1.6s. By then the
        // inputs are covered and at rest when ShowNewCard destroys them.
        LeanTween.delayedCall(0.8f, GlowMix).setIgnoreTimeScale(true);
    }

    private void GlowMix()
    {
        audioSource.Play();
        imageMixEffect.enabled = true;
        LeanTween.color(imageMixEffect.rectTransform, new Color(1f,1f,1f,1f), .8f).setIgnoreTimeScale(true).setOnComplete(ShowNewCard);
    }

    private void ShowNewCard()
    {
        for (var i = 0; i < transformCardsMerge.Length; i++)
        {
            // The inputs are destroyed while the glow is fully opaque, which hides the swap to the
            // result card.
            Destroy(transformCardsMerge[i].gameObject);
        }
        
        var path = cardsController.GetCardPath(newCardEffect, newCardGrade);
        var objectToSpawn = Instantiate(Resources.Load<GameObject>(path));
        var spawnObjectTransform = objectToSpawn.GetComponent<RectTransform>();
        spawnObjectTransform.SetParent(transformCards[0]);
        spawnObjectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        spawnObjectTransform.anchoredPosition = Vector2.zero;
        transformCardResultMerge = spawnObjectTransform;

        var cardUI = objectToSpawn.GetComponent<CardUI>();
        cardUI.Initialize(newCardEffect, newCardGrade);

        // Fading the glow back to transparent reveals the result. ExaltNewCard runs only after
        // this fade ends.
        LeanTween.color(imageMixEffect.rectTransform, new Color(1f,1f,1f,0f), .8f).setIgnoreTimeScale(true).setOnComplete(ExaltNewCard);
    }

    private void ExaltNewCard()
    {
        LeanTween.scale(transformCardResultMerge, new Vector3(1.3f, 1.3f, 1.3f), 0.35f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInOutSine);
        // The 0.35s grow to 1.3 finishes well inside the 1.0s delay, so the enlarged card stays on
        // screen briefly before teardown.
        LeanTween.delayedCall(1.0f, DestroyMe).setIgnoreTimeScale(true);
    }

    private void DestroyMe()
    {
        // These calls undo FreezeGame and AddLayer from Initialize. FusedCard lets the inventory
        // menu react before this object is destroyed.
        timeController.UnfreezeGame();
        uiInventoryMenu.FusedCard();
        uiLayersController.CloseLastLayer(false);
        Destroy(gameObject);
    }
}
