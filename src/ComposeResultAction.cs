/*
 * Shows the outcome of composing a unit by comparing the unit as it was before with its current
 * state after the compose, across level, exp, stat, power-up and total power rows. StartInit takes
 * the before unit, the result code and the unit id from the previous scene's data pack. It looks
 * up the after unit by that id and then runs UpdateUI once. The derived properties below read both
 * units. The base button and the header back button return to the compose base screen, and the
 * material button goes to the compose info screen.
 */
using UnityEngine;

	public class ComposeResultAction : CommonUIAction
	{
		/// <summary>
		/// Carries the pre-compose unit, result code and unit id into the result scene. The scene
		/// name is captured in the constructor, so PreviousGameScene reports the scene active when
		/// the pack was built, and no additive scenes are listed.
		/// </summary>
		public class ComposeResultSceneDataPack : Transition.SceneDataPack
		{
			readonly string _prevGameScenes;
			public ComposeResultSceneDataPack(UserUnitModel unit, int userUnitId, int success)
			{
				this._prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
				Unit = unit;
				SuccessType = success;
				UserUnitId = userUnitId;
			}
			public UserUnitModel Unit { get; set; }
			public int SuccessType { get; set; }
			public int UserUnitId { get; set; }
			public override string PreviousGameScene { get { return this._prevGameScenes; } }
			public override string[] PreviousAdditiveScene { get { return null; } }
		}
		protected UserUnitModel beforeUserUnit;
		protected UserUnitModel _afterUserUnit;
		/// <summary>
		/// Result code read by UpdateText: 2 and 3 pick their own banners, and 1 (the default when
		/// no pack arrives) or any other value picks the middle one.
		/// </summary>
		int successType = 1;
		protected UserUnitModel afterUserUnit { get { return this._afterUserUnit; } }
		protected UserUnitModel selectUserUnit { get { return this.beforeUserUnit; } }
		protected GameObject Info { get { return CustomGameObject.FindChild(TopAnchor, "Info/Info"); } }

		[SerializeField]
		protected ComposeResultView view = null;

		protected override void StartInit()
		{
			base.StartInit();
			UserUnitModel u = null;
			// The cast yields null when the previous scene passed no pack or a pack of another
			// type, and then neither unit is set.
			var pack = Transition.SceneLoader.PreviousSceneData as ComposeResultSceneDataPack;
			if (pack != null)
			{
				u = pack.Unit;
				this.successType = pack.SuccessType;
				this.userUnitId = pack.UserUnitId;
				// The before unit is the snapshot carried in the pack, while the after unit is
				// re-read from the live unit list by id, so level, exp, plus value and power-up
				// count can differ between them.
				this._afterUserUnit = UserUnitModels.Instance.FindId(this.userUnitId);
			}
			Init(u);
			UpdateUI();
			onHeaderBacked = delegate {
				GameCore.instance.StartCoroutine( GameCore.instance.LoadC<ComposeController>().Base());
			};
		}
		protected override void StartTrasitionEnd()
		{
			base.StartTrasitionEnd();
			// The level-up voice plays after the transition ends, and only when the after unit was
			// found.
			var unit = afterUserUnit;
			if (unit != null)
			{
				MasterUnitVoiceModels.Instance.PlayVoice(unit.masterUnitId, MasterUnitVoice.VoiceID.LevelUp);
			}
		}

		public void Init(UserUnitModel unit)
		{
			this.beforeUserUnit = unit;
		}
		/// <summary>
		/// Level cap after compose is the before unit's normal cap plus the per-power-up bonus
		/// times the after power-up count. For example, a cap of 50, 2 power-ups and a bonus of 5
		/// give 60.
		/// </summary>
		protected int afterMaxLv { get { return this.selectUserUnit.NormalLvMax + this.afterPowerUpCount * MasterDefineModel.GetPowerUpCountAddLevel(); } }
		/// <summary>
		/// After level clamped to afterMaxLv; every after stat value is read at this level.
		/// </summary>
		protected int afterLvLimit { get { return this.afterLv > this.afterMaxLv ? this.afterMaxLv : this.afterLv; } }
		/// <summary>
		/// Cache for afterNeedExp, where -1 means not computed yet; nothing here resets it.
		/// </summary>
		private int _afterNeedExp = -1;
		private int userUnitId;
		/// <summary>
		/// Always 0, so it adds nothing to the afterNeedExp sum.
		/// </summary>
		protected int getExp { get { int e = 0; return e; } }
		protected int afterLv { get { return this.afterUserUnit.lv; } }
		protected int afterNeedExp
		{
			get
			{
				if (this._afterNeedExp > -1)
				{
					return this._afterNeedExp;
				}
				// Master row for the next level at the before unit's rarity; with no row, the
				// needed exp counts as 0.
				var m = MasterLevelUnitModels.Instance.Find((x) => { return x.level == this.afterLv + 1 && x.rare == this.selectUserUnit.rare; });
				int needExp = m == null ? 0 : m.needExp;
				// Remaining exp is the next level's requirement minus exp earned inside the
				// current level (total exp minus the total needed to reach afterLv). For example,
				// 100 needed, 1250 total and 1200 to reach the level give 50.
				this._afterNeedExp = needExp - (this.afterUserUnit.TotalExp + this.getExp - MasterLevelUnitModels.Instance.GetTotalExpCastLv(this.afterLv, this.selectUserUnit.rare));
				return this._afterNeedExp;
			}
		}
		protected int afterPowerUpCount { get { int e = this.afterUserUnit.powerUpCount; return e; } }

		public void UpdateUI()
		{
			UpdateConfirmButton();
			UpdateInfo();
			UpdateText();
		}
		public virtual void UpdateConfirmButton()
		{
			if (this.view.baseBtn != null)
			{
				// Either button may be unassigned in the view and is then skipped.
				GameView.UpdateButtonAction(this.view.baseBtn.gameObject, new GameCore.Callback(ActionOK), 1);
			}
			if (this.view.materialBtn != null)
			{
				GameView.UpdateButtonAction(this.view.materialBtn.gameObject, new GameCore.Callback(ActionNG), 1);
			}
		}
		public void UpdateInfo()
		{
			if (this.view.unitSprite != null)
			{
				this.view.unitSprite.atlas = selectUserUnit.uiUnitAtlasFull;
				this.view.unitSprite.spriteName = selectUserUnit.unitFullSpriteName;
				this.view.unitSprite.MakePixelPerfect();
			}
			// レベル情報
			if (this.afterMaxLv <= this.afterLv)
			{
				// At or above the cap, the needed exp reads MAX, the base bar empties and the
				// after bar is hidden.
				CustomGameObject.FindComponent<UILabel>(Info, "NeedExp/value").text = Localization.Get("MAX");
				GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
				CustomGameObject.FindChild(Info, "AfterBase").SetActive(false);
			}
			else
			{
				CustomGameObject.FindComponent<UILabel>(Info, "NeedExp/value").text = this.afterNeedExp.ToString();
				GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), this.selectUserUnit.exp, this.selectUserUnit.nextLevel.needExp);
				//適正レベルターゲットがある。
				if (selectUserUnit.lv < afterLv)
				{
					// After a level gain, the base bar is cleared and the after bar shows progress
					// inside the new level: requirement minus remaining, over requirement. For
					// example, 100 needed with 50 remaining fills it halfway.
					var nextLvModel = MasterLevelUnitModels.Instance.Find((x) => { return x.level == this.afterLv + 1 && x.rare == this.selectUserUnit.rare; });
					GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
					GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), nextLvModel.needExp - afterNeedExp, nextLvModel.needExp);
				}
				else
				{
					// Without a level gain, the after bar is measured against the before unit's
					// next-level requirement.
					GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), this.selectUserUnit.nextLevel.needExp - this.afterNeedExp, this.selectUserUnit.nextLevel.needExp);
				}
			}
			this.view.unitStatus[7].SetInfo(this.selectUserUnit.lv, afterLvLimit);

			// ステータス上昇値
			int beforePlus = selectUserUnit.totalPlus;
			int afterPlus = afterUserUnit.totalPlus;
			int afterValue = selectUserUnit.GetLvHp(afterLvLimit);
			int beforeValue = selectUserUnit.GetLvHp(selectUserUnit.lv);
			// The growth curve always comes from the before unit, read at its own level and at
			// afterLvLimit. Each side then adds its plus bonus from GameCalc.UnitPlusParam and its
			// own flat add-only bonus.
			this.view.unitStatus[0].SetInfo(beforeValue + selectUserUnit.addHpOnly + GameCalc.UnitPlusParam(beforeValue, beforePlus), afterValue + GameCalc.UnitPlusParam(afterValue, afterPlus) + afterUserUnit.addHpOnly);
			// Row 2 shows attack when AttackType is 1 and the Mat value for any other type.
			if (selectUserUnit.AttackType == 1)
			{
				afterValue = selectUserUnit.GetLvAtk(afterLvLimit);
				beforeValue = selectUserUnit.GetLvAtk(selectUserUnit.lv);
				this.view.unitStatus[2].SetInfo(beforeValue + selectUserUnit.addAtkOnly + GameCalc.UnitPlusParam(beforeValue, beforePlus), afterValue + GameCalc.UnitPlusParam(afterValue, afterPlus) + afterUserUnit.addAtkOnly);
			}
			else
			{
				afterValue = selectUserUnit.GetLvMat(afterLvLimit);
				beforeValue = selectUserUnit.GetLvMat(selectUserUnit.lv);
				this.view.unitStatus[2].SetInfo(beforeValue + selectUserUnit.addMatOnly + GameCalc.UnitPlusParam(beforeValue, beforePlus), afterValue + GameCalc.UnitPlusParam(afterValue, afterPlus) + afterUserUnit.addMatOnly);
			}
			afterValue = selectUserUnit.GetLvDef(afterLvLimit);
			beforeValue = selectUserUnit.GetLvDef(selectUserUnit.lv);
			this.view.unitStatus[3].SetInfo(beforeValue + selectUserUnit.addDefOnly + GameCalc.UnitPlusParam(beforeValue, beforePlus), afterValue + GameCalc.UnitPlusParam(afterValue, afterPlus) + afterUserUnit.addDefOnly);
			//MND to 5
			afterValue = selectUserUnit.GetLvMdf(afterLvLimit);
			beforeValue = selectUserUnit.GetLvMdf(selectUserUnit.lv);
			this.view.unitStatus[5].SetInfo(beforeValue + selectUserUnit.addMdfOnly + GameCalc.UnitPlusParam(beforeValue, beforePlus), afterValue + GameCalc.UnitPlusParam(afterValue, afterPlus) + afterUserUnit.addMdfOnly);

			// パワーアップ回数
			if (this.afterPowerUpCount > this.selectUserUnit.powerUpCount)
			{
				// With more power-ups than before, the format keeps its BBCode, and LvDetail shows
				// the old max level next to the new cap, the same sum as afterMaxLv.
				CustomGameObject.FindComponent<UILabel>(Info, "PowerUp/value").text = CustomString.Formats(Localization.Get("ComposeResult_PowerUp_value"), this.afterPowerUpCount, MasterDefineModel.GetPowerUpCountMax());
				CustomGameObject.FindComponent<UILabel>(Info, "LvDetail").text = CustomString.Formats(Localization.Get("ComposeResult_Info_LvDetail"), this.selectUserUnit.maxLv, this.selectUserUnit.NormalLvMax + this.afterPowerUpCount *  MasterDefineModel.GetPowerUpCountAddLevel());
			}
			else
			{
				// Otherwise BBCode is stripped from the same format, and LvDetail uses the variant
				// key with only the current max level.
				CustomGameObject.FindComponent<UILabel>(Info, "PowerUp/value").text = CustomString.Formats(CustomString.RemoveBBCode(Localization.Get("ComposeResult_PowerUp_value")), this.afterPowerUpCount, MasterDefineModel.GetPowerUpCountMax());
				CustomGameObject.FindComponent<UILabel>(Info, "LvDetail").text = CustomString.Formats(Localization.Get("ComposeResult_Info_LvDetail_"), this.selectUserUnit.maxLv);
			}
			//プラス値
			if (this.view.plusLabel != null)
			{
				this.view.plusLabel.text = CustomString.Formats("+{0}", afterPlus);
			}
			//アタックタイプ
			if (this.view.unitAttackIcon != null)
			{
				this.view.unitAttackIcon.Setting(afterUserUnit.AttackType);
			}
			// 総合評価
			int beforePower = GameCalc.UnitTotalPower(selectUserUnit);
			int afterPower = GameCalc.UnitTotalPower(afterUserUnit);
			this.view.unitStatus[8].SetInfo(beforePower, afterPower);
		}
		protected virtual void UpdateText()
		{
			if (this.successType == 2)
			{
				this.view.animTexts[0].SetActive(true);
			}
			else if (this.successType == 3)
			{
				this.view.animTexts[2].SetActive(true);
			}
			else
			{
				this.view.animTexts[1].SetActive(true);
			}
		}

		protected void SetLimitText()
		{
			// UpdateUI does not call this; when called, it activates the limit view with the new
			// cap and power-up count.
			this.view.limitView.SetInfo(this.afterMaxLv, this.afterPowerUpCount);
		}

		public virtual void ActionNG()
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Info());
		}
		public virtual void ActionOK()
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Base());
		}
		public override string GetTitleName()
		{
			return Localization.Get("ComposeResult_Header_Title");
		}
		public override int GetFooterType() { return FooterType.Unit; }
	}
