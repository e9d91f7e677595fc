/*
 * Shows the evolution confirmation screen for the unit whose id is in GameValue.selectUserUnitId.
 * It compares that unit's current stats with the evolved unit's level-1 stats, lists the required
 * materials against what the user owns, and sets up detail views of both forms. ActionEvol sends
 * the user to a warning screen unless the unit can evolve and the gold check passes, and to the
 * confirm screen otherwise.
 */
using System.Collections.Generic;

using UnityEngine;

public class EvolutionInfoAction : CommonUIAction
{
	[System.Serializable]
	public class View
	{
		public GameObject unitPos1;
		public BaseUnitFrame unit1;
		public GameObject unitPos2;
		public BaseUnitFrame unit2;
		public List<UILabel> materialItemList;
		public BottomDetailWindow bottomDetail;
		public UnitStatusValueView[] unitStatus;
		public UnitAttackIcon unitAttackIcon;
	}

	[SerializeField]
	View view;
	UserUnitModel _userUnit;
	MasterUnitEvolutionModel _evol;

	protected override void Awake()
	{
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}

	/// <summary>
	/// Cached on first read, so a later change to GameValue.selectUserUnitId is not picked up by
	/// this instance.
	/// </summary>
	UserUnitModel userUnit {
		get {
			if (_userUnit == null) {
				_userUnit = UserUnitModel.FindId (GameValue.selectUserUnitId);
			}
			return _userUnit;
		}
	}
	/// <summary>
	/// Depends on userUnit and caches the first evolution row for its master unit.
	/// </summary>
	MasterUnitEvolutionModel evol {
		get {
			if (_evol == null) {
				_evol = MasterUnitEvolutionModels.Instance.Find (delegate(MasterUnitEvolutionModel x) {
					return x.masterUnitId == userUnit.masterUnitId;
				});
			}
			return _evol;
		}
	}
	// 選択ユニット（進化先）
	public UserUnitModel selectUserUnit { get { return UserUnitModels.Instance.GetSelect (); } }

