/*
 * Base behaviour for screens with a shared header and footer. It resolves panel, anchor, header
 * and footer objects by child name with caching, and creates the header and footer prefabs under
 * their anchors. It also exposes virtual hooks that those bars query for title, count, sort, unit
 * detail and footer type. Start begins a coroutine that builds the header, then the footer, runs
 * InitEnd, then waits for the transition manager's finished signal before StartTrasitionEnd.
 * StartInit runs once the coroutine first yields, so when a prefab is set it runs before that
 * prefab is instantiated.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using UnityEngine.UI;

public class CommonUIAction : CommonAction {
	// Menuヘッダーバックボタンの規定動作（ホームへ戻る）
	// 変更したい場合はここの代入を上書き (本処理が走った後に)
	public GameCore.Callback onHeaderBacked = delegate {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
	};

	[Header("Common")]
	[SerializeField] GameObject mainPanelObject;
	[SerializeField] protected GameObject topAnchorObject;
	[SerializeField] protected GameObject bottomAnchorObject;
	GameObject headerAnchor;
	GameObject footerAnchor;
	[SerializeField] UISprite _bgSprite;

	CommonHeaderAction commonHeaderAction;
	CommonFooterAction commonFooterAction;

	[SerializeField] protected GameObject headerPrefab;
	[SerializeField] protected GameObject footerPrefab;

	protected bool initEndShowMissionClear = false;

	protected virtual void Awake () {
		if(SingletonMonoBehaviour<GameManager>.Instance != null) {
			// ミッションダイアログ表示を許可
			SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = true;
		}
	}

	public virtual void Close() { }

	// メインパネルオブジェクト
	public override GameObject MainPanel{
		get{
			if(mainPanelObject == null){
				mainPanelObject = CustomGameObject.FindChild(gameObject, "Main");
				if(mainPanelObject == null){
					mainPanelObject = CustomGameObject.FindChild(gameObject, "MainPanel");
				}
			}
			return mainPanelObject;
		}
	}


	protected override GameObject TopAnchor{
		get{
			if(topAnchorObject == null){
				topAnchorObject = CustomGameObject.FindChild(MainPanel, "TopAnchor");
			}
			return topAnchorObject;
		}
	}

	protected override GameObject BottomAnchor{
		get{
			if(bottomAnchorObject == null){
				bottomAnchorObject = CustomGameObject.FindChild(MainPanel, "BottomAnchor");
			}
			return bottomAnchorObject;
		}
	}

	protected GameObject HeaderAnchor{
		get{
			if(headerAnchor == null){
				headerAnchor = CustomGameObject.FindChild(gameObject, "HeaderAnchor");
			}
			return headerAnchor;
		}
	}

	protected GameObject FooterAnchor{
		get{
			if(footerAnchor == null){
				footerAnchor = CustomGameObject.FindChild(gameObject, "FooterAnchor");
			}
			return footerAnchor;
		}
	}

	/// <summary>
	/// Prefers HeaderAnchor, then TopAnchor. The footer below uses the same two-step order with
	/// FooterAnchor and BottomAnchor.
	/// </summary>
	protected override GameObject Header{
		get{
			if(headerObject == null){
				headerObject = CustomGameObject.FindChild(HeaderAnchor, "Header");
				if(headerObject == null){
					headerObject = CustomGameObject.FindChild(TopAnchor, "Header");
				}
			}
			return headerObject;
		}
	}


	protected override GameObject Footer{
		get{
			if(footerObject == null){
				footerObject = CustomGameObject.FindChild(FooterAnchor, "Footer");
				if(footerObject == null){
					footerObject = CustomGameObject.FindChild(BottomAnchor, "Footer");
				}
			}
			return footerObject;
		}
	}

	/// <summary>
	/// Not cached: the lookup repeats on each access and yields null without a ScrollPanel.
	/// </summary>
	protected UIGrid ScrollGrid{
		get{
			if(ScrollPanel != null){
				return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects");
			}else{
				return null;
			}
		}
	}

	protected UISprite BgSprite{
		get{
			if(_bgSprite == null){
				_bgSprite = CustomGameObject.FindComponent<UISprite>(gameObject, "Bg");
			}
			return _bgSprite;
		}
	}

	protected virtual void Start () {
		//header,footerは対象設定を考慮して、viewの生成をするかしないかを決定する

		StartCoroutine(StartProcessCoroutine());
		StartInit();
	}

	IEnumerator StartProcessCoroutine() {
		if(headerPrefab != null){
			yield return CreateHeader();
		}

		if(footerPrefab != null){
			yield return CreateFooter();
		}

		InitEnd();

		yield return StartProcessCoroutineWait();
	}

	IEnumerator StartProcessCoroutineWait() {
		if(Transition.SingletonMonoBehaviour<Transition.TransitionManager>.Instance != null)
		{
			yield return Transition.SingletonMonoBehaviour<Transition.TransitionManager>.Instance.OnTransitionAnimationFinished
				.ToYieldInstruction();
		}
		StartTrasitionEnd();
	}

	protected virtual void StartInit(){
	}

	protected virtual void StartTrasitionEnd() {
	}

	/// <summary>
	/// Cached only once found, so it is retried until the header prefab exists.
	/// </summary>
	protected CommonHeaderAction CommonHeaderAction{
		get{
			if(commonHeaderAction == null){
				commonHeaderAction = HeaderAnchor.gameObject.GetComponentInChildren<CommonHeaderAction>();
			}
			return commonHeaderAction;
		}
	}

	protected CommonFooterAction CommonFooterAction{
		get{
			if(commonFooterAction == null){
				commonFooterAction = FooterAnchor.gameObject.GetComponentInChildren<CommonFooterAction>();
			}
			return commonFooterAction;
		}
	}

	/// <summary>
	/// Old children are destroyed immediately, and a frame passes before the prefab is
	/// instantiated. Assigning UiAction spares the header its parent search.
	/// </summary>
	IEnumerator CreateHeader(){
		AllDeleteHeaderChildren();
		yield return null;

		GameObject obj = CreateObject(ref headerPrefab, HeaderAnchor);
		if(obj != null){
			CommonHeaderAction headerAction = obj.GetComponent<CommonHeaderAction>();
			if(headerAction != null){
				headerAction.UiAction = this;
			}
		}
	}

	void AllDeleteHeaderChildren(){
		if(HeaderAnchor == null){
			return;
		}
		CustomGameObject.AllClearChildImmediate(HeaderAnchor.gameObject);
	}

	/// <summary>
	/// The footer waits one extra frame before clearing, so its rebuild lands later than the
	/// header's.
	/// </summary>
	IEnumerator CreateFooter(){
		yield return null;
		AllDeleteFooterChildren();
		yield return null;

		GameObject obj = CreateObject(ref footerPrefab, FooterAnchor);
		if(obj != null){
			CommonFooterAction footerAction = obj.GetComponent<CommonFooterAction>();
			if(footerAction != null){
				footerAction.UiAction = this;
			}
		}
	}

	void AllDeleteFooterChildren(){
		if(FooterAnchor == null){
			return;
		}
		CustomGameObject.AllClearChildImmediate(FooterAnchor.gameObject);
	}

	/// <summary>
	/// Returns null without a prefab or parent. The prefab's local position and scale are copied
	/// onto the instance after parenting, and its name replaces the default clone name.
	/// </summary>
	public GameObject CreateObject(ref GameObject prefab, GameObject parent){
		if(prefab == null || parent == null){
			return null;
		}

		Transform parentTr = null;
		if(parent!=null){
			parentTr = parent.transform;
		}
		Vector3 tempPos = prefab.transform.localPosition;
		Vector3 tempScale = prefab.transform.localScale;

		GameObject ins = Instantiate(prefab,parentTr) as GameObject;
		ins.name = prefab.name;

		ins.transform.localPosition = tempPos;
		ins.transform.localScale = tempScale;

		return ins;
	}

	/// <summary>
	/// Mission clear checking is started on GameCore.instance rather than on this component.
	/// </summary>
	protected virtual void InitEnd() {
		GameCore.instance.StartCoroutine(OrderDetailWindowAction.CheckMissionClearWindow(initEndShowMissionClear));

		StoreReviewModel.CheckStartStoreReview();
	}

	//タイトル更新
	public void SettingTitle(string name){
		if(CommonHeaderAction != null){
			CommonHeaderAction.SettingTitle(name);
		}
	}

	// Headerの更新ラッパー
	public virtual void UpdateHeader(){
		if(CommonHeaderAction == null){
			return;
		}

		CommonHeaderAction.UpdateHeader();
	}

	// Footerの更新ラッパー
	public virtual void UpdateFooter(){
		if(CommonFooterAction == null){
			return;
		}

		CommonFooterAction.UpdateFooter();
	}

	public virtual string GetTitleName(){
		return string.Empty;
	}

	public virtual string GetCountName(){
		return string.Empty;
	}

	public virtual void OnHeaderSortButton(){
	}

	public virtual object GetUnitDetailModel(){
		return null;
	}

	public virtual bool IsShowUnitDetailLock(){
		return false;
	}

	/// <summary>
	/// The sort button is shown unless a subclass returns false.
	/// </summary>
	public virtual bool IsHeaderSortShow(){
		return true;
	}

	//カウント名変更
	public void SetCountName(string text){
		CommonHeaderAction commonHeaderAction = CommonHeaderAction;
		if(commonHeaderAction != null){
			commonHeaderAction.SetCountLabelText(text);
		}
	}

	/// <summary>
	/// The footer highlights the block for this value, and -1 leaves its highlight unchanged.
	/// </summary>
	public virtual int GetFooterType(){
		return FooterType.Home;
	}
}
