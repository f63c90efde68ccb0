/*
 * Fades the defeat screen in from transparent and sends its two buttons on to
 * ChallengeGameManager. Awake blanks every graphic and starts the fade, which ignores time scale
 * so it plays even while the game is frozen. Start registers the object as a UI layer, and
 * LoadMain and ResetChallenge close that layer before the manager loads a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeLose : MonoBehaviour
{
    public Image imageBackground;
    public Image imageSkull;
    public Image imageBow;
    public Text textDefeat;
    
    ChallengeGameManager challengeGameManager = null;
    UILayersController uiLayersController;

    public LeanTweenType leantweenAppearAnimation = LeanTweenType.easeInOutSine;
    public float animationAppearTime = 0.5f;
    public float animationDelayTime = 0.5f;
    public LeanTweenType leantweenDessappearAnimation = LeanTweenType.easeInOutSine;
    public float animationDessappearTime = 0.5f;

    /// <summary>
    /// The fade runs from fully transparent black to opaque white, so the colour channels ramp up
    /// together with alpha.
    /// </summary>
    Color colorOff = new Color(0f, 0f, 0f, 0f);
    Color colorOn = new Color(1f, 1f, 1f, 1f);

    private void Awake()
    {
        imageBackground.color = colorOff;
        imageSkull.color = colorOff;
        imageBow.color = colorOff;
        textDefeat.color = colorOff;
        // The fade starts in Awake, right after blanking, so the graphics never show at full
        // colour before the tween begins.
        AnimationStepA();
    }

    void Start ()
    {
        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
        uiLayersController = StationInjector.the.InjectInstance<UILayersController>();
        uiLayersController.AddLayer(gameObject);
    }

    void AnimationStepA()
    {
        LeanTween.value(gameObject, colorOff, colorOn, animationAppearTime).setOnUpdate(
        (val) =>
        {
            imageBackground.color = val;
            imageSkull.color = val;
            imageBow.color = val;
            textDefeat.color = val;

        }).setEase(leantweenAppearAnimation).setIgnoreTimeScale(true);
    }

    public void LoadMain()
    {
        // The layer that Start added is closed first, so the layer stack is unwound before the
        // scene changes.
        uiLayersController.CloseLastLayer();
        challengeGameManager.LoadMain();
    }

    public void ResetChallenge()
    {
        uiLayersController.CloseLastLayer();
        challengeGameManager.ResetScene();
    }
}
