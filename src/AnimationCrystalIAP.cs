/*
 * Drops a crystal image from above onto a random spot near the center while spinning it, then
 * fades it out and destroys its object. Awake picks the random landing point and angle and places
 * the crystal at y 400 above that x, and Start begins the fall. Each step's completion callback
 * starts the next, so the steps run fall, fade, destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationCrystalIAP : MonoBehaviour
{
	public RectTransform transformCrystal;

	private Image imageCrystal;

	private Vector2 targetPosition;

	private float targetRotation;

	/// <summary>
	/// Half-extents of the landing box: x is drawn from -250 to 250 and y from -20 to 20 in
	/// anchored units.
	/// </summary>
	private Vector2 maxDistanceCenter = new Vector2(250f, 20f);

	private float maxDelay = 0.5f;

	private LeanTweenType tweenEaseSelected = LeanTweenType.easeOutBounce;

	private float maxRotation = 70f;

	private void Awake()
	{
		imageCrystal = transformCrystal.GetComponent<Image>();
		targetPosition = new Vector2(UnityEngine.Random.Range(-maxDistanceCenter.x, maxDistanceCenter.x), UnityEngine.Random.Range(-maxDistanceCenter.y, maxDistanceCenter.y));
		targetRotation = UnityEngine.Random.Range(-maxRotation, maxRotation);
		transformCrystal.anchoredPosition = new Vector2(targetPosition.x, 400f);
	}

	private void Start()
	{
		AnimationStepFallDown();
	}

	private void AnimationStepFallDown()
	{
		float delay = UnityEngine.Random.Range(0f, maxDelay);
		float time = 1.5f;
		// Only the move tween starts the fade on completion; the rotation uses the same delay and
		// duration, so both finish together.
		LeanTween.move(transformCrystal, targetPosition, time).setDelay(delay).setEase(tweenEaseSelected).setOnComplete(AnimationStepDissapear);
		LeanTween.rotateAroundLocal(transformCrystal, Vector3.forward, targetRotation, time).setDelay(delay).setEase(tweenEaseSelected);
	}

	private void AnimationStepDissapear()
	{
		Color endValue = new Color(0f, 0f, 0f, 0f);
		LeanTween.value(base.gameObject, Color.white, endValue, 0.5f).setOnUpdate(delegate(Color val)
		{
			imageCrystal.color = val;
		}).setOnComplete(AnimationStepDestroy);
	}

	private void AnimationStepDestroy()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
