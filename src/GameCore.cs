using UnityEngine;
using System.Collections;

/// <summary>
/// Start シーンにある, シーンを跨いで残るゲームの中心 (GameCore.instance).
/// 画面を置く Main, その上に重ねる Front, コントローラを載せる Controllers, UI を映す ACamera を子に持ち,
/// 入力の可否 (ActiveClick) と通信中表示 (ActiveNowLoad) を受け持つ. Start でスプラッシュから流れを始める.
/// </summary>
public class GameCore : MonoBehaviour
{
	public delegate void Callback();
	public delegate void CallbackAndParam(object param);

	/// <summary>
	/// BaseGameBattle.battleMode の値 (0 はバトルでない).
	/// </summary>
	public enum BattleMode
	{
		NONE = 0,
		NORMAL = 1,
		BOSS = 2,
		ARENA = 3,
		COOP_MISSION = 4,
		MULTI = 5,
	}

	public static GameCore instance;

	/// <summary>
	/// 画面 (シーンの UI) とウィンドウを置く所.
	/// </summary>
	public GameObject Main;
	/// <summary>
	/// Main より手前に出すもの (通信中表示など).
	/// </summary>
	public GameObject Front;
	/// <summary>
	/// LoadC で取るコントローラを載せる所.
	/// </summary>
	public GameObject Controllers;
	/// <summary>
	/// UI を映すカメラ (Camera と UICamera).
	/// </summary>
	public GameObject ACamera;

	/// <summary>
	/// フレンド画面をどこから開いたか (1 はメニューから).
	/// </summary>
	public int EnterFriendMode = 0;

	bool isActiveClick = true;
	NetworkNowloadAction nowLoad;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);

		Main = GetOrCreateChild(Main, "Main");
		Front = GetOrCreateChild(Front, "Front");
		Controllers = GetOrCreateChild(Controllers, "Controllers");
		ACamera = GetOrCreateChild(ACamera, "ACamera");
		ACamera.AddComponentSafe<Camera>();
		ACamera.AddComponentSafe<UICamera>();
	}

	GameObject GetOrCreateChild(GameObject obj, string name)
	{
		if (obj == null) {
			Transform t = transform.Find(name);
			obj = t != null ? t.gameObject : new GameObject(name);
		}
		obj.name = name;
		CustomGameObject.SetParent(obj, gameObject);
		return obj;
	}

	/// <summary>
	/// スプラッシュから始める.
	/// </summary>
	void Start()
	{
		StartCoroutine(LoadC<MainController>().Splash());
	}

	/// <summary>
	/// 入力を切っている間に読み込んだシーンの UICamera も止める.
	/// </summary>
	void LateUpdate()
	{
		if (!isActiveClick) {
			ApplyActiveClick();
		}
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// Controllers にある T を返す. 無ければ付ける (型ごとに1つ).
	/// </summary>
	public T LoadC<T>() where T : Component
	{
		return Controllers.AddComponentSafe<T>();
	}

	/// <summary>
	/// タップの受付を切り替える. 切っている間は UICamera をすべて止めるので NGUI はタップを受けない.
	/// </summary>
	public void ActiveClick(bool active)
	{
		isActiveClick = active;
		ApplyActiveClick();
	}

	public bool IsActiveClick()
	{
		return isActiveClick;
	}

	void ApplyActiveClick()
	{
		foreach (UICamera cam in FindObjectsOfType<UICamera>()) {
			if (cam.enabled != isActiveClick) {
				cam.enabled = isActiveClick;
			}
		}
	}

	/// <summary>
	/// 通信中表示 (Front の上の NetworkNowloadAction) を出す, 消す. text は出す文言 (null なら既定の文言).
	/// </summary>
	public void ActiveNowLoad(bool active = true, string text = null)
	{
		if (nowLoad == null) {
			if (!active) return;
			nowLoad = GameView.CreateObject(PrefabPath.UINetworkNwetworkNowLoad, Front).AddComponentSafe<NetworkNowloadAction>();
		}
		if (active) {
			nowLoad.Play(true, text ?? Localization.Get("NwetworkNowLoad_NwetworkNowLoad_Label_Load"));
		} else {
			nowLoad.Play(false);
		}
	}

	public bool IsActiveNowLoad()
	{
		return nowLoad != null && nowLoad.IsPlay();
	}

	/// <summary>
	/// Main に置かれている数 (画面とその上のウィンドウ).
	/// </summary>
	public int GetMainChildCount()
	{
		return Main.transform.childCount;
	}

	/// <summary>
	/// 画面の上にウィンドウが開いているか.
	/// </summary>
	public bool IsShowAnyWindow()
	{
		return GetMainChildCount() > 1;
	}

	/// <summary>
	/// 画面遷移の幕が出ているか, 動いているか.
	/// </summary>
	public bool IsFade()
	{
		return Transition.SceneLoader.IsShowTransiton;
	}

	/// <summary>
	/// キャッシュからアトラスを作る. isNonDelete ならキャッシュの全削除でも残す.
	/// </summary>
	public UIAtlas CreateUIAtlas(string name, bool isNonDelete = false)
	{
		return SingletonMonoBehaviour<CacheTextureManager>.Instance.CreateUIAtlas(name, isNonDelete) as UIAtlas;
	}

	public string StreamingAssetPath
	{
		get { return Application.streamingAssetsPath; }
	}
}
