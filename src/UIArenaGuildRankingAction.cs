/*
 * Shows the guild ranking list for either the current or the previous season. The scene data pack
 * carries that choice and records the scene it was opened from. StartInit reads the pack and picks
 * the matching own-ranking entry. It sets the update note, points the header back button at the
 * arena top, wires the buttons, and then adds list rows one per frame.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;
using Transition;

public class UIArenaGuildRankingAction : CommonUIAction
{
	[SerializeField] UIArenaRankingView view;
	private bool isOld;
	private GuildRankingModel guildRanking;
    /// <summary>
    /// Captures the active scene name when the pack is built, so PreviousGameScene names the scene
    /// that opened the ranking; it lists no additive scenes.
    /// </summary>
    public class ArenaGuildRankingSceneDataPack : Transition.SceneDataPack
    {
		private readonly string _prevGameScenes;
        public ArenaGuildRankingSceneDataPack(bool isOld) 
		{
			_prevGameScenes = SceneManager.GetActiveScene().name;
			IsOld = isOld;
        }
		public bool IsOld { get; set; }
		public override string PreviousGameScene { get { return _prevGameScenes; } }
		public override string[] PreviousAdditiveScene { get { return null; } }
    }

	protected override void StartInit()
	{
		base.StartInit();

		//前回シーズンならばisOldがtrue
		var sceneData = Transition.SceneLoader.PreviousSceneData as ArenaGuildRankingSceneDataPack;
		// Without a matching pack, isOld stays false and the current season is shown.
		if (sceneData != null) isOld = sceneData.IsOld;

		// The previous season gets no update-interval note, because only the current ranking is
		// refreshed.
		if (isOld)
		{
			guildRanking = MyGuildRankingModels.Instance.GetPrevRankingData;

			if (view.updateTimeLabel != null) 
			{
				view.updateTimeLabel.text = string.Empty;
			}
		}
		else
		{
			guildRanking = MyGuildRankingModels.Instance.GetNowRankingData;

			if (view.updateTimeLabel != null) 
			{
				view.updateTimeLabel.text = CustomString.Formats(Localization.Get("ArenaRanking_Header_Note"), XDate.ConvertTime2Text(MasterDefineModel.GetArenaRankingUpdateIntervalTime()));
			}
		}

		onHeaderBacked = () => 
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
		};

		//ランキング下部のボタン
		UpdateButton ();

		UpdateList ();

		SettingTitle(GetTitleName());
	}

	//対戦ランキングリスト
	private void UpdateList()
	{
		// Copies the guild list so the coroutine walks its own list.
		List<ArenaGuildRankingDataModel.GuildRankingDatas> guildList = new List<ArenaGuildRankingDataModel.GuildRankingDatas>(ArenaGuildRankingDataModel.Instance.GuildList);

		if (view.none != null) 
		{
			view.none.SetActive (CustomList.IsEmpty (guildList));
		}
		// An empty list shows the "none" object and creates no rows.
		if (CustomList.IsEmpty (guildList))
		{
			return;
		}

		StartCoroutine (CorUpdateList (guildList));
	}

	private void UpdateButton()
	{
		//ランキングを見る方法、ランキングの更新、
		if (view.infoBtn != null) 
		{
			GameView.UpdateButtonAction (view.infoBtn.gameObject, () => 
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().ArenaWebView());
			});
		}

		//エリアランキングの切り替え
		if (view.rankingSelectLabel != null) 
		{
			view.rankingSelectLabel.text = CustomString.Formats (Localization.Get ("ArenaRankingDetail_Rank01_Text"), UIArenaRankingAction.RankingGetStartNum);
		}

		if (view.rankingSelectBtn != null)
		{
			GameView.UpdateButtonAction (view.rankingSelectBtn.gameObject,() => 
			{
				UIArenaRankingSelectWindow rankingSelectWindow = UIArenaRankingSelectWindow.Create (GameCore.instance.Main, 
					UIArenaRankingAction.GetRankingConfigData.ShowRankingNumList, UIArenaRankingAction.RankingGetStartNum, guildRanking);

				// A new start position reloads the guild ranking from that number while keeping
				// the same season.
				rankingSelectWindow.OnSelectBtn = (int num) => 
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadAndGuildRanking(num, isOld));
				};
			});
		}
	}

	/// <summary>
	/// Displays each guild's RankingNum unchanged: the tie check only reuses the previous number
	/// when it is equal. So 1, 2, 2, 4 shows as 1, 2, 2, 4.
	/// </summary>
	IEnumerator CorUpdateList(List<ArenaGuildRankingDataModel.GuildRankingDatas> rankingList)
	{
		int rankingNum = 1;//生成番号
		int setRankingNum = 1;//この数字がランキング欄に入る
		int prevPoint = -1;

		foreach (ArenaGuildRankingDataModel.GuildRankingDatas user in rankingList) 
		{
			int nowPoint = user.RankingNum;

			if (prevPoint != nowPoint) 
			{
				setRankingNum = user.RankingNum;
			}
			prevPoint = nowPoint;

			ArenaGuildRankingButtonAction.Create (view.grid.gameObject, user, setRankingNum, guildRanking);

			rankingNum++;

			view.grid.Reposition ();

			// The scroll view is reset only after the first row, then each later row just
			// repositions the grid; one row is added per frame.
			if (rankingNum <= 2) 
			{
				view.scrollView.ResetPosition ();
			}

			yield return null;
		}
	}

	public override string GetTitleName()
    {
		// The header title depends on which season is shown.
		if (isOld)
		{
			return Localization.Get("ArenaGuildRanking_Header_Title_Pre");
		}
		else
		{
			return Localization.Get("ArenaGuildRanking_Header_Title");
		}
    }
	public override int GetFooterType()
	{
		return FooterType.Quest;
	}
}
