/*
 * Shows a short text label on a battle object, fades it with its alpha tween, and destroys it when
 * the tween finishes.
 */
using UnityEngine;

public class StEffectAction : MonoBehaviour
{
	public static StEffectAction Create(GameObject parent, string text)
	{
		GameObject go = GameView.CreateObject ("UI/Battle/Effect/StEffect", parent);
		StEffectAction action = CustomGameObject.AddComponentSafe<StEffectAction> (go);
		action.SetUp (text);
		return action;
	}

	[SerializeField]
	private UILabel _valueLabel;
	[SerializeField]
	private TweenAlpha _tweenAlpha;

	public void SetUp(string text)
	{
		// Raised depth and a fixed 75 height offset keep the text above the object it is attached
		// to.
		_valueLabel.depth = 300;
		_valueLabel.text = text;
		_tweenAlpha.AddOnFinished (End);
		_tweenAlpha.PlayForward ();

		CustomGameObject.SetPositionY (gameObject, 75);
	}

	public void End()
	{
		Destroy (gameObject);
	}
}
