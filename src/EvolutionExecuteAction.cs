/*
 * Shows the evolution animation screen, with the material unit's image before and the evolved
 * unit's image after. StartInit reads the unit and material id passed through the scene data,
 * fills the sprites and background, and binds a background tap. The animation starts once the
 * transition ends, and the first tap moves to the result screen.
 */
using UnityEngine;
using Transition;

public class EvolutionExecuteAction : CommonUIAction
{
	private UserUnitModel userUnit;
	/// <summary>
	/// Used as-is when no scene data of the expected type arrives.
	/// </summary>
	private int materialMasterUnitId = 1004;

	[SerializeField]
	private UIPlayTween startAnim;
	[SerializeField]
	private UISprite beforeUnitSprite;
	[SerializeField]
	private UISprite[] afterUnitSprites;

	protected override void Awake()
	{
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}

	/// <summary>
	/// Searches the evolution table on every read and uses the first row whose material id matches.
	/// </summary>
	private MasterUnitEvolutionModel evol {
		get {
			return MasterUnitEvolutionModels.Instance.Find (delegate(MasterUnitEvolutionModel x) {
				return x.masterUnitId == materialMasterUnitId;
			});
		}
	}

	protected override void StartInit()
	{
		base.StartInit ();

		var data = Transition.SceneLoader.PreviousSceneData as EvolutionExecuteSceneDataPack;
		if (data != null) {
			userUnit = data.EvoUnit;
			materialMasterUnitId = data.Material;
		}
		UpdateUI ();
	}

	protected override void StartTrasitionEnd()
	{
		base.StartTrasitionEnd ();

		GameCore.instance.ActiveClick (true);
		Play ();
	}

	public void UpdateUI()
	{
		// 素材ユニットの画像
		var masterUnit = MasterUnitModels.Instance.FindId (materialMasterUnitId);
		if (beforeUnitSprite != null && masterUnit != null) {
			beforeUnitSprite.atlas = masterUnit.unitFullAtlas;
			beforeUnitSprite.spriteName = masterUnit.unitFullSpriteKey;
			beforeUnitSprite.MakePixelPerfect ();
		}
		if (evol != null) {
			// 進化後のユニットの画像
			masterUnit = evol.EvolutionUnit;
			if (masterUnit != null && afterUnitSprites != null) {
				var atlas = masterUnit.unitFullAtlas;
				var key = masterUnit.unitFullSpriteKey;
				foreach (var sprite in afterUnitSprites) {
					if (sprite == null) {
						continue;
					}
					sprite.atlas = atlas;
					sprite.spriteName = key;
					sprite.MakePixelPerfect ();
				}
			}
		}
		// Tapping anywhere on the background leads to the result screen.
		GameView.UpdateButtonAction (BgSprite.gameObject, () => Action (), GameView.ButtonSE.Decide);
		UpdateBg ();
	}

	public void Play()
	{
		if (startAnim != null) {
			startAnim.Play (true);
		}
	}

	/// <summary>
	/// Makes the move to the result screen happen only once; any tap after the first one is
	/// ignored.
	/// </summary>
	bool isChange = false;
	private void CallBackExecute()
	{
		if (isChange) {
			return;
		}
		isChange = true;
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController> ().Result (userUnit));
	}

	public void Action()
	{
		CallBackExecute ();
	}

	private void UpdateBg()
	{
		if (BgSprite == null) {
			return;
		}

		var atlas = GameCore.instance.CreateUIAtlas (GameUIDefine.BgUnitExecuteAtlasKey);
		if (atlas != null) {
			BgSprite.atlas = atlas;
			BgSprite.spriteName = GameUIDefine.BgSpriteKey ();
		}
	}

	/// <summary>
	/// Carries the unit and material id into this screen and records the scene that was active when
	/// the pack was built.
	/// </summary>
	public class EvolutionExecuteSceneDataPack : SceneDataPack
	{
		public EvolutionExecuteSceneDataPack(UserUnitModel evoUnit, int material, int userUnitId)
		{
			_prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

			EvoUnit = evoUnit;
			Material = material;
			UserUnitId = userUnitId;
		}

		private readonly string _prevGameScenes;
		public int Material { get; set; }
		public UserUnitModel EvoUnit { get; set; }
		public int UserUnitId { get; set; }

		public override string PreviousGameScene {
			get {
				return _prevGameScenes;
			}
		}

		public override string[] PreviousAdditiveScene {
			get {
				return null;
			}
		}
	}
}
