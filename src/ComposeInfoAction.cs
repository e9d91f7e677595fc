/*
 * Shows the composition preview for the selected unit. Material ids in GameValue.selectList are
 * summed into experience, plus value and stat bonuses, and the before and after level, stats,
 * total power and plus value are written into ComposeInfoView. afterLv and afterNeedExp are cached
 * in fields, and UpdateInfo and the recommendation coroutine reset them to -1 whenever the
 * selection changes. UpdateUnits rebuilds the material slots and their tap handlers, and the
 * recommendation button fills selectList automatically before both refresh. ActionOK requires at
 * least one material and enough gold before handing over to ComposeController.Confirm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComposeInfoAction : CommonUIAction
{
	[SerializeField]
	protected ComposeInfoView view;

	[SerializeField]
	protected DefaultDollAction dollAct;

	[SerializeField]
	protected List<ComposeInfoMaterialDollAction> materialDollList = new List<ComposeInfoMaterialDollAction>();

	[SerializeField]
	private GameObject recommendationBtn;

	/// <summary>
	/// -1 marks a value as not yet computed; the afterLv and afterNeedExp getters fill these on
	/// their next read.
	/// </summary>
	protected int _afterLv = -1;
	protected int _afterNeedExp = -1;

	/// <summary>
	/// Filled from UserUnitModels.GetSelect on first read and kept for this object's lifetime.
	/// </summary>
	private UserUnitModel _selectUserUnit;

	protected override void Awake()
	{
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;		//ミッションクリア確認を走らせない
	}

	protected UserUnitModel SelectUserUnit
	{
		get {
			if( _selectUserUnit == null )
			{
				_selectUserUnit = UserUnitModels.Instance.GetSelect();
			}
			return _selectUserUnit;
		}
	}

	protected bool IsSelectForMaterial
	{
		get {
			return GameValue.selectList.Count > 0;
		}
	}

	/// <summary>
	/// Normal level cap plus the levels granted for each power-up. For example, NormalLvMax 50,
	/// afterPowerUpCount 2 and 5 levels per power-up give 60.
	/// </summary>
	protected int AfterMaxLv
	{
		get
		{
			return SelectUserUnit.NormalLvMax + ( afterPowerUpCount * MasterDefineModel.GetPowerUpCountAddLevel() ); 
		}
	}

	/// <summary>
	/// Clamps the projected level to the cap. For example, afterLv 63 with AfterMaxLv 60 gives 60;
	/// the stat rows and the level row use this value.
	/// </summary>
	protected int AfterLvLimit
	{
		get
		{
			if( this.afterLv > AfterMaxLv )
			{
				return AfterMaxLv;
			}
			return this.afterLv;
		}
	}

	/// <summary>
	/// Sums the fusion exp each material gives to a unit of the selected unit's element. Ids that
	/// no longer resolve are skipped, so an empty or stale list gives 0.
	/// </summary>
	public virtual int getExp
	{
		get
		{
			int result = 0;

			foreach (var userUnitId in GameValue.selectList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if( model != null )
				{
					result += model.GetFusionExp(SelectUserUnit.element);
				}
			}

			return result;
		}
	}

	/// <summary>
	/// Same walk as getExp, summing totalPlus. The add* properties below repeat this pattern for
	/// one bonus field each.
	/// </summary>
	public virtual int getTotalPlus
	{
		get
		{
			int result = 0;
			
			foreach (var userUnitId in GameValue.selectList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if( model != null )
				{
					result += model.totalPlus;
				}
			}
			
			return result;
		}
	}

	public virtual int consumeGold
	{
		get
		{
			return GameCore.instance.LoadC<ComposeController>().ComposeConsumeGold(SelectUserUnit);
		}
	}

	protected virtual int afterLv
	{
		get
		{
			if( _afterLv == -1 )
			{
				// Level reached with current total exp plus the material exp, looked up for the
				// unit's rarity. It stays cached until _afterLv is set back to -1.
				_afterLv = MasterLevelUnitModels.Instance.GetLvCastTotalExp(SelectUserUnit.TotalExp + getExp, SelectUserUnit.rare);
			}
			return _afterLv;
		}
	}

	protected virtual int afterNeedExp
	{
		get
		{
			if( _afterNeedExp > -1 )
			{
				return _afterNeedExp;
			}

			MasterLevelUnitModel level = MasterLevelUnitModels.Instance.Find(x => x.level == afterLv + 1 && x.rare == SelectUserUnit.rare);
			int needExp = level == null ? 0 : level.needExp;

			// Exp still missing to reach afterLv + 1: that level's needExp minus the exp already
			// past afterLv's total threshold. For example, total 900, gain 250, threshold 1000 and
			// next needExp 400 give 400 - (1150 - 1000) = 250. With no next-level row, needExp is
			// 0 and the result is zero or negative.
			_afterNeedExp = (needExp) - (SelectUserUnit.TotalExp + getExp - MasterLevelUnitModels.Instance.GetTotalExpCastLv(afterLv, SelectUserUnit.rare));
			return _afterNeedExp;
		}
	}

	protected virtual int addHp
	{
		get
		{
			int result = 0;
			
			foreach (var userUnitId in GameValue.selectList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if( model != null )
				{
					result += model.addHp;
				}
			}
			
			return result;
		}
	}

	protected virtual int addMp
	{
		get
		{
			int result = 0;
			
			foreach (var userUnitId in GameValue.selectList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if( model != null )
				{
					result += model.addMp;
				}
			}
			
			return result;
		}
	}

	protected virtual int addAtk
	{
		get
		{
			int result = 0;
			
			foreach (var userUnitId in GameValue.selectList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if( model != null )
				{
					result += model.addAtk;
				}
			}
			
			return result;
		}
	}

	protected virtual int addDef
	{
		get
		{
			int result = 0;
			
			foreach (var userUnitId in GameValue.selectList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if( model != null )
				{
					result += model.addDef;
				}
			}
			
			return result;
		}
	}

	protected virtual int addMat
	{
		get
		{
			int result = 0;
			
			foreach (var userUnitId in GameValue.selectList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if( model != null )
				{
					result += model.addMat;
				}
			}
			
			return result;
		}
	}

	protected virtual int addMdf
	{
		get
		{
			int result = 0;
			
			foreach (var userUnitId in GameValue.selectList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if( model != null )
				{
					result += model.addMdf;
				}
			}
			
			return result;
		}
	}

	protected virtual int afterPowerUpCount
	{
		get
		{
			// Materials don't change this here; the current count is only clamped to the master
			// maximum, so in this class it never exceeds powerUpCount.
			int result = SelectUserUnit.powerUpCount;
			if (result > MasterDefineModel.GetPowerUpCountMax ()) {
				result = MasterDefineModel.GetPowerUpCountMax ();
			}
			return result;
		}
	}

	protected override void StartInit()
	{
		base.StartInit();

		UpdateUI ();

		//otherwise ヘッダーのBackボタンorハードウェアバックボタン
		onHeaderBacked = () => {
			// Back from the header or the hardware button returns to the composition base screen.
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<ComposeController>().Base());
        };
	}

	//トランジションに対してのコールバック
	protected override void StartTrasitionEnd()
	{
		base.StartTrasitionEnd();
	}

	public virtual void UpdateUI()
	{
		UpdateInfo();
		UpdateUnits();

		if (recommendationBtn != null) {
				// The recommendation runs as a coroutine on this component, so it stops if this
				// object is destroyed.
				GameView.UpdateButtonAction(recommendationBtn, () => {
				StartCoroutine(CorActionRecommendation());
			}, 1);
		}
	}

	private bool IsMaxLv
	{
		get {
			// The recommendation loops read this right after resetting the caches, so it reflects
			// the material just added.
			return AfterMaxLv <= this.afterLv;
		}
	}

	public void UpdateInfo()
	{
		// Clears the caches first, so every value below is recomputed from the current selectList.
		_afterLv = -1;
		_afterNeedExp = -1;

		// Reuses the existing doll, or creates one under view.unitPos the first time; the created
		// doll is kept in dollAct for later refreshes.
		if (dollAct != null) {
			dollAct.SetUI (SelectUserUnit.id);
		} else if (view.unitPos != null) {
			GameObject dollObj = DefaultDollAction.CreateNonPartyLabel (view.unitPos, SelectUserUnit.id);
			dollAct = dollObj.GetComponent<DefaultDollAction>();
		}

		if (dollAct != null) {
			GameView.UpdateButtonAction (dollAct.ButtonObj, () => {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().DetailNoneParty(SelectUserUnit, true));
			}, 1);
		}

		// Once the projected level reaches the cap, the need-exp label shows MAX and the after-exp
		// slider is hidden.
		if (AfterMaxLv <= this.afterLv) {
			view.info.needExpValue.text = Localization.Get("MAX");
			GameView.UpdateSlider (view.info.nowExpSlider, 0, 1);
			view.info.afterExpSlider.gameObject.SetActive (false);
		} else {
			view.info.needExpValue.text = afterNeedExp.ToString();
			GameView.UpdateSlider (view.info.nowExpSlider, SelectUserUnit.exp, SelectUserUnit.nextLevel.needExp);
			// When materials raise the level, the now bar is reset and the after bar shows
			// progress inside the new level, using the afterLv + 1 row. Otherwise both bars sit in
			// the current level; for example, needExp 400 and afterNeedExp 250 put the after bar
			// at 150 of 400.
			if (SelectUserUnit.lv < afterLv) {
				MasterLevelUnitModel mlum = MasterLevelUnitModels.Instance.Find(x => x.level == afterLv + 1 && x.rare == SelectUserUnit.rare);
				GameView.UpdateSlider(view.info.nowExpSlider, 0, 1);
				GameView.UpdateSlider(view.info.afterExpSlider, (mlum.needExp) - afterNeedExp, mlum.needExp);
			} else {
				GameView.UpdateSlider (view.info.afterExpSlider, SelectUserUnit.nextLevel.needExp - afterNeedExp, SelectUserUnit.nextLevel.needExp);
			}
		}

		//ユニットレベル
		view.unitStatus[7].SetInfo (SelectUserUnit.lv, AfterLvLimit);

		//プラス値
		int nowPlus = SelectUserUnit.totalPlus;
		// Plus value after composition, capped at the master maximum. For example, now 80,
		// materials 40 and max 99 give 99.
		int afterPlus = nowPlus + getTotalPlus;
		if (afterPlus > MasterDefineModel.GetMaxPlusValue()) {
			afterPlus = MasterDefineModel.GetMaxPlusValue();
		}

		// For each stat row, unitParam holds the value at AfterLvLimit and nowUnitParam the value
		// at the current level. Each side shows the base value plus its plus bonus plus the unit's
		// own add*Only extra.
		int unitParam = 0;
		int nowUnitParam = 0;

		//ユニットステータス
		//ＨＰ
		unitParam = SelectUserUnit.GetLvHp(AfterLvLimit);
		nowUnitParam = SelectUserUnit.GetLvHp(SelectUserUnit.lv);
		view.unitStatus[0].SetInfo (nowUnitParam + SelectUserUnit.addHpOnly + GameCalc.UnitPlusParam(nowUnitParam, nowPlus), unitParam + GameCalc.UnitPlusParam (unitParam, afterPlus) + SelectUserUnit.addHpOnly);
		//攻撃力
		if (SelectUserUnit.AttackType == 1) //物理
		{
			// Slot 2 is shared: it shows physical attack or magic attack depending on AttackType.
			unitParam = SelectUserUnit.GetLvAtk(AfterLvLimit);
			nowUnitParam = SelectUserUnit.GetLvAtk(SelectUserUnit.lv);
			view.unitStatus[2].SetInfo (nowUnitParam + SelectUserUnit.addAtkOnly + GameCalc.UnitPlusParam(nowUnitParam, nowPlus), unitParam + GameCalc.UnitPlusParam (unitParam, afterPlus) + SelectUserUnit.addAtkOnly);
		}
		else //魔法
		{
			unitParam = SelectUserUnit.GetLvMat(AfterLvLimit);
			nowUnitParam = SelectUserUnit.GetLvMat(SelectUserUnit.lv);
			view.unitStatus[2].SetInfo (nowUnitParam + SelectUserUnit.addMatOnly + GameCalc.UnitPlusParam(nowUnitParam, nowPlus), unitParam + GameCalc.UnitPlusParam (unitParam, afterPlus) + SelectUserUnit.addMatOnly);
		}

		//物理防御力
		unitParam = SelectUserUnit.GetLvDef(AfterLvLimit);
		nowUnitParam = SelectUserUnit.GetLvDef(SelectUserUnit.lv);
		view.unitStatus[3].SetInfo (nowUnitParam + SelectUserUnit.addDefOnly + GameCalc.UnitPlusParam(nowUnitParam, nowPlus), unitParam + GameCalc.UnitPlusParam (unitParam, afterPlus) + SelectUserUnit.addDefOnly);

		//魔法防御力
		unitParam = SelectUserUnit.GetLvMdf(AfterLvLimit);
		nowUnitParam = SelectUserUnit.GetLvMdf(SelectUserUnit.lv);
		view.unitStatus[5].SetInfo (nowUnitParam + SelectUserUnit.addMdfOnly + GameCalc.UnitPlusParam(nowUnitParam, nowPlus), unitParam + GameCalc.UnitPlusParam (unitParam, afterPlus) + SelectUserUnit.addMdfOnly);

		// True only when an override of afterPowerUpCount returns more than the current count;
		// then the label also shows the raised level cap.
		if (afterPowerUpCount > SelectUserUnit.powerUpCount) {
			view.info.powValue.text = CustomString.Formats( 
			                               Localization.Get ("ComposeInfo_PowerUp_value")
			                               , afterPowerUpCount
			                               , MasterDefineModel.GetPowerUpCountMax () );

			view.info.maxLevel.text = CustomString.Formats( 
			                               Localization.Get ("ComposeInfo_Info_LvDetail")
			                               , SelectUserUnit.maxLv
			                               , SelectUserUnit.NormalLvMax + (afterPowerUpCount * MasterDefineModel.GetPowerUpCountAddLevel ())
			                               );

		} else {
			// Same text and numbers, with the BBCode markup stripped.
			view.info.powValue.text = CustomString.Formats( 
			                               CustomString.RemoveBBCode (Localization.Get ("ComposeInfo_PowerUp_value"))
			                               , afterPowerUpCount
			                               , MasterDefineModel.GetPowerUpCountMax ()
			                               );

			view.info.maxLevel.text = CustomString.Formats( 
			                               Localization.Get ("ComposeInfo_Info_LvDetail_")
			                               , SelectUserUnit.maxLv
			                               );
		}

		if (view.unitAttackIcon != null) {
			view.unitAttackIcon.Setting (SelectUserUnit.AttackType);
		}

		//戦闘力
		int nowTotalPower = GameCalc.UnitTotalPower( SelectUserUnit, null );
		// After power is built from the stats at AfterLvLimit with afterPlus. The add*Only extras
		// are not passed here, while the now side is computed from the unit itself.
		int unitTotalPower = GameCalc.UnitTotalPower( 
			SelectUserUnit.GetLvHp(AfterLvLimit) + GameCalc.UnitPlusParam(SelectUserUnit.GetLvHp(AfterLvLimit), afterPlus)
			, SelectUserUnit.GetLvAtk(AfterLvLimit) + GameCalc.UnitPlusParam(SelectUserUnit.GetLvAtk(AfterLvLimit), afterPlus)
			, SelectUserUnit.GetLvMat(AfterLvLimit) + GameCalc.UnitPlusParam(SelectUserUnit.GetLvMat(AfterLvLimit), afterPlus)
			, SelectUserUnit.GetLvDef(AfterLvLimit) + GameCalc.UnitPlusParam(SelectUserUnit.GetLvDef(AfterLvLimit), afterPlus)
			, SelectUserUnit.GetLvMdf(AfterLvLimit) + GameCalc.UnitPlusParam(SelectUserUnit.GetLvMdf(AfterLvLimit), afterPlus)
			);

		view.unitStatus[8].SetInfo ( nowTotalPower, unitTotalPower );

		view.unitStatus[9].SetInfoPlus( nowPlus, afterPlus );

		UpdateBottomDetailUI ();

		// These fixed positions are applied on every UpdateInfo and replace whatever positions the
		// labels had before.
		view.info.powValue.transform.localPosition = new Vector3( 103f, 0f, 0f );
		view.info.powValue.transform.parent.transform.localPosition = new Vector3( 49f, 55f, 0f );
	}

	public virtual void UpdateBottomDetailUI()
	{
		if (view.bottomDetail != null) {
			view.bottomDetail.SetDetailUI (this);
		}
	}

	protected virtual void UpdateUnits()
	{
		if (view.grid == null) {
			return;
		}

		// Visits every slot up to unitSelectMax; slots past selectList.Count get a null unit and
		// id -1. Missing doll actions are created and appended, and existing ones are reloaded.
		for (int i = 0; i < GameValue.unitSelectMax; i++) {
			UserUnitModel userUnit = GameValue.selectList.Count > i ? UserUnitModel.FindId (GameValue.selectList [i]) : null;
			ComposeInfoMaterialDollAction act = CustomList.GetAt (materialDollList, i);
			if (act == null) {
				GameObject obj = ComposeInfoMaterialDollAction.CreateForMatetial (view.grid.gameObject, userUnit != null ? userUnit.id : -1);
				act = obj.GetComponent<ComposeInfoMaterialDollAction> ();
				materialDollList.Add (act);
			} else {
				act.Load (userUnit != null ? userUnit.id : -1);
			}

			if (act != null) {
				// userUnit is declared inside the loop, so each handler captures its own slot's
				// unit, which is null for an empty slot.
				GameView.UpdateButtonAction (act.ButtonObj, () => {
					GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ComposeController> ().Material (userUnit));
				}, 1);

				if (act.RemoveBtn != null) {
					// Removing a material drops its id and rebuilds both the info and the slots;
					// empty slots ignore the tap.
					GameView.UpdateButtonAction (act.RemoveBtn.gameObject, () => {
						if (userUnit != null) {
							GameValue.selectList.Remove (userUnit.id);
							UpdateInfo ();
							UpdateUnits ();
						}
					}, 1);
				}
			}
		}
		view.grid.Reposition ();
	}

	public virtual void ActionOK()
	{
		// With no material selected, OK does nothing.
		if (!IsSelectForMaterial) {
			return;
		}

		if (!GameCore.instance.LoadC<ComposeController>().IsEnableComposeCunsumeGold(this.SelectUserUnit)) {
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), Localization.Get( "W_GOLD" ), Localization.Get( "CLOSE" ), 1000 );
			return;
		}

		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<ComposeController>().Confirm() );
	}

	IEnumerator CorActionRecommendation()
	{
		// Clicks stay disabled for the whole run and are re-enabled at the end; the old selection
		// is discarded first.
		GameCore.instance.ActiveClick (false);
		GameValue.selectList.Clear ();

		// --Max時は、プラス値が付いたユニット
		// ボーナスユニットは、レアリティが高い順で使用
		// ボーナスユニット以外は、レアリティが低い順で使用

		bool isMax = SelectUserUnit.IsMaxLv;

		// At max level only the plus value can grow, so units carrying plus are taken, lowest
		// rarity first. The slot limit is checked before a unit's plus is counted. For example,
		// plus 90, max 99 and candidates with 5 each select two units (95, then 100).
		if (isMax)
		{
			// Candidates must be sellable, be other than the target, never have been powered up,
			// and have rareMax ≤ 3.
			List<UserUnitModel> unitList = UserUnitModels.Instance.FindAll (
				x => x.totalPlus > 0 &&
				x.IsEnableSell && 
				SelectUserUnit != x && 
				x.powerUpCount <= 0 && 
				x.rareMax <= 3
			);
			unitList.Sort((x, y) => x.rare - y.rare);
			yield return null;		//1Frameをくり返さないために

			int addNum = 0;

			int unitPlus = SelectUserUnit.totalPlus;
			if (unitPlus < MasterDefineModel.GetMaxPlusValue()) {
				foreach (UserUnitModel user in unitList)
				{
					GameValue.selectList.Add (user.id);
					addNum++;
					if (addNum >= GameValue.unitSelectMax)
					{
						break;
					}

					unitPlus += user.totalPlus;

					if( unitPlus >= MasterDefineModel.GetMaxPlusValue() ){
						break;
					}
				}
			}
			yield return null;
		}
		else
		{
			// Below max, candidates are units of the target's element or bonus units, with the
			// same sell, power-up and rarity limits.
			List<UserUnitModel> unitList = UserUnitModels.Instance.FindAll (
				x => x.masterUnit != null &&
				(x.element == SelectUserUnit.element || x.masterUnit.isBonusUnit) &&
				x.IsEnableSell && 
				SelectUserUnit != x && 
				x.powerUpCount <= 0 &&
				x.rareMax <= 3
			);
			yield return null;		//1Frameをくり返さないために

			// --同属性のボーナスユニット → ボーナスユニット → 非ボーナスユニット

			// ボーナスユニット、かつ同属性の場合
			List<UserUnitModel> bonusUnitList = unitList.FindAll(x => x.masterUnit.isBonusUnit && x.element == SelectUserUnit.element);
			bonusUnitList.Sort((x , y) => y.rare - x.rare);

			int addNum = 0;
			foreach (UserUnitModel user in bonusUnitList)
			{
				GameValue.selectList.Add (user.id);
				addNum++;
				// Resetting the caches makes IsMaxLv recompute with this unit included; without it
				// the loop would keep using the level from before.
				_afterLv = -1;
				_afterNeedExp = -1;

				if( IsMaxLv ) {
					break;
				}

				if (addNum >= GameValue.unitSelectMax)
				{
					break;
				}
			}
			yield return null;		//1Frameをくり返さないために

			// ボーナスユニット、かつ別属性の場合
			if( !IsMaxLv && addNum < GameValue.unitSelectMax ) {
				List<UserUnitModel> bonusUnitList2 = unitList.FindAll(x => x.masterUnit.isBonusUnit && x.element != SelectUserUnit.element);
				bonusUnitList2.Sort((x , y) => y.rare - x.rare);
				
				foreach (UserUnitModel user in bonusUnitList2)
				{
					GameValue.selectList.Add (user.id);
					addNum++;
					_afterLv = -1;
					_afterNeedExp = -1;
					
					if( IsMaxLv ) {
						break;
					}
					
					if (addNum >= GameValue.unitSelectMax)
					{
						break;
					}
				}
				yield return null;		//1Frameをくり返さないために
			}

			// ボーナスユニットでない場合
			if( !IsMaxLv && addNum < GameValue.unitSelectMax ) {
				// Because of the earlier filter, these are non-bonus units of the target's element
				// only, taken lowest rarity first.
				List<UserUnitModel> nonBonusUnitList = unitList.FindAll(x => !x.masterUnit.isBonusUnit);
				nonBonusUnitList.Sort((x , y) => x.rare - y.rare);

				foreach (UserUnitModel user in nonBonusUnitList)
				{
					GameValue.selectList.Add (user.id);
					addNum++;
					_afterLv = -1;
					_afterNeedExp = -1;
					
					if( IsMaxLv ) {
						break;
					}
					
					if (addNum >= GameValue.unitSelectMax)
					{
						break;
					}
				}
				yield return null;		//1Frameをくり返さないために
			}
		}

		// Redraws with the final selection, after the caches were last reset inside the loops.
		UpdateInfo ();
		UpdateUnits ();

		GameCore.instance.ActiveClick (true);
	}

	public override string GetTitleName()
	{
		return Localization.Get( "ComposeInfo_Header_Title" );
	}

	public override int GetFooterType()
	{
		return FooterType.Unit;
	}
}
