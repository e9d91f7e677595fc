/*
 * Invokes a UnityEvent once, delayTime seconds after the timer starts, on UniRx's main-thread
 * scheduler (optionally ignoring timeScale), then disables itself. With isStartPlay the timer
 * starts from both OnEnable and Start.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UniRx;

public class GamePlayTimer : MonoBehaviour {
	[SerializeField] private float delayTime = 1f;
	[SerializeField] private UnityEvent onAct = null;
	[SerializeField] private bool	 isStartPlay = true;
	public bool  ignoreTimeScale = false;
	private IDisposable nowDosposable = null;

	void Start () {
		if(isStartPlay) {
			OnPlay();
		}
	}
	void OnEnable()
	{
		if(isStartPlay) {
			OnPlay();
		}
	}
	void OnDisable()
	{
		if(nowDosposable != null) {
			nowDosposable.Dispose();
		}
	}

	public void OnPlay()
	{
		this.enabled = true;
		SetTimer();
	}

	private void Play()
	{
		this.onAct.Invoke();
	}
	
	private void SetTimer()
	{
		// Disposing the earlier subscription leaves one pending timer, so the OnEnable and Start
		// calls on first activation fire the event once.
		if(nowDosposable != null) {
			nowDosposable.Dispose();
		}
		nowDosposable = Observable.Timer(TimeSpan.FromSeconds(this.delayTime), ignoreTimeScale ? Scheduler.MainThreadIgnoreTimeScale : Scheduler.MainThread).Subscribe(_ => {
			Play();
			this.enabled = false;
		}).AddTo(this);
	}
}
