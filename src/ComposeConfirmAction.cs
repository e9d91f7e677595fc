/*
 * Confirmation window shown before a fusion. Its detail text grows with warnings about the
 * selected material units. OK checks that materials are selected and that gold suffices, then
 * starts the compose coroutine and closes itself.
 */
using System;
using UnityEngine;

public class ComposeConfirmAction : CommonWindowAction
{
	public static GameObject Create(int depth)
	{
		GameObject obj = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
		ComposeConfirmAction uiAction = obj.AddComponentSafe<ComposeConfirmAction>();
		// Set before Init, which then recomputes the MainPanel depth from the root panel's depth.
		uiAction.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		uiAction.Init();
		uiAction.UpdateUI();
		uiAction.PlayWindow();
		return obj;
	}

	protected override string Title
	{
		get
		{
			return Localization.Get("CONFIRMATION");
		}
	}

	protected override string Detail
	{
		get
		{
			bool showWarningRare = false;
			bool showWarningLimit = false;

			// Each warning is appended at most once, however many units trigger it. For example,
			// materials of rarity 2 and 4, one of them powered up, give the base text plus both
			// warnings.
			foreach (int id in GameValue.selectList)
			{
				UserUnitModel userUnitModel = UserUnitModel.FindId(id);
				if (userUnitModel.rare >= 3)
				{
					showWarningRare = true;
				}
				if (userUnitModel.powerUpCount > 0)
				{
					showWarningLimit = true;
				}
			}

			string detail = Localization.Get("Warning_UnitComposeConfirmDetail");
			if (showWarningRare)
			{
				detail += Localization.Get("Warning_UnitComposeConfirmDetail_Rare");
			}
			if (showWarningLimit)
			{
				detail += Localization.Get("Warning_UnitComposeConfirmDetail_Limit");
			}

			return detail;
		}
	}

	protected override string ButtonTextOK
	{
		get
		{
			return Localization.Get("YES");
		}
	}

	protected override string ButtonTextNG
	{
		get
		{
			return Localization.Get("NO");
		}
	}

    public void UpdateUI()
    {

    }

	/// <summary>
	/// callbackOK is not used here. If either check fails, a warning opens and this window stays
	/// open.
	/// </summary>
	public override void ActionOK()
	{
		if (GameValue.selectList.Count <= 0)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_UnitComposeConfirmDetail_NoUnit"), Localization.Get("CLOSE"), 2000);
			return;
		}
		if (!GameCore.instance.LoadC<ComposeController>().IsEnableComposeCunsumeGold(UserUnitModels.Instance.GetSelect()))
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("W_GOLD"), Localization.Get("CLOSE"), 2000);
			return;
		}

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().UnitCompose());
		Destroy(gameObject);
	}
	public override void ActionNG()
	{
		base.ActionNG();
	}
}
