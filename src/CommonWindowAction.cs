/*
 * Base behaviour for a modal window with a title, detail text and OK/NG buttons. Each UI part is
 * reached through a lazy property that looks it up under its parent once and caches it in the
 * serialized baseView, so a part already bound by Reset is not searched for again. Callers run
 * Init to fill the texts, set the depth and bind the buttons, then PlayWindow to show the window.
 * Subclasses override the virtual text properties and actions. By default OK runs callbackOK and
 * NG destroys the window's GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

public class CommonWindowAction : MonoBehaviour
{
	/// <summary>
	/// Each lookup goes through the property above it (MainPanel, then Window inside it, then
	/// Buttons inside Window), so each part depends on its parent resolving first.
	/// </summary>
	public GameObject MainPanel
	{
		get
		{
			if (baseView.mainPanel == null)
			{
				baseView.mainPanel = CustomGameObject.FindChild(gameObject, "MainPanel");
			}
			
			return baseView.mainPanel;
		}
	}
	protected GameObject Window
	{
		get
		{
			if (baseView.window == null)
			{
				baseView.window = CustomGameObject.FindChild(MainPanel, "Window");
			}
			
			return baseView.window;
		}
	}
	protected GameObject Buttons
	{
		get
		{
			if (baseView.buttons == null)
			{
				baseView.buttons = CustomGameObject.FindChild(Window, "Buttons");
			}
			
			return baseView.buttons;
		}
	}
	public GameObject ButtonOK
	{
		get
		{
			if (baseView.buttonOk == null)
			{
				baseView.buttonOk = CustomGameObject.FindChild(Buttons, "ButtonOK");
			}
			
			return baseView.buttonOk;
		}
	}
	public GameObject ButtonNG
	{
		get
		{
			if (baseView.buttonNg == null)
			{
				baseView.buttonNg = CustomGameObject.FindChild(Buttons, "ButtonNG");
			}
			
			return baseView.buttonNg;
		}
	}
	protected UILabel ButtonOkLabel
	{
		get
		{
			if (baseView.buttonOkLabel == null)
			{
				baseView.buttonOkLabel = CustomGameObject.FindComponent<UILabel>(ButtonOK, "Label");
			}
			
			return baseView.buttonOkLabel;
		}
	}
	protected UILabel ButtonNgLabel
	{
		get
		{
			if (baseView.buttonNgLabel == null)
			{
				baseView.buttonNgLabel = CustomGameObject.FindComponent<UILabel>(ButtonNG, "Label");
			}
			
			return baseView.buttonNgLabel;
		}
	}
	protected UILabel TitleLabel
	{
		get
		{
			if (baseView.titleLabel == null)
			{
				baseView.titleLabel = CustomGameObject.FindComponent<UILabel>(Window, "Title");
			}
			
			return baseView.titleLabel;
		}
	}
	protected UILabel DetailLabel
	{
		get
		{
			if (baseView.detailLabel == null)
			{
				baseView.detailLabel = CustomGameObject.FindComponent<UILabel>(Window, "Detail");
			}
			
			return baseView.detailLabel;
		}
	}
	protected TweenScale TwScale
	{
		get
		{
			if (baseView.twScale == null)
			{
				baseView.twScale = Window.GetComponent<TweenScale>();
			}
			
			return baseView.twScale;
		}
	}
	/// <summary>
	/// Init writes the title only when CustomString.IsNullOrEmpty(Title) is false, so with this
	/// default the prefab's title text is kept.
	/// </summary>
	protected virtual string Title
	{
		get
		{
			return string.Empty;
		}
	}
	/// <summary>
	/// "()" works as a marker: Init skips the detail label when Detail equals it, so a subclass
	/// that does not override this keeps the prefab's detail text.
	/// </summary>
	protected virtual string Detail
	{
		get
		{
			return "()";
		}
	}
	protected virtual string ButtonTextOK
	{
		get
		{
			return Localization.Get("YES");
		}
	}
	protected virtual string ButtonTextNG
	{
		get
		{
			return Localization.Get("NO");
		}
	}
	/// <summary>
	/// Read from the UIPanel on this root object. Init puts MainPanel one above it (root depth 10
	/// gives MainPanel 11), so the window content draws over the root panel.
	/// </summary>
	protected virtual int Depth
	{
		get
		{
			return gameObject.GetComponent<UIPanel>().depth;
		}
	}
	/// <summary>
	/// ActionOK runs callbackOK when it is set. callbackNG is used only by UpdateConfirmButton,
	/// since ActionNG just closes the window.
	/// </summary>
	protected GameCore.Callback callbackOK = null;
	protected GameCore.Callback callbackNG = null;

	/// <summary>
	/// Serialized so that references bound by Reset are stored with the prefab.
	/// </summary>
	[SerializeField]
	private BaseView baseView = new BaseView();
	[Serializable]
	public class BaseView
	{
		public GameObject mainPanel;
		public GameObject window;
		public GameObject buttons;
		public GameObject buttonOk;
		public GameObject buttonNg;
		public UILabel buttonOkLabel;
		public UILabel buttonNgLabel;
		public UILabel titleLabel;
		public UILabel detailLabel;
		public TweenScale twScale;
	}

	/// <summary>
	/// Invoked once from Start. Replacing it through the setter drops listeners added to the
	/// previous event.
	/// </summary>
	private UnityEvent onStartAct = new UnityEvent();
	public UnityEvent OnStartAct {
		get
		{
			return this.onStartAct;
		}
		set
		{
			this.onStartAct = value;
		}
	}

	protected virtual void Start()
	{
		OnStartAct.Invoke();
	}

	/// <summary>
	/// Sets the depth first, then overwrites only the labels whose text property yields something.
	/// The buttons are bound to ActionOK and ActionNG, so subclass overrides of those run on click.
	/// </summary>
	public virtual void Init()
	{
		int depth = Depth + 1;
		MainPanel.GetComponent<UIPanel>().depth = depth;

		if (TitleLabel != null && !CustomString.IsNullOrEmpty(Title))
		{
			TitleLabel.text = Title;
		}

		if (DetailLabel != null && Detail != "()")
		{
			DetailLabel.text = Detail;
		}

		if (ButtonOkLabel != null && !CustomString.IsNullOrEmpty(ButtonTextOK))
		{
			ButtonOkLabel.text = ButtonTextOK;
		}

		if (ButtonNgLabel != null && !CustomString.IsNullOrEmpty(ButtonTextNG))
		{
			ButtonNgLabel.text = ButtonTextNG;
		}

		// ウインドウ入力後のボタンアクション。
		GameView.UpdateButtonAction(ButtonOK, ActionOK);
		GameView.UpdateButtonAction(ButtonNG, ActionNG);
	}

	/// <summary>
	/// Hides OK and moves NG to x = 0 so only one button is offered.
	/// </summary>
	public virtual void SingleMode()
	{
		if (ButtonOK != null)
		{
			ButtonOK.SetActive(false);
		}
		if (ButtonNG != null)
		{
			CustomGameObject.SetPositionX(ButtonNG, 0f);
		}
	}

	public virtual void ActionOK()
	{
		if (callbackOK != null)
		{
			callbackOK();
		}
	}

	public virtual void ActionNG()
	{
		ActionClose();
	}

	/// <summary>
	/// Activates the window. With a TweenScale it shrinks Window to 0.0001 so the window is not
	/// seen at full size, waits two frames, then plays the tween forward and calls ActionOpenWindow
	/// when it finishes. Without a TweenScale the window appears at its current scale and
	/// ActionOpenWindow is not called.
	/// </summary>
	public virtual void PlayWindow()
	{
		gameObject.SetActive(true);

		TweenScale twScale = TwScale;
		if (twScale != null)
		{
			CustomGameObject.SetScale(Window, 0.0001f);
			// AddTo ties the subscription to this GameObject, so a window destroyed within those
			// two frames never starts the tween.
			Observable.TimerFrame(2).Subscribe(x => {
				twScale.AddOnFinished(new EventDelegate(ActionOpenWindow));
				twScale.PlayForward();
			}).AddTo(gameObject);
		}
	}

	/// <summary>
	/// Empty hook for subclasses, run after the open tween finishes.
	/// </summary>
	public virtual void ActionOpenWindow()
	{

	}

	// ウインドウを閉じる。
	public virtual void ActionClose()
	{
		Destroy(gameObject);
	}

	// Window上テキストの更新。
	public void SettingTitle(string text)
	{
		if(TitleLabel != null)
		{
			TitleLabel.text = text;
		}
	}
	/// <summary>
	/// "&lt;br&gt;" markers in the text become line breaks.
	/// </summary>
	public void SettingDetail(string text)
	{
		if(DetailLabel != null)
		{
			DetailLabel.text = text.Replace("<br>", "\n");
		}
	}

	// 入力後ボタンアクションの更新。
	public void UpdateConfirmButton()
	{
		// Binds the buttons to callbackOK and callbackNG directly instead of to ActionOK and
		// ActionNG as Init does. The delegates' current values are passed, so assign them before
		// calling this.
		GameView.UpdateButtonAction(ButtonOK, callbackOK);
		GameView.UpdateButtonAction(ButtonNG, callbackNG);
	}

	// OKボタンラベルの更新。
	public void UpdateLabelButtonOK(string text)
	{
		if (ButtonOkLabel != null)
		{
			ButtonOkLabel.text = text;
		}
	}

	// NGボタンラベルの更新。
	public void UpdateLabelButtonNG(string text)
	{
		if (ButtonNgLabel != null)
		{
			ButtonNgLabel.text = text;
		}
	}

	// 画面でコンポネント単位でセットにする
	protected void Reset()
	{
		// Unity calls Reset in the editor when the component is added or reset. Each part is found
		// by its full path from the root, and fields already bound are left alone.
		if(baseView.mainPanel == null)
		{
			baseView.mainPanel = CustomGameObject.FindChild (gameObject, "MainPanel");
		}
		if(baseView.window == null)
		{
			baseView.window = CustomGameObject.FindChild (gameObject, "MainPanel/Window");
		}
		if(baseView.buttons == null)
		{
			baseView.buttons = CustomGameObject.FindChild (gameObject, "MainPanel/Window/Buttons");
		}
		if(baseView.buttonOk == null)
		{
			baseView.buttonOk = CustomGameObject.FindChild (gameObject, "MainPanel/Window/Buttons/ButtonOK");
		}
		if(baseView.buttonNg == null)
		{
			baseView.buttonNg = CustomGameObject.FindChild (gameObject, "MainPanel/Window/Buttons/ButtonNG");
		}
		if(baseView.buttonOkLabel == null)
		{
			baseView.buttonOkLabel = CustomGameObject.FindComponent<UILabel> (gameObject, "MainPanel/Window/Buttons/ButtonOK/Label");
		}
		if(baseView.buttonNgLabel == null)
		{
			baseView.buttonNgLabel = CustomGameObject.FindComponent<UILabel> (gameObject, "MainPanel/Window/Buttons/ButtonNG/Label");
		}
		if(baseView.titleLabel == null)
		{
			baseView.titleLabel = CustomGameObject.FindComponent<UILabel> (gameObject, "MainPanel/Window/Title");
		}
		if(baseView.detailLabel == null)
		{
			baseView.detailLabel = CustomGameObject.FindComponent<UILabel> (gameObject, "MainPanel/Window/Detail");
		}
		if(baseView.twScale == null)
		{
			baseView.twScale = CustomGameObject.FindComponent<TweenScale> (gameObject, "MainPanel/Window");
		}
	}
}
