// Stand-in for LeanTween (Dented Pixel's tween library, a third-party asset): not the real library but a plain
// replacement written from the game's calls. Tweens advance once a frame through LeanTween.Advance (stand-in
// only, called by the engine stand-in's frame runner); every ease interpolates linearly, and each tween still
// ends exactly on its target.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
	notUsed,
	linear,
	easeInOutSine,
	easeOutElastic,
	easeInElastic,
	easeOutBounce
}

/// <summary>
/// One tween: what it moves, its start (taken when it starts, after its delay), its target and its duration.
/// </summary>
public class LTDescr
{
	internal enum Kind { Call, Move, Scale, ScaleY, RotateZ, RotateAround, Color, ValueFloat, ValueColor }
	enum Loop { None, Clamp, PingPong }

	internal Kind kind;
	internal GameObject target;
	internal Vector3 from;
	internal Vector3 to;
	internal Color fromColor;
	internal Color toColor;
	internal Vector3 axis;
	internal float degrees;
	internal Graphic graphic;
	internal Renderer renderer;
	internal float duration;
	internal bool done;
	Quaternion fromRotation;
	float delay;
	float passed;
	bool started;
	bool forward = true;
	bool useUnScaledTime;
	Loop loop;
	Action onComplete;
	Action<object> onCompleteObject;
	object onCompleteParam;
	Action<float> onUpdateFloat;
	Action<Color> onUpdateColor;

	// Sums of fixed frames miss round numbers by a rounding error: 15 frames of 1/30 s make 0.5 s here.
	const float Epsilon = 1e-5f;

	internal bool hasTarget { get { return !ReferenceEquals(target, null); } }

	#region Settings

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	// Every ease interpolates linearly here.
	public LTDescr setEase(LeanTweenType easeType) { return this; }
	public LTDescr setEaseLinear() { return this; }
	public LTDescr setEaseOutElastic() { return this; }
	public LTDescr setEaseInOutBack() { return this; }

	public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
	{
		this.useUnScaledTime = useUnScaledTime;
		return this;
	}

	/// <summary>
	/// Repeats from the start forever; onComplete never fires.
	/// </summary>
	public LTDescr setLoopClamp()
	{
		loop = Loop.Clamp;
		return this;
	}

	/// <summary>
	/// Goes to the target and back forever; onComplete never fires.
	/// </summary>
	public LTDescr setLoopPingPong()
	{
		loop = Loop.PingPong;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam = null)
	{
		onCompleteObject = onComplete;
		this.onCompleteParam = onCompleteParam;
		return this;
	}

	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		onUpdateFloat = onUpdate;
		return this;
	}

	public LTDescr setOnUpdate(Action<Color> onUpdate)
	{
		onUpdateColor = onUpdate;
		return this;
	}

	#endregion

	#region Frame

	internal float DeltaTime()
	{
		return useUnScaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	/// <summary>
	/// Advances by dt: waits out the delay, takes the start, applies the value, and at the end (never for a
	/// loop) fires onComplete once.
	/// </summary>
	internal void Step(float dt)
	{
		if (!started)
		{
			delay -= dt;
			if (delay > Epsilon)
			{
				return;
			}
			dt = Math.Max(-delay, 0f);
			started = true;
			Begin();
		}
		passed += dt;
		float t = 1f;
		if (duration > 0f && loop == Loop.None)
		{
			t = passed / duration >= 1f - Epsilon ? 1f : passed / duration;
		}
		else if (duration > 0f)
		{
			while (passed >= duration)
			{
				passed -= duration;
				forward = loop == Loop.PingPong ? !forward : forward;
			}
			t = forward ? passed / duration : 1f - passed / duration;
		}
		Apply(t);
		if (loop == Loop.None && t >= 1f)
		{
			done = true;
			onComplete?.Invoke();
			onCompleteObject?.Invoke(onCompleteParam);
		}
	}

	void Begin()
	{
		Transform tr = hasTarget ? target.transform : null;
		switch (kind)
		{
			case Kind.Move:
				from = ((RectTransform)tr).anchoredPosition;
				break;
			case Kind.Scale:
			case Kind.ScaleY:
				from = tr.localScale;
				break;
			case Kind.RotateZ:
				from = tr.localEulerAngles;
				// The shorter way round, as LeanTween turns.
				degrees = ((to.z - from.z) % 360f + 540f) % 360f - 180f;
				break;
			case Kind.RotateAround:
				fromRotation = tr.localRotation;
				break;
			case Kind.Color:
				fromColor = ReadColor();
				break;
		}
	}

	void Apply(float t)
	{
		Transform tr = hasTarget ? target.transform : null;
		switch (kind)
		{
			case Kind.Move:
				((RectTransform)tr).anchoredPosition = t >= 1f ? to : from + (to - from) * t;
				break;
			case Kind.Scale:
				tr.localScale = t >= 1f ? to : from + (to - from) * t;
				break;
			case Kind.ScaleY:
				Vector3 scale = tr.localScale;
				scale.y = Lerp(from.y, to.y, t);
				tr.localScale = scale;
				break;
			case Kind.RotateZ:
				tr.localEulerAngles = new Vector3(from.x, from.y, t >= 1f ? to.z : from.z + degrees * t);
				break;
			case Kind.RotateAround:
				tr.localRotation = fromRotation * Quaternion.AngleAxis(degrees * t, axis);
				break;
			case Kind.Color:
				WriteColor(t >= 1f ? toColor : Color.Lerp(fromColor, toColor, t));
				break;
			case Kind.ValueFloat:
				onUpdateFloat?.Invoke(Lerp(from.x, to.x, t));
				break;
			case Kind.ValueColor:
				onUpdateColor?.Invoke(t >= 1f ? toColor : Color.Lerp(fromColor, toColor, t));
				break;
		}
	}

	static float Lerp(float a, float b, float t)
	{
		return t >= 1f ? b : a + (b - a) * t;
	}

	Color ReadColor()
	{
		SpriteRenderer sprite = renderer as SpriteRenderer;
		return graphic != null ? graphic.color : sprite != null ? sprite.color : renderer != null ? renderer.material.color : toColor;
	}

	void WriteColor(Color color)
	{
		if (graphic != null)
		{
			graphic.color = color;
		}
		else if (renderer is SpriteRenderer sprite)
		{
			sprite.color = color;
		}
		else if (renderer != null)
		{
			renderer.material.color = color;
		}
	}

	#endregion
}

