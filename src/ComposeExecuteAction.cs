/*
 * Plays the composition result screen. The scene that opens it builds a
 * ComposeExecuteSceneDataPack holding the material unit id, the optional material ids, the unit
 * before composition, a success type and a user unit id. StartInit copies the pack into fields and
 * draws the sprites and material slots. StartTrasitionEnd then starts the tween and re-enables
 * clicks. A background tap or OnAction reaches CallBackExecute, which starts
 * ComposeController.Result at most once with the stored before-unit, success type and user unit
 * id.
 */
using UnityEngine;
using System.Collections.Generic;
using Transition;

/// <summary>
/// 合成実行演出
/// </summary>
public class ComposeExecuteAction : CommonUIAction
{
	public class ComposeExecuteSceneDataPack : SceneDataPack
	{
		public int Material { get; set; }
		public List<int> Materials { get; set; }
		public UserUnitModel BeforeUnit { get; set; }
		public int SuccessType { get; set; }
		public int UserUnitId { get; set; }

		private readonly string _prevGameScenes;

		public ComposeExecuteSceneDataPack(int material, List<int> materials, UserUnitModel beforeUnit, int successType, int userUnitId)
		{
			// Read in the constructor, while the scene that builds the pack is still active, so
			// PreviousGameScene returns that scene's name.
			_prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			Material = material;
			Materials = materials;
			BeforeUnit = beforeUnit;
			SuccessType = successType;
			UserUnitId = userUnitId;
		}

		public override string PreviousGameScene
		{
			get { return _prevGameScenes; }
		}

		public override string[] PreviousAdditiveScene
		{
			get {
				// Null means the pack supplies no additive scene list.
				return null;
			}
		}
	}

	[SerializeField]
	private UISprite unitSprite;	//合成前のユニットスプライト

	[SerializeField]
	private UISprite unitSprite2;	//合成後のユニットスプライト

	[SerializeField]
	private GameObject[] materialUnits;

	[SerializeField]
	private UIPlayTween anim1;

	private UserUnitModel _beforeUserUnit;

	private int userUnitId;

	// 合成前データ
	private int material = 1066;		//マテリアル
	/// <summary>
	/// Starts empty, so when no pack arrives UpdateUI hides every material slot.
	/// </summary>
	private List<int> materials = new List<int>();	//オプションマテリアル

	/// <summary>
	/// Latch for CallBackExecute: the background tap and OnAction can both fire, but the Result
	/// coroutine starts only once.
	/// </summary>
	private bool isChange = false;

	private int successType = 1;

	protected override void Awake()
	{
		// The null check lets this scene start without a GameManager instance.
		if(GameManager.Instance != null)
		{
			GameManager.Instance.isEnableMissionClear = false;	//ミッションクリア確認を走らせない
		}
	}

	private UserUnitModel beforeUserUnit
	{
		get {
			return _beforeUserUnit;
		}
	}

	protected override void StartInit()
	{
		base.StartInit();
		// If the previous scene data is missing or of another type, the as-cast gives null and the
		// field defaults stay for UpdateUI.
		var bundleData = Transition.SceneLoader.PreviousSceneData as ComposeExecuteSceneDataPack;
		if (bundleData != null)
		{
			// Init ignores the depth argument; only the two material values are stored.
			Init(0, bundleData.Material, bundleData.Materials);
			_beforeUserUnit = bundleData.BeforeUnit;
			successType = bundleData.SuccessType;
			userUnitId = bundleData.UserUnitId;
		}

		UpdateUI ();
	}

	//トランジションに対してのコールバック
	protected override void StartTrasitionEnd()
	{
		base.StartTrasitionEnd();
		// The tween and click re-enable wait until the transition has finished.
		Play();
	}

	public void Init(int depth, int material, List<int> materials )
	{
		this.material		= material;
		this.materials		= materials;
	}

	public void UpdateUI()
	{
		//マテリアルデータの取得
		MasterUnitModel muMaterial = MasterUnitModels.Instance.FindId(material);
		if (muMaterial != null)
		{
			if (unitSprite != null) {
				unitSprite.atlas = muMaterial.unitFullAtlas;
				unitSprite.spriteName = muMaterial.unitFullSpriteKey;
				unitSprite.MakePixelPerfect();
			}

			if (unitSprite2 != null) {
				unitSprite2.atlas = muMaterial.unitFullAtlas;
				unitSprite2.spriteName = muMaterial.unitFullSpriteKey;
				unitSprite2.MakePixelPerfect();
			}
		}

		// i carries over from the first loop, so the second loop hides only the slots after the
		// used ones. For example, 2 materials and 5 slots fill slots 0–1 and hide 2–4. UpdateUnit
		// indexes materialUnits directly, so materials.Count must not exceed materialUnits.Length.
		int i = 0;
		for (i = 0; i < materials.Count; i++) 
		{
			UpdateUnit(i);
		}
		for (; i < materialUnits.Length; i++) 
		{
			if (materialUnits[i] != null) 
			{
				materialUnits[i].gameObject.SetActive(false);
			}
		}

		if (BgSprite != null) {
			// Tapping the background is one way to leave this screen; it goes through the same
			// latch as OnAction.
			GameView.UpdateButtonAction(BgSprite.gameObject, () => {
                this.CallBackExecute();
            }, 0);
		}
		UpdateBg();
	}

	private void UpdateBg()
	{
		if (BgSprite == null) {
			return;
		}

		// If the atlas can't be created, the background keeps its current sprite.
		var atlas = GameCore.instance.CreateUIAtlas (GameUIDefine.BgUnitExecuteAtlasKey, false);
		if (atlas != null) {
			BgSprite.atlas = atlas;
			BgSprite.spriteName = GameUIDefine.BgSpriteKey ();
		}
	}

	public void PlayInit() {}

	public void Play()
	{
		if( anim1 != null )
		{
			anim1.Play( true );
		}

		GameCore.instance.ActiveClick( true );

		PlayInit();
	}

	public void OnAction()
	{
		CallBackExecute();
	}

	private void CallBackExecute()
	{
		if (isChange) {
			return;
		}

		isChange = true;

		// The coroutine runs on GameCore's instance, so its lifetime depends on that object and
		// not on this component.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<ComposeController>().Result(beforeUserUnit, successType, userUnitId) );
	}

	private void UpdateUnit(int index) 
	{
		// Shows the master unit for materials[index] on the slot at the same index. The local
		// unitSprite shadows the field of the same name, and a slot without a UISprite is left
		// unchanged.
		GameObject obj = materialUnits [index];
		MasterUnitModel mu = MasterUnitModels.Instance.FindId (materials[index]);
		UISprite unitSprite = obj.GetComponent<UISprite>();
		if (unitSprite != null) {
			unitSprite.atlas = mu.unitFullAtlas;
			unitSprite.spriteName = mu.unitFullSpriteKey;
			unitSprite.MakePixelPerfect();
		}
	}
}
