/*
 * Drives the full unit detail screen. One of the Create overloads builds the UnitDetailNew prefab,
 * replacing any earlier instance, and records the depth, the party or item context, and the unit.
 * InitEnd then wires the buttons and fills the portrait, status panel and skill tabs from that
 * unit. Stat numbers come from GameCalc, using the selected party number when no item list is
 * given and the item list with partyTargetBit otherwise. A one-second timer keeps the header
 * updated, and going back from the header starts the unit controller's close coroutine.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

public class UserUnitDetailUIAction : CommonUIAction {
	/// <summary>
	/// One stat row: val gets the computed total and plus gets the bonus in parentheses, each only
	/// if the label is assigned.
	/// </summary>
	[Serializable]
	public class StatusDataView {
		public UILabel val;
		public UILabel plus;
	}
	/// <summary>
	/// Inspector-bound widgets of the level, experience and stat panel, all filled by
	/// SetStatusInfo.
	/// </summary>
	[Serializable]
	public class StatusView {
		public UISprite element;
		public UILabel lv;
		public UILabel lvMax;
		public UILabel nextExp;
		public UISlider expBar;

		public UILabel unitTypeLabel;
		public UISprite unitTypeSprite;
		public UILabel totalPower;
		public StatusDataView hp;
		public StatusDataView atk;
		public StatusDataView def;
		public StatusDataView mdf;
		public UILabel plusNum;
		public UILabel powerCount;
		public RankStars rankStars;
	}
	/// <summary>
	/// Holds the passive text and the first extendable active skill, filled by SetTab1.
	/// </summary>
	[Serializable]
	public class Tab1View {
		public GameObject parent;
		public UILabel unitPassiveDetail;
		public UILabel unitSkillName;
		public UILabel unitSkillDetail;
		public UISprite unitSkillElement;
	}
	/// <summary>
	/// Holds the second and third extendable active skills with their turn cost, filled by SetTab2.
	/// </summary>
	[Serializable]
	public class Tab2View {
		public GameObject parent;
		public UILabel skill1Name;
		public UILabel skill1Detail;
		public UILabel skill1Consume;
		public UISprite skill1Element;
		public UILabel skill2Name;
		public UILabel skill2Detail;
		public UILabel skill2Consume;
		public UISprite skill2Element;
	}
	[Serializable]
	public class Tab3View {
		public GameObject parent;
		public UILabel skillName;
		public UILabel skillDetail;
		public UISprite skillIcon;
	}
	[Serializable]
	public class Tab4View {
		public GameObject parent;
		public UILabel unitDetail;
	}
	/// <summary>
	/// Root bindings: the portrait, three tab buttons, the voice button and icon, and the per-tab
	/// panels.
	/// </summary>
	[Serializable]
	public class View {
		public UISprite unitSprite;
		public UIButton tab1Btn;
		public UIButton tab2Btn;
		public UIButton tab4Btn;
		public UIButton unitBtn;
		public GameObject voiceIcon;

		public StatusView statusView;
		public Tab1View tab1View;
		public Tab2View tab2View;
		public Tab4View tab4View;
	}

	static GameObject originalPrefab;
	[SerializeField] View view;
	/// <summary>
	/// Set by InitUI and read by InitEnd and the button handlers; it may hold an owned unit or a
	/// game unit.
	/// </summary>
	BaseUnitModel unit;
	bool isEnableLock = false;
	int uidepth;
	/// <summary>
	/// A value of -1 means no party context; this value is passed to the GameCalc stat and power
	/// calculations.
	/// </summary>
	int selectParty = -1;
	/// <summary>
	/// Empty selects the party-based calculations, while a non-empty list selects the item-based
	/// ones together with partyTargetBit.
	/// </summary>
	List<MasterItemModel> masterItemList = null;
	int partyTargetBit = 0;

	/// <summary>
	/// Points at the most recently created screen; each Create call destroys the previous one
	/// first.
	/// </summary>
	public static UserUnitDetailUIAction instance = null;

	//********************************
	// override
	//********************************
	protected override void Awake() {
		// Turns off the game manager's isEnableMissionClear flag as soon as this component wakes.
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}

	private static UserUnitDetailUIAction Create(GameObject parent, int depth) {
		// DestroyImmediate removes the old screen at once, so its timers bound with AddTo stop
		// before the new screen is built.
		if (instance != null) {
			DestroyImmediate(instance.gameObject);
		}

		if (originalPrefab == null) {
			originalPrefab = Resources.Load<GameObject>("UI/Unit/UnitDetailNew");
		}

		var obj = GameView.CreateObject("UI/Unit/UnitDetailNew", parent);
		var ins = CustomGameObject.AddComponentSafe<UserUnitDetailUIAction>(obj);
		instance = ins;
		return ins;
	}

	/// <summary>
	/// Takes the party from GameValue.selectParty, so stats reflect the currently chosen party.
	/// </summary>
	public static UserUnitDetailUIAction Create(GameObject parent, int depth, UserUnitModel userUnit, bool isLockShow = true) {
		var ins = Create(parent, depth);
		ins.uidepth = depth;
		ins.selectParty = GameValue.selectParty;
		ins.InitUI(userUnit, isLockShow);
		return ins;
	}

	/// <summary>
	/// A null party leaves selectParty at -1, so stats are computed with no party.
	/// </summary>
	public static UserUnitDetailUIAction Create(GameObject parent, int depth, UserUnitModel userUnit, UserPartyModel party, bool isLockShow = true) {
		var ins = Create(parent, depth);
		ins.uidepth = depth;
		if (party != null) {
			ins.selectParty = party.number;
		}
		ins.InitUI(userUnit, isLockShow);
		return ins;
	}

	public static UserUnitDetailUIAction CreateNoneParty(GameObject parent, int depth, UserUnitModel userUnit, bool isLockShow = true) {
		var ins = Create(parent, depth);
		ins.uidepth = depth;
		ins.selectParty = -1;
		ins.InitUI(userUnit, isLockShow);
		return ins;
	}

	/// <summary>
	/// For game units: the lock is never shown, and when an item list is given, stats come from
	/// that list and the target bit.
	/// </summary>
	public static UserUnitDetailUIAction Create(GameObject parent, int depth, GameUnitModel userUnit, List<MasterItemModel> itemList = null, int pTargetBit = 0) {
		var ins = Create(parent, depth);
		ins.masterItemList = itemList;
		ins.partyTargetBit = pTargetBit;
		ins.uidepth = depth;
		ins.selectParty = -1;
		ins.InitUI(userUnit, false);
		return ins;
	}

	/// <summary>
	/// Reads the unit, depth and party fields that a Create overload set through InitUI.
	/// AddUIPanelDepthAll shifts this screen's panels by uidepth, and each Set method returns early
	/// on a null unit.
	/// </summary>
	protected override void InitEnd() {
		base.InitEnd();
		GameView.AddUIPanelDepthAll(gameObject, uidepth);
		InitButton();

		SetUnitInfo(unit);
		SetStatusInfo(unit);
		SetTab1(unit);
		SetTab2(unit);
		SetTab3(unit);

		// Refreshes the header every second. Binding to gameObject disposes the timer when the
		// screen is destroyed.
		Observable.Interval(TimeSpan.FromSeconds(1.0f))
			.Subscribe(_ => CommonHeaderAction.SetUnitDetail())
			.AddTo(gameObject);

		// The close coroutine runs on GameCore, so it keeps running independently of this screen's
		// lifetime.
		onHeaderBacked = () => {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().DetailClose());
		};

	}

	/// <summary>
	/// Only stores state, and nothing is drawn here. isLock is what IsShowUnitDetailLock later
	/// returns.
	/// </summary>
	public void InitUI(BaseUnitModel baseUnit, bool isLock = false) {
		unit = baseUnit;
		isEnableLock = isLock;
	}
	//********************************
	// u/g
	//********************************
	public void InitButton() {
		// Each tab handler shows its own panel, hides the other two and swaps the button sprites,
		// so exactly one tab looks selected after a click.
		GameView.UpdateButtonAction(view.tab1Btn.gameObject, _ => {
			view.tab1View.parent.SetActive(true);
			view.tab2View.parent.SetActive(false);
			view.tab4View.parent.SetActive(false);
			view.tab1Btn.normalSprite = "btn_01_on";
			view.tab2Btn.normalSprite = "btn_01_off";
			view.tab4Btn.normalSprite = "btn_01_off";
		}, 1, 1);

		GameView.UpdateButtonAction(view.tab2Btn.gameObject, _ => {
			view.tab1View.parent.SetActive(false);
			view.tab2View.parent.SetActive(true);
			view.tab4View.parent.SetActive(false);
			view.tab1Btn.normalSprite = "btn_01_off";
			view.tab2Btn.normalSprite = "btn_01_on";
			view.tab4Btn.normalSprite = "btn_01_off";
		}, 1, 1);

		GameView.UpdateButtonAction(view.tab4Btn.gameObject, _ => {
			view.tab1View.parent.SetActive(false);
			view.tab2View.parent.SetActive(false);
			view.tab4View.parent.SetActive(true);
			view.tab1Btn.normalSprite = "btn_01_off";
			view.tab2Btn.normalSprite = "btn_01_off";
			view.tab4Btn.normalSprite = "btn_01_on";
		}, 1, 1);

		// キャラボイス再生
		if (view.unitBtn != null) {
			GameView.UpdateButtonAction(view.unitBtn.gameObject, () => {
				// Stops the current voice before playing, so repeated taps restart the voice
				// rather than overlap it.
				int model_id = unit.masterUnitId;
				SoundManager.Instance.StopVoice();
				MasterUnitVoiceModels.Instance.PlayVoice(model_id, 0);
			});
		}

		// キャラボイスあるかチェック
		if (view.voiceIcon != null) {
			MasterUnitVoice tmpVoice = null;
			// With no unit the lookup is skipped and the icon hides.
			if (unit != null) {
				tmpVoice = MasterUnitVoiceModels.Instance.FindId(unit.masterUnitId);
			}
			view.voiceIcon.SetActive((tmpVoice == null) == false);
		}
	}

	private void SetUnitInfo(BaseUnitModel baseUnit) {
		if (baseUnit == null) {
			return;
		}

		// The atlas loads asynchronously. The sprite is assigned in the callback, and
		// MakePixelPerfect then sizes the widget to that sprite.
		StartCoroutine(CacheTextureManager.Instance.AsyncCreateUIAtlas(baseUnit.masterUnit.GetFullAtlasKey(), (atlas) => {
			view.unitSprite.atlas = atlas;
			view.unitSprite.spriteName = baseUnit.unitFullSpriteName;
			view.unitSprite.MakePixelPerfect();
		}));
	}

	private void SetStatusInfo(BaseUnitModel baseUnit) {
		if (baseUnit == null) {
			return;
		}

		view.statusView.lv.text = baseUnit.lv.ToString();
		view.statusView.lvMax.text = CustomString.Formats("/{0}", baseUnit.maxLv);
		// At max level the bar is given exp as both current and target, so it shows full.
		// Otherwise it runs from exp towards NextExp2 while the label shows NextExp.
		if (baseUnit.IsMaxLv) {
			view.statusView.nextExp.text = Localization.Get("MAX");
			GameView.UpdateSlider(view.statusView.expBar, baseUnit.exp, baseUnit.exp);
		} else {
			view.statusView.nextExp.text = baseUnit.NextExp.ToString();
			GameView.UpdateSlider(view.statusView.expBar, baseUnit.exp, baseUnit.NextExp2);
		}
		view.statusView.element.spriteName = baseUnit.masterUnit.elementSpriteName();

		// Both branches fill the same four rows; only the source of the totals differs, and the
		// bonuses always come from the unit's add fields.
		if (masterItemList.IsEmpty()) {
			SetUnitStatsParam(view.statusView.hp, GameCalc.FixedUnitHp(baseUnit, selectParty), baseUnit.addHp);
			CustomGameObject.FindChild(view.statusView.hp.val.transform.parent.gameObject, "Label").transform.localPosition = new Vector3(-0.6f, 0f, 0f);

			// AttackType 1 shows attack; any other value shows magic attack, in the same atk row.
			if (baseUnit.AttackType == 1) {// 物理
				SetUnitStatsParam(view.statusView.atk, GameCalc.FixedUnitAtk(baseUnit, selectParty), baseUnit.addAtk);
			} else {// 魔法
				SetUnitStatsParam(view.statusView.atk, GameCalc.FixedUnitMat(baseUnit, selectParty), baseUnit.addMat);
			}
			SetUnitStatsParam(view.statusView.def, GameCalc.FixedUnitDef(baseUnit, selectParty), baseUnit.addDef);
			SetUnitStatsParam(view.statusView.mdf, GameCalc.FixedUnitMdf(baseUnit, selectParty), baseUnit.addMdf);
		} else {
			SetUnitStatsParam(view.statusView.hp, GameCalc.FixedUnitHp2(baseUnit, masterItemList, partyTargetBit), baseUnit.addHp);
			if (baseUnit.AttackType == 1) {// 物理
				SetUnitStatsParam(view.statusView.atk, GameCalc.FixedUnitAtk2(baseUnit, masterItemList, partyTargetBit), baseUnit.addAtk);
			} else {//魔法
				SetUnitStatsParam(view.statusView.atk, GameCalc.FixedUnitMat2(baseUnit, masterItemList, partyTargetBit), baseUnit.addMat);
			}
			SetUnitStatsParam(view.statusView.def, GameCalc.FixedUnitDef2(baseUnit, masterItemList, partyTargetBit), baseUnit.addDef);
			SetUnitStatsParam(view.statusView.mdf, GameCalc.FixedUnitMdf2(baseUnit, masterItemList, partyTargetBit), baseUnit.addMdf);
		}

		view.statusView.plusNum.text = CustomString.Formats("+{0}", baseUnit.totalPlus);
		view.statusView.rankStars.SetRankStars(baseUnit.rare, baseUnit.rareMax);
		if (masterItemList.IsEmpty()) {
			view.statusView.totalPower.text = GameCalc.UnitTotalPower(baseUnit, selectParty).ToString();
		} else {
			view.statusView.totalPower.text = GameCalc.UnitTotalPower2(baseUnit, masterItemList, partyTargetBit).ToString();
		}

		if (baseUnit.powerUpCount > 0) {
			view.statusView.powerCount.text = baseUnit.powerUpCount.ToString();
			view.statusView.powerCount.gameObject.SetActive(true);
		} else {
			view.statusView.powerCount.gameObject.SetActive(false);
		}

		view.statusView.unitTypeLabel.text = GameWord.GetAttackTypeName(baseUnit.AttackType);
		view.statusView.unitTypeSprite.spriteName = GameUIDefine.AttackTypeIconSpriteKey(baseUnit.AttackType);
		CustomGameObject.FindChild(view.statusView.unitTypeSprite.transform.parent.parent.gameObject, "Label").transform.localPosition = new Vector3(-175f, 4f, 0f);

		view.tab4View.unitDetail.text = baseUnit.masterUnit.detail;
		// This runs after both branches, so the hp Label always ends at the origin, even where the
		// first branch set it to -0.6 earlier.
		CustomGameObject.FindChild(view.statusView.hp.val.transform.parent.gameObject, "Label").transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Example: val 1200 and plus 35 produce "1200" and "(+35)".
	/// </summary>
	private void SetUnitStatsParam(StatusDataView param, int val, int plus) {
		if (param.val != null) {
			param.val.text = val.ToString();
		}

		if (param.plus != null) {
			param.plus.text = CustomString.Formats("(+{0})", plus);
		}
	}

	private void SetTab1(BaseUnitModel baseUnit) {
		if (baseUnit == null) {
			return;
		}

		//パッシブスキル
		string passiveText = string.Empty;
		// This reads the field unit rather than baseUnit; InitEnd passes the same object. Details
		// are joined with no separator, so "A" and "B" give "AB", and null entries are skipped.
		foreach (MasterSkillModel tmpSkill in unit.PassiveSkillList) {
			if (tmpSkill == null) {
				continue;
			}
			passiveText += tmpSkill.detail;
		}
		view.tab1View.unitPassiveDetail.text = passiveText;

		//アクティブスキル
		var cnvSkills = baseUnit.validSkills;
		// Only skills with isEnableSkillExtend count. The first goes to tab 1 and SetTab2 shows
		// the second and third, so with four such skills the fourth is not displayed.
		cnvSkills = cnvSkills.FindAll(x => x.isEnableSkillExtend);
		if(!cnvSkills.IsEmpty()) {
			view.tab1View.unitSkillDetail.text = cnvSkills[0].detail;
			view.tab1View.unitSkillName.transform.localPosition = new Vector3(-164f, 0f, 0f);
			view.tab1View.unitSkillName.text = cnvSkills[0].name;
		} else {
			view.tab1View.unitSkillDetail.text = Localization.Get("NONE");
			view.tab1View.unitSkillName.text = string.Empty;
		}

		// With no skill, the element sprite keeps whatever it showed before.
		if (view.tab1View.unitSkillElement != null && !cnvSkills.IsEmpty()) {
			view.tab1View.unitSkillElement.spriteName = GameUIDefine.IconElementSpriteKey(cnvSkills[0].element);
		}
	}

	private void SetTab2(BaseUnitModel baseUnit) {
		if (baseUnit == null) {
			return;
		}

		//****************************
		// スキル
		//****************************
		var cnvSkills = baseUnit.validSkills;
		cnvSkills = cnvSkills.FindAll(x => x.isEnableSkillExtend);
		
		string skill1Consume = "-";
		string skill1Name = string.Empty;
		string skill1Detail = Localization.Get("NONE");
		int skill1Element = 0;
		// Takes index 1 here and index 2 below from the filtered list. A null result keeps the
		// defaults: "-", a blank name, NONE, and element 0.
		MasterSkillModel skill1 = cnvSkills.GetAt(1);
		if (skill1 != null) {
			skill1Consume = skill1.ConsumeTurn.ToString();
			skill1Name = skill1.name;
			skill1Detail = skill1.detail;
			skill1Element = skill1.element;
		}
		if (view.tab2View.skill1Consume != null) {
			view.tab2View.skill1Consume.text = skill1Consume;
		}
		if (view.tab2View.skill1Name != null) {
			view.tab2View.skill1Name.text = skill1Name;
		}
		if (view.tab2View.skill1Detail != null) {
			view.tab2View.skill1Detail.text = skill1Detail;
		}

		if(view.tab2View.skill1Element != null) {
			view.tab2View.skill1Element.spriteName = GameUIDefine.IconElementSpriteKey(skill1Element);
		}
		
		string skill2Consume = "-";
		string skill2Name = string.Empty;
		string skill2Detail = Localization.Get("NONE");
		int skill2Element = 0;
		MasterSkillModel skill2 = cnvSkills.GetAt(2);
		if (skill2 != null) {
			skill2Consume = skill2.ConsumeTurn.ToString();
			skill2Name = skill2.name;
			skill2Detail = skill2.detail;
			skill2Element = skill2.element;
		}
		if (view.tab2View.skill2Consume != null) {
			view.tab2View.skill2Consume.text = skill2Consume;
		}
		if (view.tab2View.skill2Name != null) {
			view.tab2View.skill2Name.text = skill2Name;
		}
		if (view.tab2View.skill2Detail != null) {
			view.tab2View.skill2Detail.text = skill2Detail;
		}
		if (view.tab2View.skill2Element != null) {
			view.tab2View.skill2Element.spriteName = GameUIDefine.IconElementSpriteKey(skill2Element);
		}
	}

	private void SetTab3(BaseUnitModel baseUnit) {
		if (baseUnit == null) {
			return;
		}
	}

	/// <summary>
	/// Returns false for the game-unit overload; otherwise it returns the isLockShow argument,
	/// which defaults to true.
	/// </summary>
	public override bool IsShowUnitDetailLock() {
		return isEnableLock;
	}

	public override object GetUnitDetailModel() {
		return unit;
	}

	// フッターを見えなく
	public override int GetFooterType() {
		return -1;
	}
}
