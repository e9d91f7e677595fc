/*
 * Builds the arena start confirmation from the shared dungeon-confirm window prefab and keeps the
 * chosen arena rank id so that later lookups can resolve its master rank. Create sets view and
 * arenaRankId before PlayWindow, and Init and UpdateUI run only when the start event fires. The
 * detail text checks the selected party before it adds a rank-reset warning. ActionOK repeats the
 * party checks, then starts the arena battle coroutine on GameCore and destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アリーナ開始ウィンドウを出す。
/// </summary>
public class ArenaConfirmAction : DungeonConfirmAction
{
    #region メンバ変数

    // アリーナランクID
    private int arenaRankId;

    #endregion メンバ変数

	/// <summary>
	/// ウィンドウ作成
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, int arenaRankId)
	{
		GameObject boxObject =
			GameView.CreateObject("UI/Window/DungeonConfirm", parent, depth);
		var act =
			boxObject.AddComponentSafe<ArenaConfirmAction>();
		act.view =
			boxObject.GetComponent<DungeonConfirmView>();
        // The inner panel is placed one depth above the window so its contents draw in front of
        // it.
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

        // アリーナランクID
        act.arenaRankId = arenaRankId;

		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow();

		return boxObject;
	}

	/// <summary>
	/// This runs a new search on every access, and nothing is cached.
	/// </summary>
	MasterArenaRankModel masterArenaRank {
		get {
            // パラメーターに渡されたアリーナランクから遷移先を求める
            return MasterArenaRankModels.Instance.Find(x => { return x.id == this.arenaRankId; });
		}
	}

    //UserArenaStatus
    MasterArenaRankModel nowMasterArenaRank
    {
        get
        {
            // Takes the rank stored in the user's arena status and maps it through the rank table
            // of the currently open arena event.
            int rank = UserModel.myUser.UserArenaStatus.rank;
            return MasterArenaEventModels.Instance.FindOpen().GetMasterArenaRank(rank);
        }
    }
	protected override string Detail {
		get {
			// The order of checks matters: both no party and an empty party return the None
			// message before the arena-specific CheckArena test runs.
			if (UserPartyModels.Instance.GetNowSelect() == null)
				return Localization.Get("DungeonConfirm_Window_Detail_None");

			if (UserPartyModels.Instance.GetNowSelect().IsNoMemberUnit())
				return Localization.Get("DungeonConfirm_Window_Detail_None");
			if (!UserPartyModels.Instance.GetNowSelect().CheckArena())
				return Localization.Get("DungeonConfirm_Window_Detail_Same");

            // 現在のアリーナの方がRANKが高数字だったら、現在のアリーナリセットの警告文を出す
            string detailStr = string.Empty;
            // For example, a current rank of 3 against a chosen rank of 2 adds the reset warning
            // first, while an equal or lower current rank shows only the standard arena text.
            if (this.nowMasterArenaRank.rank > this.masterArenaRank.rank)
            {
                detailStr += Localization.Get("DungeonConfirm_Window_Detail_Arena_Rank");
            }

            detailStr += Localization.Get("DungeonConfirm_Window_Detail_Arena");
            return detailStr;
        }
	}


    protected override string ButtonTextOK
	{
		get
		{
			return string.Empty;
		}
	}

	protected override string ButtonTextNG
	{
		get
		{
			return string.Empty;
		}
	}

	public override void UpdateUI()
	{
		var status =
			UnitPartyStatusAction.CreateDugeon(view.statusPosObj);

		SetDetailText();
		HelperButtonAction.CreateForConfirm(view.helprerPosObj, null);

		// Unit表示。
		var masterArenaEvent = this.masterArenaRank.MasterArenaEvent;
        // Campaign units are set only when the chosen rank belongs to an arena event.
        if (masterArenaEvent != null)
        {
		    List<InfoCampaignUnitModel> models =
		    	InfoCampaignUnitModels.Instance.GetFindOpenArena(masterArenaEvent);
            status.SetCampaignUnit(models);
        }

		if(status != null){
			// A party change refreshes the detail text, because its warnings depend on the
			// selected party, and reloads the campaign units for the same event.
			status.callbackPartyChange = () => {
				SetDetailText();

                if (masterArenaEvent != null)
                {
		    	    List<InfoCampaignUnitModel> models =
		    	    	InfoCampaignUnitModels.Instance.GetFindOpenArena(masterArenaEvent);
                    status.SetCampaignUnit(models);
                }
			};
		}

		// 助っ人反映
		UpdateHelperInfo (false);
		// 助っ人2反映
		UpdateHelperInfo (true);
	}

	/// <summary>
	/// ウィンドウ決定ボタン
	/// </summary>
	public override void ActionOK()
	{
		// These guards match Detail except for the empty-party check, and when either one fails
		// the window stays open.
		if (UserPartyModels.Instance.GetNowSelect() == null)
			return;

		if (!UserPartyModels.Instance.GetNowSelect ().CheckArena ())
			return;

		// The battle gets the party looked up by GameValue.selectParty, not the GetNowSelect
		// result checked above.
		UserPartyModel party = UserPartyModels.Instance.GetByNumber (GameValue.selectParty);

		GameCore.instance.StartCoroutine(
			GameCore.instance.LoadC<ArenaBattleController>().
			Execute(this.masterArenaRank, party));

		// The window is destroyed right after the coroutine starts, without waiting for the
		// battle.
		Destroy(this.gameObject);
	}
}