	protected override void StartInit()
	{
		base.StartInit ();

		UpdateUI ();
		var core = CustomGameObject.FindChild (((view.unitAttackIcon).transform.parent).gameObject, "Label");
		// Moves the label next to the attack-type icon to a fixed position after the UI is built.
		core.transform.localPosition = new Vector3 (-174f, 4f, 0f);
		onHeaderBacked = () => {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Base());
		};
	}

	public void UpdateUI()
	{
		UpdateButtonUI ();
		UpdateItemUI ();
		UpdateStatusUI ();

		if (view.unit1 != null) {
			view.unit1.Load (userUnit.id);
		} else {
			// The frames are created only the first time; later calls reload the existing ones.
			GameObject obj = EvolutionBaseDollAction.Create (view.unitPos1, userUnit.id, false);
			view.unit1 = obj.GetComponent<EvolutionBaseDollAction> ();
		}
		GameView.UpdateButtonAction (view.unit1.ButtonObj, () => {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().DetailNoneParty (userUnit, true));
		});

		if (view.unit2 != null) {
			view.unit2.Load (userUnit.id);
		} else {
			GameObject obj = EvolutionInfoDollAction.Create (view.unitPos2, userUnit.id);
			view.unit2 = obj.GetComponent<EvolutionInfoDollAction> ();
		}
		GameView.UpdateButtonAction (view.unit2.ButtonObj, () => {
			// Previews a copy built from the unit's JSON, set to evolution level 1 of the target
			// unit, so the owned unit itself is not changed.
			UserUnitModel evolUnit = new UserUnitModel(userUnit.GetJsonString());
			evolUnit.SetEvolutionData(UserUnitModel.EVOLUTION_LEVEL_1, evol.evolutionUnitId, 0);
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().DetailNoneParty (evolUnit, false));
		});
	}

	public void UpdateStatusUI()
	{
		// Each left value is the level stat plus its add-only bonus plus the plus bonus; each
		// right value is the evolved level-1 stat plus the plus bonus, with no add-only part.
		int plus = selectUserUnit.totalPlus;
		// HP
		int lvHp = selectUserUnit.GetLvHp (selectUserUnit.lv);
		view.unitStatus [(int)UnitStatus.Type.HP].SetInfo (lvHp + selectUserUnit.addHpOnly + GameCalc.UnitPlusParam (lvHp, plus), evol.GetLv1Hp + GameCalc.UnitPlusParam (evol.GetLv1Hp, plus));

		// 攻撃
		if (selectUserUnit.AttackType == 1) {
			int lvAtk = selectUserUnit.GetLvAtk (selectUserUnit.lv);
			view.unitStatus [(int)UnitStatus.Type.ATTACK].SetInfo (lvAtk + selectUserUnit.addAtkOnly + GameCalc.UnitPlusParam (lvAtk, plus), evol.GetLv1Atk + GameCalc.UnitPlusParam (evol.GetLv1Atk, plus));
		} else {
			int lvMat = selectUserUnit.GetLvMat (selectUserUnit.lv);
			view.unitStatus [(int)UnitStatus.Type.ATTACK].SetInfo (lvMat + selectUserUnit.addMatOnly + GameCalc.UnitPlusParam (lvMat, plus), evol.GetLv1Mat + GameCalc.UnitPlusParam (evol.GetLv1Mat, plus));
		}

		// 防御
		int lvDef = selectUserUnit.GetLvDef (selectUserUnit.lv);
		view.unitStatus [(int)UnitStatus.Type.DEF].SetInfo (lvDef + selectUserUnit.addDefOnly + GameCalc.UnitPlusParam (lvDef, plus), evol.GetLv1Def + GameCalc.UnitPlusParam (evol.GetLv1Def, plus));

		// 魔防
		int lvMdf = selectUserUnit.GetLvMdf (selectUserUnit.lv);
		view.unitStatus [(int)UnitStatus.Type.MDF].SetInfo (lvMdf + selectUserUnit.addMdfOnly + GameCalc.UnitPlusParam (lvMdf, plus), evol.GetLv1Mdf + GameCalc.UnitPlusParam (evol.GetLv1Mdf, plus));

		// 攻撃タイプ
		if (view.unitAttackIcon != null) {
			view.unitAttackIcon.Setting (selectUserUnit.AttackType);
		}

		int power = GameCalc.UnitTotalPower (selectUserUnit);
		// Evolved power is computed from all five level-1 stats, each with the plus bonus applied.
		int power2 = GameCalc.UnitTotalPower (evol.GetLv1Hp + GameCalc.UnitPlusParam (evol.GetLv1Hp, plus), evol.GetLv1Atk + GameCalc.UnitPlusParam (evol.GetLv1Atk, plus), evol.GetLv1Mat + GameCalc.UnitPlusParam (evol.GetLv1Mat, plus), evol.GetLv1Def + GameCalc.UnitPlusParam (evol.GetLv1Def, plus), evol.GetLv1Mdf + GameCalc.UnitPlusParam (evol.GetLv1Mdf, plus));
		view.unitStatus [(int)UnitStatus.Type.POWER].SetInfo (power, power2);

		view.unitStatus [(int)UnitStatus.Type.PLUS].SetInfoPlus (plus, plus);
	}

	public void UpdateItemUI()
	{
		int materialMax = view.materialItemList.Count;
		for (int i = 0; i < materialMax; ++i) {
			UILabel label = view.materialItemList [i];
			if (label == null) {
				continue;
			}
			// Cleared first, so slots without item data or a master item stay blank.
			label.text = string.Empty;

			MasterUnitEvolutionModel.ItemData item = evol.GetItemData (i);
			if (item == null) {
				continue;
			}
			MasterItemModel master = MasterItemModel.FindId (item.itemId);
			if (master == null) {
				continue;
			}

			if (item.isEnable) {
				// 進化素材{0}/{1}{2}↑の値は、現在の所持数
				label.text = CustomString.Formats (Localization.Get("EvolutionInfo_ItemNum", true), master.name, item.itemCount, UserItemModels.Instance.GetItemsCount(item.itemId));
			} else {
				label.text = string.Empty;
			}

			// Red marks a shortfall, for example owning 2 of 3 required; this is applied even when
			// the entry is disabled.
			label.color = UserItemModels.Instance.GetItemsCount (item.itemId) < item.itemCount ? Color.red : Color.white;
		}

		UIGrid grid = ScrollGrid;
		if (grid != null) {
			grid.Reposition ();
		}
	}

	public int ConsumeGold {
		get {
			return userUnit.evolutionUnitConsumeGold;
		}
	}

	public void UpdateButtonUI()
	{
		if (view.bottomDetail != null) {
			view.bottomDetail.SetDetailUI (this);
		}
	}

	public bool IsEvolutionGold()
	{
		// Requires strictly more gold than the cost; for example, a cost of 5000 with exactly 5000
		// money returns false.
		return userUnit.evolutionUnitConsumeGold < UserModel.myUser.money;
	}

	public void ActionEvol()
	{
		// Both a unit that cannot evolve and too little gold lead to the same warning screen.
		if (userUnit.IsEvolution == false) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController>().Warning());
			return;
		}

		if (!IsEvolutionGold ()) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController>().Warning());
			return;
		}

		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController>().ConfirmExtend());
	}

	public override string GetTitleName()
	{
		return Localization.Get("EvolutionInfo_Header_Title", true);
	}

	public override int GetFooterType ()
	{
		return 1;
	}
}
