using System;
using UnityEngine;

/// <summary>
/// The tutorial's pointing finger: shows a pointer on one button and lets the player tap; when
/// that button is tapped it does what it always does, the pointer goes and onTap runs.
/// </summary>
public class TapNavigator : MonoBehaviour
{
	/// <summary>True while a pointer waits for its tap.</summary>
	public static bool isPlay = false;

	private GameObject target;
	private ButtonAction button;
	private GameCore.Callback originalCallback;
	private Action onTap;

	/// <summary>
	/// isLast marks the tutorial's last pointer, whose onTap ends the tutorial.
	/// </summary>
	public static TapNavigator Create(GameObject target, Action onTap, bool isLast = false)
	{
		GameObject obj = GameView.CreateObject("UI/Tutorial/TapNavigator", GameCore.instance.Front);
		var act = CustomGameObject.AddComponentSafe<TapNavigator>(obj);
		act.target = target;
		act.onTap = onTap;
		isPlay = true;

		act.button = target != null ? target.GetComponent<ButtonAction>() : null;
		if (act.button == null)
		{
			// Nothing to point at: the step ends at once.
			act.End();
			return act;
		}
		obj.transform.position = target.transform.position;
		act.originalCallback = act.button.callback;
		act.button.callback = act.OnTargetTap;
		GameCore.instance.ActiveClick(true);
		return act;
	}

	private void Update()
	{
		// Its button gone (its screen left), the pointer goes without onTap.
		if (target == null)
		{
			isPlay = false;
			Destroy(gameObject);
		}
	}

	private void OnTargetTap()
	{
		button.callback = originalCallback;
		// the button's own action, as ButtonAction runs it: its plain callback, else the one with its parameter
		if (originalCallback != null)
		{
			originalCallback();
		}
		else if (button.callbackParam != null)
		{
			button.callbackParam(button.setParam);
		}
		End();
	}

	private void End()
	{
		isPlay = false;
		Destroy(gameObject);
		if (onTap != null)
		{
			onTap();
		}
	}
}
