using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The limit break screen (scene ComposeLimitInfoNew): the base unit (GameValue.selectUserUnitId)
/// and the units that can be spent on it (same master unit); taps toggle them into
/// GameValue.selectList, up to the power-ups the base has left. The bottom window shows the gain
/// and the gold, and OK asks to confirm the limit break.
/// </summary>
public class ComposeLimitInfoNewAction : CommonUIAction
{
	[System.Serializable]
	public class View
	{
		public GameObject baseUnitPos;
		public UIGrid materialGrid;
		public BottomDetailWindow bottomDetail;
	}
	[SerializeField]
	private View view;

	private List<KeyValuePair<ComposeLimitMaterialDollAction, int>> materialDolls = new List<KeyValuePair<ComposeLimitMaterialDollAction, int>>();

	private UserUnitModel BaseUnit
	{
		get { return UserUnitModel.FindId(GameValue.selectUserUnitId); }
	}

	/// <summary>Power-ups the base can still take.</summary>
	private int RestCount
	{
		get
		{
			var unit = BaseUnit;
			return unit == null ? 0 : MasterDefineModel.GetPowerUpCountMax() - unit.powerUpCount;
		}
	}

	/// <summary>Gold the chosen materials cost.</summary>
	public int consumeGold
	{
		get { return GameCore.instance.LoadC<ComposeController>().ComposeLimitConsumeGold(); }
	}

	protected override void StartInit()
	{
		base.StartInit();
		GameValue.selectList.Clear();
		UpdateUI();
		onHeaderBacked = () =>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().BaseLimit());
		};
	}

	public void UpdateUI()
	{
		var baseUnit = BaseUnit;
		if (view.baseUnitPos != null && baseUnit != null)
		{
			ComposeLimitMaterialDollAction.Create(view.baseUnitPos, baseUnit.id, true);
		}
		if (view.materialGrid != null && baseUnit != null)
		{
			var materials = UserUnitModels.Instance.FindAll(x => x.masterUnitId == baseUnit.masterUnitId && x.id != baseUnit.id);
			foreach (var unit in materials)
			{
				GameObject obj = ComposeLimitMaterialDollAction.Create(view.materialGrid.gameObject, unit.id);
				var doll = obj.GetComponent<ComposeLimitMaterialDollAction>();
				materialDolls.Add(new KeyValuePair<ComposeLimitMaterialDollAction, int>(doll, unit.id));
				var target = unit;
				GameView.UpdateButtonAction(doll.ButtonObj, () => ActionMaterialSelect(target), 1);
			}
			view.materialGrid.Reposition();
		}
		UpdateDetail();
	}

	private void ActionMaterialSelect(UserUnitModel unit)
	{
		if (GameValue.selectList.Contains(unit.id))
		{
			GameValue.selectList.Remove(unit.id);
		}
		else
		{
			if (!unit.IsLimitMaterial || GameValue.selectList.Count >= RestCount) return;
			GameValue.selectList.Add(unit.id);
		}
		foreach (var pair in materialDolls)
		{
			pair.Key.Load(pair.Value);
		}
		UpdateDetail();
	}

	private void UpdateDetail()
	{
		if (view.bottomDetail != null)
		{
			view.bottomDetail.SetDetailUI(this);
		}
	}

	/// <summary>The power-ups chosen against those left, e.g. "2/3".</summary>
	public string LimitText()
	{
		return CustomString.Formats("{0}/{1}", GameValue.selectList.Count, RestCount);
	}

	public void ActionOK()
	{
		var baseUnit = BaseUnit;
		if (baseUnit == null || GameValue.selectList.Count <= 0)
		{
			return;
		}
		if (consumeGold > UserModel.myUser.money)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("W_GOLD"), Localization.Get("CLOSE"), 1000);
			return;
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().LimitConfirm(baseUnit, new List<int>(GameValue.selectList)));
	}

	public override string GetTitleName()
	{
		return Localization.Get("ComposeLimitInfoNew_Header_Title");
	}
}
