/*
 * Restarts the shake at the same duration every time the component is enabled, instead of only
 * while time remains.
 */
using UnityEngine;

public class ShakePositionRestart : ShakePosition
{
	public float restartShakeDuration = 1.0f;

	// Use this for initialization
	void Start () 
	{
		restartShakeDuration = shakeDuration;
	}

	private void OnEnable()
	{
		shakeDuration = restartShakeDuration;			
		if (shakeDuration > 0.0f)
		{
			PlayShake(shakeDuration);
		}
	}

}
