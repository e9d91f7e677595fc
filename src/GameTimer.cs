/// <summary>
/// ゲームタイマー。
/// </summary>
public class GameTimer
{
	/// <summary>
	/// Called with no arguments each time the limit is reached.
	/// </summary>
	public delegate void FireDelegate();
	FireDelegate callBacks;

	bool isEnable = true;

	/// <summary>
	/// LimitTime stays 0 here, so the first Update fires unless LimitTime is set first.
	/// </summary>
	public GameTimer()
	{
		IsRealTime = false;
	}
	
	/// <summary>
	/// コンストラクタ。
	/// </summary>
	public GameTimer(bool realTime, float limitTime)
	{
		IsRealTime = realTime;
		LimitTime = limitTime;
	}

	/// <summary>
	/// 現在時間。
	/// </summary>
	public float CurrentTime { get; set; }

	/// <summary>
	/// 残り時間。
	/// </summary>
	public float RemainingTime {
		// Goes negative for one frame at most, because Update resets once CurrentTime reaches the
		// limit.
		get { return LimitTime - CurrentTime; } 
		set { CurrentTime = LimitTime - value; }
	}
	/// <summary>
	/// 制限時間。
	/// </summary>
	public float LimitTime { get; set; }
	/// <summary>
	/// リアルタイム更新になるタイマーか
	/// </summary>
	public bool IsRealTime { get; set; }

	public void setCallBack(FireDelegate callback)
	{
		// Replaces every registered callback; use addCallBack to keep the existing ones.
		callBacks = callback;
	}

	public void addCallBack(FireDelegate callback)
	{
		callBacks += callback;
	}
	/// <summary>
	/// 有効か。
	/// </summary>
	public bool IsEnable 
	{
		get { 
			return isEnable; 
		}
		set {
			// Disabling also zeroes the elapsed time, so a timer that is turned on again starts a
			// full period.
			isEnable = value;
			// 無効になったらリセットしちゃう
			if (!value) ResetTime();
		}
	}
	/// <summary>
	/// リセットタイム。
	/// </summary>
	public void ResetTime() {
		CurrentTime = 0;
	}

	/// <summary>
	/// タイマー経過処理。
	/// </summary>
	/// <returns><c>true</c>, if update was timered, <c>false</c> otherwise.</returns>
	public bool Update() {
		if (IsEnable) {
			if(IsRealTime){
				// Unscaled time keeps counting while timeScale is 0, for example during a pause.
				CurrentTime += UnityEngine.Time.unscaledDeltaTime;
			}else{
				CurrentTime += UnityEngine.Time.deltaTime;
			}

			// Reset happens before the callbacks run, so a callback may change the timer without
			// its change being wiped. Overshoot is dropped, not carried into the next period.
			if (CurrentTime >= LimitTime) {
				ResetTime();
				if(callBacks!=null)callBacks();
				return true;
			}
			return false;
		}
		return false;
	}
}
