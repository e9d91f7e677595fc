using UnityEngine;

/// <summary>
/// A fade of one object: its TweenAlpha from one alpha to another over duration seconds after
/// delay, with a callback when it finishes.
/// </summary>
public class AnimTweenAlpha
{
	private TweenAlpha tween;

	public AnimTweenAlpha(GameObject obj, float delay, float duration, float from, float to)
	{
		tween = CustomGameObject.AddComponentSafe<TweenAlpha>(obj);
		tween.delay = delay;
		tween.duration = duration;
		tween.from = from;
		tween.to = to;
		tween.enabled = false;
	}

	public void SetCallback(EventDelegate callback)
	{
		tween.AddOnFinished(callback);
	}

	public void Play()
	{
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
