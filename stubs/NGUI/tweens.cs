// UI kit stand-in (NGUI 2.x): the tweens. Each frame, while enabled, tweenFactor moves between 0 and 1
// over `duration` (real time, as the kit ignores the time scale) in the direction Play gave, and the
// value between from and to is applied; a finished tween disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float tweenFactor;
	public AnimationOrTween.Direction direction = AnimationOrTween.Direction.Forward;
	float _last_real = -1;

	void Start() { sample(); }

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = _last_real < 0 ? 0 : now - _last_real;
		_last_real = now;
		float step = duration > 0 ? delta / duration : 1;
		tweenFactor = Mathf.Clamp01(tweenFactor + step * (int)direction);
		sample();
		if ((direction == AnimationOrTween.Direction.Forward && tweenFactor >= 1) || (direction == AnimationOrTween.Direction.Reverse && tweenFactor <= 0))
			enabled = false;
	}

	public void Play(bool forward)
	{
		direction = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
		if (!enabled)
			_last_real = Time.realtimeSinceStartup;
		enabled = true;
	}

	/// <summary>Back to the start of the current direction.</summary>
	public void Reset()
	{
		tweenFactor = direction == AnimationOrTween.Direction.Reverse ? 1 : 0;
		sample();
	}

	void sample() { OnUpdate(tweenFactor); }
	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float factor) { transform.localPosition = from * (1 - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void OnUpdate(float factor) { transform.localScale = from * (1 - factor) + to * factor; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w) w.color = value; }
	}
	protected override void OnUpdate(float factor) { color = Color.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 1;
	public float alpha
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w ? w.alpha : 1; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w) w.alpha = value; }
	}
	protected override void OnUpdate(float factor) { alpha = Mathf.Lerp(from, to, factor); }
}
