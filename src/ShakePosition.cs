/*
 * Jitters a transform's local position around a stored origin until a countdown runs out, then
 * puts it back. PlayShake records the origin and sets the countdown. Update offsets the position
 * at random each frame and subtracts the elapsed time. StopShake restores the origin, runs the end
 * callbacks, and can disable or remove the component. OnEnable starts a new shake if a duration is
 * still set.
 */
using UnityEngine;

public class ShakePosition : MonoBehaviour {

    public float shakeAmount = 8.0f;
    public float decreaseFactor = 1.0f;
    public float shakeDuration = 0;
    public Transform objectTransform;
    public bool isOnceDelete = false;
    //毎フレームVector3.zeroをローカルポジションにセットしてしまうため、初期値を記憶しておく
    private Vector3 originalPos;
    public bool isStopDisable = false;

    /// <summary>
    /// 振動を止めた場合に呼び出す
    /// </summary>
    [SerializeField]
    System.Action _shakeEnd;
    public void AddShakeEnd(System.Action act)
    {
        _shakeEnd += act;
    }
    public void SetShakeEnd(System.Action act)
    {
        _shakeEnd += act;
    }

    public float ShakeAmount
    {
        get
        {
            return shakeAmount;
        }
        set
        {
            shakeAmount = value;
        }
    }
    /// <summary>
    /// Setting this directly starts shaking on the next Update without recording originalPos, so
    /// the shake and the final reset use the last recorded origin, which is zero before any
    /// PlayShake.
    /// </summary>
    public float ShakeDuration
    {
        get
        {
            return shakeDuration;
        }

        set
        {
            shakeDuration = value;
        }
    }

    protected void Awake()
    {
        if (objectTransform == null)
            objectTransform = this.GetComponent(typeof(Transform)) as Transform;
    }

    private void OnEnable()
    {
        if (shakeDuration > 0.0f)
        {
            PlayShake(shakeDuration);
        }
    }

    // Update is called once per frame
    protected void Update()
    {
        if (shakeDuration > 0.0f)
        {
            // The offset lies inside a sphere of radius shakeAmount, so with the default of 8 each
            // frame lands up to 8 units from originalPos.
            objectTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

			float delta = Time.deltaTime;

			//誰かがtimescaleを0にした場合
			if (delta <= 0.0f)
				delta = Time.unscaledDeltaTime;

			// decreaseFactor scales how fast the countdown runs: a duration of 1 with a factor of
			// 2 ends after about 0.5 seconds.
			shakeDuration -= delta * decreaseFactor;

			if (shakeDuration <= 0.0f)
            {
				StopShake();
            }
        }
    }

	/// <summary>
	/// Triggers the shake position for number of seconds passed during function call
	/// Recall this function to set new shake duration during shake
	/// </summary>
	/// <param name="duration">Duration.</param>
	public void PlayShake(float duration)
	{
		if (objectTransform == null)
			objectTransform = this.GetComponent(typeof(Transform)) as Transform;

		originalPos = objectTransform.localPosition;

        shakeDuration = duration;
	}

    public bool IsPlay()
    {
        return shakeDuration > 0.0f;
    }

    public void StopShake ()
	{
		shakeDuration = 0.0f;
		objectTransform.localPosition = originalPos;

        if (_shakeEnd != null)
            _shakeEnd();

        if (isStopDisable)
            enabled = false;

        if (isOnceDelete)
        {
            // DestroyImmediate removes only this component, not its GameObject.
            DestroyImmediate(this);
        }
    }
}
