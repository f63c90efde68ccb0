/*
 * Pops a message up from near-zero scale, then fades its text and image to transparent and
 * destroys its GameObject. Awake starts the scale tween, whose completion starts both fades after
 * a delay; only the text fade's completion destroys the object. Every tween ignores time scale, so
 * it runs even while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageAnimation : MonoBehaviour 
{
	/// <summary>
	/// Read in Awake and used as the starting colours of the fades.
	/// </summary>
	private Color initialColorText;
	private Color initialColorImage;

	public RectTransform myTransform;
	public Text myText;
	public Image myImage;

	//Animation time variables
	public float animationMoveTime = 1.5f;
	public LeanTweenType leantweenMoveAnimation = LeanTweenType.easeInOutSine;
	public float animationDissapearTime = 0.5f;
	public LeanTweenType leantweenDissapearAnimation = LeanTweenType.easeInOutSine;
	private float animationDelayTime=0.5f;
	private Color finalColor=new Color(0f,0f,0f,0f);

	private void Awake(){

		initialColorText = myText.color;
		initialColorImage= myImage.color;

		myTransform.localScale=new Vector3(0.01f,0.01f,0.01f);
		LeanTween.scale (myTransform.gameObject, new Vector3 (1, 1, 1), animationMoveTime).setEase (leantweenMoveAnimation).setOnComplete(FinishedScaling).setIgnoreTimeScale (true);

	}
		
	private void FinishedScaling()
	{
		LeanTween.value (gameObject, initialColorText, finalColor, animationDissapearTime).setOnUpdate ((Color val)=>{myText.color=val;}).setOnComplete(FinishedAnimation).setEase(leantweenDissapearAnimation).setDelay (animationDelayTime).setIgnoreTimeScale (true);
		// This fade has no completion callback: it shares duration, delay and ease with the text
		// fade, so that callback ends both.
		LeanTween.value (gameObject, initialColorImage, finalColor, animationDissapearTime).setOnUpdate ((Color val)=>{myImage.color=val;}).setEase(leantweenDissapearAnimation).setDelay (animationDelayTime).setIgnoreTimeScale (true);
	}

	private void FinishedAnimation()
	{
		Destroy (this.gameObject);
	}
}