/// <summary>
/// The tweens the game starts. Stand-in only: Advance (one frame) and Reset (drops every tween).
/// </summary>
public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(LTDescr.Kind kind, GameObject target, float time)
	{
		LTDescr tween = new LTDescr { kind = kind, target = target, duration = time };
		tweens.Add(tween);
		return tween;
	}

	#region Tweens

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return Add(LTDescr.Kind.Call, null, delayTime).setOnComplete(callback);
	}

	public static LTDescr delayedCall(float delayTime, Action<object> callback)
	{
		return Add(LTDescr.Kind.Call, null, delayTime).setOnComplete(callback);
	}

	/// <summary>
	/// Moves the anchoredPosition.
	/// </summary>
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.Move, rectTrans.gameObject, time);
		tween.to = to;
		return tween;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.Scale, gameObject, time);
		tween.to = to;
		return tween;
	}

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
	{
		return scale(rectTrans.gameObject, to, time);
	}

	public static LTDescr scaleY(GameObject gameObject, float to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.ScaleY, gameObject, time);
		tween.to = new Vector3(0f, to, 0f);
		return tween;
	}

	/// <summary>
	/// Turns the local z angle to `to`, the shorter way round.
	/// </summary>
	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.RotateZ, gameObject, time);
		tween.to = new Vector3(0f, 0f, to);
		return tween;
	}

	/// <summary>
	/// Turns the local rotation by `add` degrees about the axis.
	/// </summary>
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.RotateAround, gameObject, time);
		tween.axis = axis;
		tween.degrees = add;
		return tween;
	}

	public static LTDescr rotateAround(RectTransform rectTrans, Vector3 axis, float add, float time)
	{
		return rotateAround(rectTrans.gameObject, axis, add, time);
	}

	public static LTDescr rotateAroundLocal(RectTransform rectTrans, Vector3 axis, float add, float time)
	{
		return rotateAround(rectTrans.gameObject, axis, add, time);
	}

	/// <summary>
	/// The colour of the object's SpriteRenderer (or its renderer's material).
	/// </summary>
	public static LTDescr color(GameObject gameObject, Color to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.Color, gameObject, time);
		tween.toColor = to;
		tween.renderer = gameObject.GetComponent<Renderer>();
		return tween;
	}

	/// <summary>
	/// The colour of the UI graphic (Image or Text) on the object.
	/// </summary>
	public static LTDescr color(RectTransform rectTrans, Color to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.Color, rectTrans.gameObject, time);
		tween.toColor = to;
		tween.graphic = rectTrans.GetComponent<Graphic>();
		return tween;
	}

	public static LTDescr colorText(RectTransform rectTrans, Color to, float time)
	{
		LTDescr tween = color(rectTrans, to, time);
		tween.graphic = rectTrans.GetComponent<Text>();
		return tween;
	}

	/// <summary>
	/// Only reports the value through onUpdate.
	/// </summary>
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.ValueFloat, gameObject, time);
		tween.from = new Vector3(from, 0f, 0f);
		tween.to = new Vector3(to, 0f, 0f);
		return tween;
	}

	public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.ValueColor, gameObject, time);
		tween.fromColor = from;
		tween.toColor = to;
		return tween;
	}

	/// <summary>
	/// Drops the object's tweens without firing onComplete.
	/// </summary>
	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr tween in tweens)
		{
			if (tween.hasTarget && ReferenceEquals(tween.target, gameObject))
			{
				tween.done = true;
			}
		}
		tweens.RemoveAll(tween => tween.done);
	}

	#endregion

	#region Stand-in only

	/// <summary>
	/// One frame for every tween (scaled or unscaled time); tweens added meanwhile start next frame, a tween
	/// whose object was destroyed is dropped, and a callback that throws is logged while the rest go on.
	/// </summary>
	public static void Advance()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.done)
			{
				continue;
			}
			if (tween.hasTarget && tween.target == null)
			{
				tween.done = true;
				continue;
			}
			try
			{
				tween.Step(tween.DeltaTime());
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
		tweens.RemoveAll(tween => tween.done);
	}

	public static void Reset()
	{
		foreach (LTDescr tween in tweens)
		{
			tween.done = true;
		}
		tweens.Clear();
	}

	#endregion
}
