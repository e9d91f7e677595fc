using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Both components are required because SetEnableButton and Init use them, and NGUI sends the press
/// and drag events through the collider.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIButton))]
public class ButtonAction : MonoBehaviour
{
    /// <summary>
    /// ボタンの登録タイプ
    /// </summary>
    public enum ButtonSetting
    {
        Free,           //自由
        ResizeCollider, //コライダーサイズ調整
    };

    /// <summary>
    /// ボタンの登録タイプ
    /// </summary>
    public ButtonSetting Setting;

    string targetName = string.Empty;
    string targetMethod = string.Empty;

    public string TargetName {
        get
        {
            return targetName;
        }
        set
        {
            targetName = value;
        }
    }

    public string TargetMethod
    {
        get
        {
            return targetMethod;
        }
        set
        {
            targetMethod = value;
        }
    }

    //SEを再生する場合
    public int SE;


    //押されているか
    private bool isPush = false;
    //長押ししているか
    private bool isLong = false;

    //時間
    float time = 0.0f;

    /// <summary>
    /// 色をセットするか
    /// </summary>
    public bool color_format = false;
    /// <summary>
    /// コールバック
    /// </summary>
    public GameCore.Callback callback;
    /// <summary>
    /// プレスされてるあいだ呼び出されるコールバック
    /// </summary>
    public GameCore.Callback callbackPress;
    /// <summary>
    /// 長押しの時に呼ばれるコールバック
    /// </summary>
    public GameCore.Callback callbackLong;
    /// <summary>
    /// コールバック、引数付き
    /// </summary>
    public GameCore.CallbackAndParam callbackParam;
    /// <summary>
    /// コールバック、引数付き
    /// </summary>
    public GameCore.CallbackAndParam callbackParamLong;
    /// <summary>
    /// 押したときに持っていたい情報
    /// </summary>
    public object setParam;
    /// <summary>
    /// ロングプレス情報
    /// </summary>
    public object setParamLong;

    /// <summary>
    /// ロングプレス判定のためのドラッグ許容範囲
    /// </summary>
    public const float MaxLongPressDistance = 20.0f;
    /// <summary>
    /// ロングプレス判定する長押し時間(秒)
    /// </summary>
    public const float MaxLongPressTime = 0.7f;

    #region フリック関連
    public GameCore.Callback callbackFlickUp;
    public GameCore.Callback callbackFlickDown;
    public GameCore.Callback callbackFlickLeft;
    public GameCore.Callback callbackFlickRight;
    Vector2 longPressDistance = new Vector2(0.0f, 0.0f);
    Vector2 total = Vector2.zero;
    #endregion

    #region イベント関連

    /// <summary>
    /// イベント登録
    /// </summary>
    public UnityEvent OnClick = new UnityEvent();

    #endregion

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        //コライダーのサイズを調整する場合
        if (Setting == ButtonSetting.ResizeCollider)
        {
            // Sprite takes priority over texture, and texture over label; without any of them the
            // collider is left as it is.
            if (gameObject.GetComponent<UISprite>() != null)
            {
                gameObject.GetComponent<UISprite>().ResizeCollider();
            }
            else if (gameObject.GetComponent<UITexture>() != null)
            {
                gameObject.GetComponent<UITexture>().ResizeCollider();
            }
            else if (gameObject.GetComponent<UILabel>() != null)
            {
                gameObject.GetComponent<UILabel>().ResizeCollider();
            }
        }

        //ボタンコンポーネント
        UIButton button = gameObject.GetComponent<UIButton>();

        //ボタンの色をきめる場合
        if (color_format)
        {
            Color color = new Color(1.0f, 1.0f, 1.0f);
            //カラーにはalphaがいらない
            color = button.pressed;

            //now を上書き
            button.pressed = new Color(color.r, color.g, color.b, 1.0f);
        }

        //ｵｰﾊﾞｰ時にはピンクになってしまうのでその辺りの調整
        button.hover = new Color(button.defaultColor.r, button.defaultColor.g, button.defaultColor.b, button.defaultColor.a);



        //保険
        if (button.onClick.Count < 1)
        {
            button.onClick.Add(new EventDelegate(OnClickResult));
        }

