// Stand-in for the NGUI-style UI toolkit: tweens (UITweener, Tween*) that run over engine time and then call onFinished, and UIPlayTween
using System.Collections.Generic;
using UnityEngine;

// Runs while enabled: each Update moves tweenFactor by the frame's real time (time scale ignored) / duration
// after the delay and applies the value. A Once tween that reaches its end disables
// itself and then runs onFinished, which may play it again.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public AnimationCurve animationCurve;  // null: linear
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mWait;

	// Setting it moves the tween's position without applying the value.
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction (with its delay again), value applied.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	void Update()
	{
		float dt = RealTime.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
			mWait = 0f;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(mFactor);
	}

	void Sample(float factor)
	{
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor);
	}

	// Applies the value at the (curved) factor.
	protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from + (to - from) * factor; }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }
}

// Fades the widget or panel on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from + (to - from) * factor;
	}
}

// Fills the sprite on its object, empty to full.
public class TweenFillAmount : UITweener
{
	protected override void OnUpdate(float factor)
	{
		UIBasicSprite sprite = GetComponent<UIBasicSprite>();
		if (sprite != null) sprite.fillAmount = factor;
	}
}

// Moves the screen-relative offset of the anchor on its object from none to 'to'.
public class TweenOffset : UITweener
{
	public Vector2 to;

	protected override void OnUpdate(float factor)
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		if (anchor != null) anchor.relativeOffset = to * factor;
	}
}

// Plays the tweens on its object.
public class UIPlayTween : MonoBehaviour
{
	public void HG_TriggerPlay(bool forward)
	{
		foreach (UITweener tween in GetComponents<UITweener>()) tween.Play(forward);
	}
}
