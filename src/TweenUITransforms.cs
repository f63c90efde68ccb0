/*
 * Animates a UI target between two RectTransforms, moving, scaling and recolouring it with
 * LeanTween while ignoring time scale. TweenFromTo and TweenToFrom cancel tweens running on
 * target, then call RunTween with the matching endpoints, time and easing. RunTween snaps and
 * reparents the target to the start transform and starts each enabled tween. When the last-started
 * tween finishes, TweenCompleted dispatches onTweenCompleted and reparents the target under the
 * destination.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TweenUITransforms : MonoBehaviour
{

	public GameObject target;
	public RectTransform fromTransform;
	public RectTransform toTransform;
	public RectTransform[] alphaFadeTargets;
	public bool tweenPosition = true;
	public bool tweenScale = true;
	public bool tweenAlpha = false;
	public float tweenFromToTime = 1f;
	public float tweenToFromTime = 1f;
	public LeanTweenType tweenFromToType;
	public LeanTweenType tweenToFromType;
	public Color fromColor = new Color(1, 1, 1, 1);
	public Color toColor = new Color(1, 1, 1, 1);

	public StationSignal onTweenCompleted = new StationSignal();

	public void RunTween(RectTransform from, RectTransform to, float tweenTime, LeanTweenType tweenType)
	{
		// Keeps the last tween started, so only that one gets the completion callback; if no tween
		// is enabled it stays null and no completion fires.
		LTDescr ltDescr = null;

		// Move to source 
		RectTransform rt = target.GetComponent<RectTransform>();
		rt.position = from.position;
		// Parent to source
		target.transform.SetParent(from, true);

		// TWEEN
		// Move to position
		if (tweenPosition)
		{
			// The move goal is the offset between the anchored positions: for example, to (200,0)
			// minus from (50,0) gives (150,0).
			ltDescr = LeanTween.move(rt, to.anchoredPosition - from.anchoredPosition, tweenTime).setEase(tweenType).setIgnoreTimeScale(true);
		}

		// Scale to position
		if (tweenScale)
		{
			ltDescr = LeanTween.scale(rt, to.localScale, tweenTime).setEase(tweenType).setIgnoreTimeScale(true);
		}

		// Alpha to position
		if (tweenAlpha )
		{
			if (alphaFadeTargets.Length > 0)
			{
				for (int i = 0; i < alphaFadeTargets.Length; i++)
				{
					// check for image
					Image img = alphaFadeTargets[i].GetComponent<Image>();
					Text txt = alphaFadeTargets[i].GetComponent<Text>();

					if (img != null)
					{
						// Each fade is reset to fromColor first, so it starts from the same colour
						// every run.
						img.color = fromColor;
						ltDescr = LeanTween.color(img.rectTransform, toColor, tweenTime).setEase(tweenType).setIgnoreTimeScale(true);
					}

					if (txt != null)
					{
						txt.color = fromColor;
						ltDescr = LeanTween.colorText(txt.rectTransform, toColor, tweenTime).setEase(tweenType).setIgnoreTimeScale(true);
					}
				}
			}
		}

		if (ltDescr != null)
		{
			ltDescr.setOnComplete(() => TweenCompleted(to));
		}
	}
	
	public void TweenFromTo()
	{
		LeanTween.cancel(target);
		RunTween(fromTransform, toTransform, tweenFromToTime, tweenFromToType);
	}

	public void TweenToFrom()
	{
		LeanTween.cancel(target);
		RunTween(toTransform, fromTransform, tweenToFromTime, tweenToFromType);
	}

	void TweenCompleted(RectTransform to)
	{
		// Listeners run before reparenting, so they still see the target under the source
		// transform.
		onTweenCompleted.Dispatch();

		// Parent to the destination
		target.transform.SetParent(to, true);
	}
}
