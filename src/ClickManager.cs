/*
 * Tracks the first touch as a small state machine held in an integer, advanced once per frame by
 * Update and read through the Is* properties. A Began touch moves Wait to Press, Moved or
 * Stationary moves Press to Leave, a fast and long enough move becomes a directional flick, and
 * Ended becomes Release. Flick and Release last until the next Update resets the state to Wait.
 * Start adds a TapEffect and keeps the object across scene loads.
 */
using UnityEngine;
using System;

public class ClickManager : SingletonMonoBehaviour<ClickManager>
{
	private double 	pressTimestamp = 0.0f; 
	private Vector2 pressPos 	   = new Vector2( 0.0f , 0.0f );
	protected TapEffect tapEffect 	   = null;
	/// <summary>
	/// The values are -1 wait, 1 press, 2 right flick, 3 left flick, 4 leave, 5 release, 6 up flick
	/// and 7 down flick, as mapped by the Is* properties.
	/// </summary>
	private int state = -1;

	[HelpBox("汎用的なタッチ関係の処理\nフリックとして判定する範囲と時間を設定", HelpBoxType.Info)]
	[SerializeField] private float screenFlickRateY = 0.12f;
	[SerializeField] private float screenFlickRate  = 0.15f;
	[SerializeField] private double screenFlickTimeMilliseconds      = 500;
		bool _isActiveFlick = true;
		public bool IsActiveFlick {
			get {
				return this._isActiveFlick;
			}
			set {
				this._isActiveFlick = value;
			}
		}

		private Vector2 NowPosition {
			get {
				// With no touch the position reads as the origin instead of calling GetTouch.
				if(Input.touchCount == 0) {
					return new Vector2(0, 0);
				}
				return Input.GetTouch( 0 ).position;
			}
		}


	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
		
		tapEffect = gameObject.AddComponent<TapEffect>();
		if(tapEffect != null)
		{
			tapEffect.Init(GameCore.instance.ACamera.GetComponent<Camera>(), GameCore.instance.Main);
		}
	}

	void Update()
	{
		if(this.IsWait)
		{ PressAction(); }
		else if(this.IsPress)
		{ 
			// The order matters because each action may overwrite state: a flick replaces Leave,
			// and an Ended touch in the same frame replaces both with Release.
			LeaveAction();
			FlickAction();
			ReleaseAction();
		}
		else if(this.IsFlickForRight)
		{ ResetAction(); }
		else if(this.IsFlickForLeft)
		{ ResetAction(); }
		else if(this.IsFlickForUp)
		{ ResetAction(); }
		else if(this.IsFlickForDown)
		{ ResetAction(); }
		else if(this.IsLeave)
		{
			FlickAction();
			ReleaseAction();
		}
		else if(this.IsRelease)
		{ ResetAction(); }
	}

	public bool IsPressing()
	{
		bool isPress = false;
		isPress = Input.touchCount > 0 ? Input.GetTouch( 0 ).phase == TouchPhase.Began || Input.GetTouch( 0 ).phase == TouchPhase.Moved : false;

		return isPress;
	}


	/// <summary>
	/// Press処理（ボタンを押した）
	/// </summary>
	private void PressAction()
	{
		bool isPress = false;
		isPress = Input.touchCount > 0 ? Input.GetTouch( 0 ).phase == TouchPhase.Began : false;
		if(!isPress) {
			return;
		}
		
		this.state = 1;
		this.pressPos       	 = NowPosition;
		this.pressTimestamp 	 = XDate.GetUnixTimeMilli(DateTime.Now);
	}
	
	
	/// <summary>
	/// Leave処理（ボタンから指をずらした）
	/// </summary>
	private void LeaveAction()
	{
		bool isLeave = false;
		isLeave = Input.touchCount > 0 ? Input.GetTouch( 0 ).phase == TouchPhase.Moved || Input.GetTouch( 0 ).phase == TouchPhase.Stationary: false;
		if(isLeave) {
			this.state = 4;	
		}
	}

	/// <summary>
	/// Flick処理（指をスワイプした。ドラッグではない）
	/// </summary>
	private void FlickAction()
	{
		if(!this._isActiveFlick) {
			return;
		}
		// Only a move within screenFlickTimeMilliseconds of the press counts. The distance is
		// taken along the dominant axis as a fraction of screen size: 200 px across a 1080 px
		// width gives 0.185, at least 0.15, so it is a flick; 200 px up a 1920 px height gives
		// 0.104, below 0.12, so it is not.
		bool isFlick = (XDate.GetUnixTimeMilli(DateTime.Now) - this.pressTimestamp) < this.screenFlickTimeMilliseconds;
		if(isFlick)
		{	
			float dx = pressPos.x - NowPosition.x;
			float dy = pressPos.y - NowPosition.y;
			float ax = Mathf.Abs(dx); 
			float ay = Mathf.Abs(dy); 
			float rx = ax / (float)Screen.width;
			float rateBase = this.screenFlickRate;

			bool isFlickHeight = false;
			if(ax < ay) {
				rx = ay / (float)Screen.height;
				rateBase = this.screenFlickRateY;
				isFlickHeight = true;
			}
			
			isFlick  = rx >= rateBase;
			if(isFlick)
			{
				if(isFlickHeight) {
					// dy is press minus current, so a negative value means the finger moved up,
					// since touch y grows upward; likewise a negative dx means it moved right.
					if(dy < 0) {
						this.state = 6;
					} else if(dy > 0) {
						this.state = 7;
					}
				} else {
					if(dx < 0)
					{
						this.state = 2;
					}
					else if(dx > 0)
					{
						this.state = 3;
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Release処理（指をボタンから離した）
	/// </summary>
	private void ReleaseAction()
	{
		bool isRelease = false;
		isRelease = Input.touchCount > 0 ? Input.GetTouch( 0 ).phase == TouchPhase.Ended: false;
		if(isRelease)
		{
			this.pressPos       = new Vector2( 0.0f , 0.0f );
			this.pressTimestamp = 0.0f;
			this.state = 5;
		}
	}
	
	
	/// <summary>
	/// Release処理（アニメーションなどで終わる処理。フリック・リリース何れも）
	/// </summary>
	private void ResetAction()
	{
		this.pressPos       = new Vector2( 0.0f , 0.0f );
		this.pressTimestamp = 0.0f;
		this.state = -1;
	}

	public bool IsHeightArea(float rate, bool isReverse = false)
	{
		float py = this.NowPosition.y;
		float wCheck = py / (float)Screen.height;
		// With rate 0.8 this is true when the touch is at or above 80% of the screen height; with
		// isReverse it is true in the bottom 20%.
		return !isReverse ? rate <= wCheck : (1f - rate) >= wCheck;
	}

	/// <summary>
	/// とうとかのフラグ管理
	/// </summary>
	public bool IsWait
	{get{return this.state == -1;}}
	public bool IsPress
	{get{return this.state == 1;}}
	public bool IsFlickForRight
	{get{return this.state == 2;}}
	public bool IsFlickForLeft
	{get{return this.state == 3;}}
	public bool IsLeave
	{get{return this.state == 4;}}
	public bool IsRelease
	{get{return this.state == 5;}}
	public bool IsFlickForUp
	{get{return this.state == 6;}}
	public bool IsFlickForDown
	{get{return this.state == 7;}}
}
