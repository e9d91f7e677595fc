using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Transition;

/// <summary>
/// List page for choosing the materials of a fusion: units are toggled into GameValue.selectList
/// (at most GameValue.unitSelectMax, never the base unit), and Decide or Back returns to the fusion
/// info. Built as UnitSellPageAction is.
/// </summary>
public class ComposeMaterialPageAction : UnitPageCommonAction
{
	/// <summary>
	/// The material slot tapped on the fusion info (null for an empty slot).
	/// </summary>
	public class ComposeMaterialSceneDataPack : SceneDataPack
	{
		private readonly string _prevGameScenes;

		public ComposeMaterialSceneDataPack(UserUnitModel userUnit)
		{
			_prevGameScenes = SceneManager.GetActiveScene().name;
			UserUnit = userUnit;
		}

		public UserUnitModel UserUnit { get; set; }

		public override string PreviousGameScene { get { return _prevGameScenes; } }
		public override string[] PreviousAdditiveScene { get { return null; } }
	}

	[SerializeField]
	GameObject decideBtn;
	[SerializeField]
	UILabel countLabel;

	protected override string prefix
	{
		get { return "compose_material_unit"; }
	}

	protected override string detail
	{
		get { return Localization.Get("ComposeMaterialPageList_Type4Window_Label"); }
	}

	protected override void StartInit()
	{
		base.StartInit();
		UpdateUI();
		onHeaderBacked = () =>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Info());
		};
	}

	public void UpdateUI()
	{
		if (decideBtn != null)
		{
			GameView.UpdateButtonAction(decideBtn, () =>
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Info());
			});
		}
		RefreshCount();
		UpdateDetailAndButtonWindow();
		UpdateNowPageList();
		InitPage();
	}

	private void RefreshCount()
	{
		if (countLabel != null)
		{
			countLabel.text = string.Format("{0}/{1}", GameValue.selectList.Count, GameValue.unitSelectMax);
		}
	}

	public override GameObject CreateData(int id, int index)
	{
		GameObject obj = ComposeMaterialDollAction.Create(GetUnitPanel(index), id);
		obj.name = (index % panelCount).ToString();
		return obj;
	}

	public override void LoadData(GameObject obj, int id)
	{
		obj.GetComponent<ComposeMaterialDollAction>().Load(id);
	}

	public override void ActionUnitSelect(object param)
	{
		UserUnitModel unit = param as UserUnitModel;
		// Removing is always allowed; adding needs a usable material and room left.
		if (GameValue.selectList.Contains(unit.id))
		{
			GameValue.selectList.Remove(unit.id);
		}
		else
		{
			if (unit.id == GameValue.selectUserUnitId || !unit.IsEnableFusionMaterial) return;
			if (GameValue.selectList.Count >= GameValue.unitSelectMax) return;
			GameValue.selectList.Add(unit.id);
		}
		RefreshCount();
		int sortId = sortUnits.FindIndex(x => x.id == unit.id);
		LoadData(GetUnitObject(sortId), unit.id);
	}

	public override void ActionUnitSelectLong(object param)
	{
		UserUnitModel model = param as UserUnitModel;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().DetailNoneParty(model, true));
	}

	protected override bool IsBottomDetail
	{
		get { return true; }
	}

	public override string GetTitleName()
	{
		return Localization.Get("ComposeMaterialPageList_Header_Title");
	}
}
