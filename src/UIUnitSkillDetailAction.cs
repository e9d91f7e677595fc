/*
 * Builds a battle window showing one unit's name, attack type and model, one answer skill and two
 * SP skill rows. Create spawns the prefab under GameCore's main object, runs Init, InitUnit,
 * InitAnswerSkill and InitSpSkill in that order, then plays the window. Both skill lists keep only
 * entries with isEnableSkillExtend set; the answer view shows the first of these, and the SP rows
 * show what CustomList.GetAt returns for 1 and 2. The first SP row's button is enabled by
 * IsEnableUsedSkill and, when pressed, hands that skill and the unit to onUseSkill.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class UIUnitSkillDetailAction : CommonWindowAction
{
	/// <summary>
	/// Groups the inspector references per section; InitUnit skips any unassigned one.
	/// </summary>
	[Serializable]
	public class View1
	{
		public UILabel unitName;
		public GameObject unitPos;
		public UILabel atkName;
		public UISprite atkType;
	}

	[Serializable]
	public class View2
	{
		public UILabel skillName;
		public UILabel skillDetail;
		public UISprite skillElement;
	}

	[Serializable]
	public class View3
	{
		public UILabel skill1Name;
		public UILabel skill1Detail;
		public UILabel skill1Consume;
		public UISprite skill1Element;
		public UIButton skill1Btn;
		public UILabel skill2Name;
		public UILabel skill2Detail;
		public UILabel skill2Consume;
		public UISprite skill2Element;
	}

	[SerializeField]
	private View1 view1;

	[SerializeField]
	private View2 view2;

	[SerializeField]
	private View3 view3;

	/// <summary>
	/// Read when the button is pressed, not when it is bound, so callers can assign it after Create
	/// returns; if left null the press does nothing.
	/// </summary>
	public UnityAction<GameSkillModel, GameBattleUnit> onUseSkill;

	public static UIUnitSkillDetailAction Create(int depth, GameBattleUnit unit)
	{
		var obj = GameView.CreateObject("UI/Skill/SkillDetailNew", GameCore.instance.Main, depth);

		var ws = CustomGameObject.AddComponentSafe<UIUnitSkillDetailAction>(obj);
		ws.Init();
		ws.InitUnit(unit);
		ws.InitAnswerSkill(unit);
		ws.InitSpSkill(unit);

		// Played only after every section is filled, so the window opens with its final contents.
		ws.PlayWindow();

		return ws;
	}

	public override void Init()
	{
		if (TitleLabel != null)
		{
			TitleLabel.text = this.Title;
		}

		// Buttons are bound here, while their texts come from the empty overrides at the end of
		// the class.
		GameView.UpdateButtonAction(ButtonOK, new GameCore.Callback(this.ActionOK));
		GameView.UpdateButtonAction(ButtonNG, new GameCore.Callback(this.ActionNG));
	}

	/// <summary>
	/// ユニットの初期化
	/// </summary>
	private void InitUnit(GameBattleUnit unit)
	{
		// ユニット名
		if (view1.unitName != null)
		{
			view1.unitName.text = unit.DisplayName;
		}

		// 属性アイコン
		if (view1.atkType != null)
		{
			view1.atkType.spriteName = GameUIDefine.AttackTypeIconSpriteKey(unit.masterUnit.AttackType);
		}

		// 属性名
		if (view1.atkName != null)
		{
			view1.atkName.text = GameWord.GetAttackTypeName(unit.masterUnit.AttackType);
		}
		
		// キャラクタ表示
		if (view1.unitPos != null)
		{
			GameBattleUnitDollAction.Create(view1.unitPos, unit);
		}
	}

	/// <summary>
	/// 回答スキルの初期化
	/// </summary>
	private void InitAnswerSkill(GameBattleUnit unit)
	{
		// BattleUnitによる対応
		if (unit == null)
		{
			return;
		}

		// 効果発揮可能な技を抽出
		List<MasterSkillModel> masterSkillNotSpList = unit.BattleSkills;
		// FindAll builds a new list, so unit.BattleSkills itself is not filtered.
		masterSkillNotSpList = masterSkillNotSpList.FindAll(x => x.isEnableSkillExtend == true);
		if (!CustomList.IsEmpty(masterSkillNotSpList))
		{
			view2.skillDetail.text = masterSkillNotSpList[0].detail;
			view2.skillName.text = masterSkillNotSpList[0].name;
		}
		else
		{
			view2.skillDetail.text = Localization.Get("NONE");
			view2.skillName.text = string.Empty;
		}

		// スキル属性
		if (view2.skillElement != null)
		{
			// Element 0 is used when nothing passes the filter, matching the empty name and NONE
			// text set above.
			int element = CustomList.IsEmpty(masterSkillNotSpList) ? 0 : masterSkillNotSpList[0].element;
			view2.skillElement.spriteName = GameUIDefine.IconElementSpriteKey(element);
		}

		// Set on every call to a fixed local position, whether or not a skill was found.
		view2.skillName.transform.localPosition = new Vector3(-156, 0f, 0f);
	}

	/// <summary>
	/// SPスキルの初期化
	/// </summary>
	private void InitSpSkill(GameBattleUnit unit)
	{
		// BattleUnitによる対応
		if (unit == null)
		{
			return;
		}

		// 効果発揮可能な技を抽出
		List<GameSkillModel> gameSkillSpList = unit.BattleGameSkills;
		gameSkillSpList = gameSkillSpList.FindAll(x => x.masterSkill.isEnableSkillExtend == true);

		// Defaults for a row with no skill or no master skill: "-" as cost, empty name, localized
		// NONE as detail, element 0.
		string consume = "-";
		string name = string.Empty;
		string detail = Localization.Get("NONE");
		int element = 0;
		
		GameSkillModel skill1 = CustomList.GetAt(gameSkillSpList, 1);
		if (skill1 != null)
		{
			MasterSkillModel masterSkill = skill1.masterSkill;
			if (masterSkill != null)
			{
				consume = masterSkill.ConsumeTurn.ToString();
				name = masterSkill.name;
				detail = masterSkill.detail;
				element = masterSkill.element;
			}
		}

		// 技１のターン消費数
		if (view3.skill1Consume != null)
		{
			view3.skill1Consume.text = consume;
		}

		// 技１の名前
		if (view3.skill1Name != null)
		{
			view3.skill1Name.text = name;
		}

		// 技１の詳細
		if (view3.skill1Detail != null)
		{
			view3.skill1Detail.text = detail;
		}

		// 技 と SPスキルの属性
		if (view3.skill1Element != null)
		{
			view3.skill1Element.spriteName = GameUIDefine.IconElementSpriteKey(element);
		}

		// 技１発動可能判断
		if (view3.skill1Btn != null)
		{
			// Held in a local so the click closure captures this skill; with no first skill the
			// button's enabled state and action are left unchanged.
			GameSkillModel skill = skill1;

			if (skill != null)
			{
				view3.skill1Btn.isEnabled = skill.IsEnableUsedSkill();
				
				GameView.UpdateButtonAction(view3.skill1Btn.gameObject, new GameCore.CallbackAndParam((obj) =>
				{
					if (this.onUseSkill != null)
					{
						this.onUseSkill.Invoke(skill, unit);
					}
				}), 1);
			}
		}

		// 技
		consume = "-";
		name = string.Empty;
		detail = Localization.Get("NONE");
		element = 0;
		
		// The second row has no button, so this skill only shows its cost, name, detail and
		// element.
		GameSkillModel skill2 = CustomList.GetAt(gameSkillSpList, 2);
		if (skill2 != null)
		{
			MasterSkillModel masterSkill = skill2.masterSkill;
			if (masterSkill != null)
			{
				consume = masterSkill.ConsumeTurn.ToString();
				name = masterSkill.name;
				detail = masterSkill.detail;
				element = masterSkill.element;
			}
		}

		// 技２のターン消費数
		if (view3.skill2Consume != null)
		{
			view3.skill2Consume.text = consume;
		}

		// 技２の名前
		if (view3.skill2Name != null)
		{
			view3.skill2Name.text = name;
		}

		// 技２の詳細
		if (view3.skill2Detail != null)
		{
			view3.skill2Detail.text = detail;
		}

		// SPスキルの属性
		if (view3.skill2Element != null)
		{
			view3.skill2Element.spriteName = GameUIDefine.IconElementSpriteKey(element);
		}
	}


	/// <summary>
	/// Both button texts are empty; the labels are driven by CommonWindowAction.
	/// </summary>
	protected override string ButtonTextOK { get { return string.Empty; } }
	protected override string ButtonTextNG { get { return string.Empty; } }
}