        total = Vector2.zero;
    }


    //ボタン長押し処理はできないのでOnPressを通常のコールにしてしまう

    //プレス処理
    void OnPress(bool flg)
    {
        
        if (flg)
        {
       
            //コールバックがあるなら戻す
            if (callbackPress != null)
            {
                callbackPress.Invoke();
            }

            isPush = true;
            isLong = false;
            longPressDistance = Vector2.zero;
        }
        //プレスしていないなら
        else
        {

            // A long press that fired (isLong with isPush cleared) stays marked, so its click is
            // skipped; a drag only blocks the long press.
            bool fired = isLong && !isPush;
            //全処理を初期化
            Reset();
            isLong = fired;
        }
    }

    // Update is called once per frame
    public void Update()
    {

        if (isPush)
        {
            time += Time.deltaTime;
        }
        
        // The long press fires only when a long callback exists; otherwise time keeps adding up
        // while the button is held, but nothing fires.
        if (time > MaxLongPressTime && !isLong)
        {
            //コールバックがある場合
            if (callbackLong != null || callbackParamLong != null)
            {
                // Clearing isPush stops the timer, and isLong blocks a second fire and the
                // release's click until the next press.
                time = 0.0f;
                isPush = false;


                if (SE > 0)
                {

                    SoundManager.Instance.PlaySE(SE, false);
                }


                // Parameterless callback takes priority; the parameter version runs only when it
                // is null.
                if (callbackLong != null)
                {
                    callbackLong();
                }
                else if (callbackParamLong != null)
                {
                    callbackParamLong(setParamLong);

                }
                isLong = true;
            }

        }
    }

    void OnClickResult()
    {
        // The click is skipped after a long press that fired.
        if (isLong)
        {
            isLong = false;
            return;
        }

        if (SE > 0)
        {

            SoundManager.Instance.PlaySE(SE, false);
        }
        OnClick.Invoke();

        // Only one callback runs, in this order: plain, with parameter, then by target name and
        // method. OnClick is always invoked first.
        if (callback != null)
        {
            callback();


        }
        else if (callbackParam != null)
        {
            callbackParam(setParam);
        }
        else if (targetName != string.Empty && targetMethod != string.Empty)
        {
            ReflectResult();
        }
    }



    /// <summary>
    /// リフリクションしないくても軽めに返す
    /// </summary>
    public void ReflectResult()
    {
        GameView.ReflectControllerAction(targetName, targetMethod);
    }

    /// <summary>
    /// Public and named like the Unity editor Reset callback, so the editor may also call it on
    /// this component.
    /// </summary>
    public void Reset()
    {
        time = 0.0f;
        isPush = false;
        isLong = false;
        longPressDistance = Vector2.zero;

        total = Vector2.zero;
    }

    /// <summary>
    /// ドラッグ開始時
    /// </summary>
    void OnDragStart()
    {
        //ベクトルのリセット
        total = Vector2.zero;
    }

    /// <summary>
    /// ドラッグエリア外に出たやつ
    /// </summary>
    public void OnDragOut()
    {
        // Leaving the area stops the drag distance check and the long press timer from firing for
        // this touch.
        isLong = true;
    }

    /// <summary>
    /// 押して指を動かしてるとき
    /// </summary>
    /// <param name="delta">移動差分</param>
    public void OnDrag(Vector2 delta)
    {
        if (!isLong)
        {
            longPressDistance += delta;
            // 20 units of accumulated drag cancel the long press; total keeps accumulating for the
            // flick direction.
            if (longPressDistance.magnitude >= MaxLongPressDistance)
            {
                isLong = true;
            }
        }
        total += delta;
    }

    /// <summary>
    /// ドラッグ終了時
    /// </summary>
    private void OnDragEnd()
    {
        FlickToCallback();
    }



    private void FlickToCallback()
    {
        //若干でも動いているときだけ行う
        if (total.sqrMagnitude <= 0.01f)
        {
            return;
        }

        //上方向を向いている角度か
        float kakudo = Vector2.Angle(Vector2.up, total);
        //上
        if (kakudo <= 45)
        {
            if (callbackFlickUp != null)
            {
                callbackFlickUp();
            }
        }
        //横
        else if (45 < kakudo && kakudo <= 135)
        {
            //左
            if (total.x < 0)
            {
                if (callbackFlickLeft != null)
                {
                    callbackFlickLeft();
                }
            }
            //右
            else
            {
                if (callbackFlickRight != null)
                {
                    callbackFlickRight();
                }
            }
        }
        //下
        else
        {
            if (callbackFlickDown != null)
            {
                callbackFlickDown();
            }
        }


        //ベクトルのリセット
        total = Vector2.zero;
    }



	/// <summary>
	/// エネーブルコライダーとれdは
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void SetEnableButton(bool enable)
	{
		// Turning off the collider stops input, and turning off UIButton stops its colour changes.
		BoxCollider collider = GetComponent<BoxCollider>();
		if (collider != null) {
			collider.enabled = enable;
		}
		UIButton button = GetComponent<UIButton>();
		if (button != null) {
			button.enabled = enable;
		}
	}
}
