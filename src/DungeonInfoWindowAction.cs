/*
 * Fills a dungeon information window with the name, AP, battle count, continue rule, answer times,
 * first-clear and S-clear rewards, treasures, a score-reward button, campaign units, and the last
 * quest boss with its drops. Create returns null for story dungeons; otherwise CreateInfo builds
 * the prefab and defers Init and UpdateUI to OnStartAct. UpdateUI runs BossInfo and then
 * DungeonInfo. Most list sections are filled by coroutines that add one item per frame, keep an
 * end-marker object as the grid's last sibling, and then reposition the grid. Master and user
 * dungeon records are looked up from masterDungeonId on first use and kept once found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DungeonInfoWindowAction : CommonWindowAction {

	[System.Serializable]
	public class DungeonInfoWindowView
	{
		public UILabel					contenueLabel;

		public GameObject 				dropPos1;
		public GameObject 				dropPos2;

		public UIGrid					treasureGrid;
		public GameObject 				treasureEndPos;

		public UILabel					dungeonName;
		public UILabel					ap;
		public UILabel					phaseNum;
		public UILabel					answerTime;
		public UILabel					ansterSkillTime;

		public UIButton 				scoreRewardBtn;

		public GameObject				campaignUnitBase;
		public UILabel					campaignUnitDate;
		public UIGrid					campaignUnitGrid;
		public GameObject				campaignUnitEndPos;
	}

	[System.Serializable]
	public class BossView{
		public GameObject 				baseObj;
		public GameObject				infoNoBoss;
		public UISprite					unitSprite;
		public UISprite					unitElement;
		public UIGrid					dropGrid;
		public GameObject 				dropEndPos;
	}

	protected override string ButtonTextNG { get { return string.Empty; } }

	int											masterDungeonId;

	private MasterDungeonModel					_dungeon;
	/// <summary>
	/// Looked up from masterDungeonId, so it is valid only after Init. A null result is not kept,
	/// so the search repeats on the next access.
	/// </summary>
	private MasterDungeonModel					dungeon { get { 
			if (_dungeon == null)
			{
				_dungeon = MasterDungeonModels.Instance.FindId(this.masterDungeonId);
			}

			return _dungeon; } }

	private UserDungeonModel					_userDungoen;
	/// <summary>
	/// Same lazy lookup as dungeon, but for the player's record; a null record is searched for
	/// again on each access.
	/// </summary>
	private UserDungeonModel					userDungeon { get { 
			if (_userDungoen == null)
			{
				_userDungoen = UserDungeonModels.Instance.FindDungeonId(this.masterDungeonId);
			}

			return _userDungoen; } }

	[SerializeField]
	BossView									bossView;

	[SerializeField]
	DungeonInfoWindowView						view = new DungeonInfoWindowView();

	public static GameObject Create(int depth, int masterDungeonId)
	{
		// Story dungeons get no info window, and the caller receives null.
		MasterDungeonModel meModel = MasterDungeonModels.Instance.FindId(masterDungeonId);
		if(meModel.IsStory()){ return null; }

		return CreateInfo(GameCore.instance.Main, depth, masterDungeonId);
	}

	static GameObject CreateInfo(GameObject parent, int depth, int masterDungeonId)
	{
		GameObject go = GameView.CreateObject("UI/Dungeon/DungeonInfoWindow", parent);

		DungeonInfoWindowAction act = CustomGameObject.AddComponentSafe<DungeonInfoWindowAction>(go);
		GameView.SetUIPanelDepthAll(go, depth);

		act.OnStartAct.AddListener(()=>
			{
				act.Init(masterDungeonId);
				act.UpdateUI();
			});

		act.PlayWindow();
		return go;
	}

	/// <summary>
	/// A negative continueMode means continuing is allowed and zero means it is not. A positive
	/// value is the count written into the count text; for example, 3 fills the count text with 3.
	/// </summary>
	private string ContinueText(MasterDungeonModel dungeon)
	{
		if (dungeon.continueMode < 0) {
			return Localization.Get("DungeonInfoWindow_Continue_Detail_Possible");
		}
		if (dungeon.continueMode == 0) {
			return Localization.Get("DungeonInfoWindow_Continue_Detail_Imossible");
		}

		return CustomString.Formats(Localization.Get("DungeonInfoWindow_Continue_Detail_Count"), dungeon.continueMode);
	}

	public void Init(int masterDungeonId)
	{
		this.masterDungeonId = masterDungeonId;
		SingleMode();
		Init();
	}

	public void UpdateUI()
	{
		BossInfo();
		DungeonInfo();
	}

	void DungeonInfo()
	{
		// Reads the property once into a local, so the rest of the method uses a single record.
		MasterDungeonModel dungeon = this.dungeon;

		if (view.dungeonName != null) {
			view.dungeonName.text = dungeon.name;
		}

		if (view.ap != null) {
			view.ap.text = dungeon.ApNumCalc().ToString();
		}

		if (view.phaseNum != null) {
			view.phaseNum.text = dungeon.BattleCount.ToString();
		}

		UILabel continueLabel = view.contenueLabel;
		if(continueLabel != null)
		{
			continueLabel.text = ContinueText(dungeon);
		}

		if (view.answerTime != null) {
			view.answerTime.text = dungeon.anserTime.ToString();
		}

		if (view.ansterSkillTime != null) {
			view.ansterSkillTime.text = dungeon.anserSkillTime.ToString();
		}

		GameObject parent1 = view.dropPos1;
		// Reward buttons show the cleared state only when a user record exists and reports it;
		// with no record the reward shows as not yet earned.
		bool clear1 = userDungeon != null && userDungeon.IsClear;
		if(dungeon.FirstClearGameReward != null)
		{
			ButtonDropAction dir1 = ButtonDropAction.Create(parent1, dungeon.FirstClearGameReward, clear1);
			if(dir1 != null)
			{
				GameRewardModel tReward = dungeon.FirstClearGameReward;
				GameView.UpdateButtonAction(
					dir1.gameObject,
					()=>
					{
						if(tReward == null){ return; }
						tReward.ShowRewardDetailWindow();
					});
			}
		}

		GameObject parent2 = view.dropPos2;
		// Uses the same rule for the S-clear reward, keyed on IsClearS.
		bool isClearS = userDungeon != null && userDungeon.IsClearS;
		if(dungeon.SClearGameReward != null)
		{
			ButtonDropAction dir1 = ButtonDropAction.Create(parent2, dungeon.SClearGameReward, isClearS);

			if(dir1 != null)
			{
				GameRewardModel tReward = dungeon.SClearGameReward;
				GameView.UpdateButtonAction(
					dir1.gameObject,
					()=>
					{
						if(tReward == null){ return; }
						tReward.ShowRewardDetailWindow();
					});
			}
		}

		// トレジャー
		List<GameRewardModel> treasure = dungeon.TreasureGameRewards;
		StartCoroutine(TreasureList(treasure));

		// スコアリスト
		if (view.scoreRewardBtn != null) {
			// Only score dungeons enable the button. The click runs the controller's
			// ScoreRewardList coroutine on GameCore, so that coroutine is tied to GameCore rather
			// than to this window's object.
			if (dungeon.isScore) {
				view.scoreRewardBtn.isEnabled = true;
				GameView.UpdateButtonAction (
					view.scoreRewardBtn.gameObject, 
					()=>{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().ScoreRewardList(masterDungeonId));
					}, 
					1);
			} else {
				view.scoreRewardBtn.isEnabled = false;
			}
		}


		StartCoroutine (CorCampaignUnitList ());
	}

	IEnumerator TreasureList(List<GameRewardModel> treasure)
	{
		// Waits one frame before adding any treasure button.
		yield return null;
		if(view.treasureGrid != null)
		{
			GameObject parent = view.treasureGrid.gameObject;
			for(int i = 0; i < treasure.Count; i++)
			{
				ButtonDropAction act = ButtonDropAction.CreateUnit(parent, treasure [i]);

				if (act != null)
				{
					GameRewardModel tReward = treasure [i];
					GameView.UpdateButtonAction(
						act.gameObject, 
						()=>
						{
							if(tReward == null){ return; }
							tReward.ShowRewardDetailWindow();
						});
				}

				if (view.treasureEndPos != null) {
					// Moves the end marker behind the item just added, so the marker stays last in
					// grid order.
					view.treasureEndPos.transform.SetAsLastSibling ();
				}

				view.treasureGrid.Reposition();
				yield return null;
			}
		}
	}

	IEnumerator CorCampaignUnitList ()
	{
		MasterWorldModel world = dungeon.MasterWorld;
		// Campaign units are listed only when the dungeon belongs to a world.
		if (world == null){ yield break; }

		List<InfoCampaignUnitModel> campUnitList = InfoCampaignUnitModels.Instance.GetFindOpenDungoen (world);

		if (view.campaignUnitBase != null) {
			// The whole campaign section is hidden when CustomList.IsEmpty reports the list empty.
			view.campaignUnitBase.SetActive (!(CustomList.IsEmpty (campUnitList)));
		}

		yield return null;

		if (view.campaignUnitDate != null) {
			view.campaignUnitDate.text = string.Empty;

			if (!CustomList.IsEmpty (campUnitList)) {
				// The remaining-time text is taken from the first campaign entry only.
				view.campaignUnitDate.text = campUnitList [0].TimeLeftText;
			}
		}

		if (view.campaignUnitGrid != null) {
			UIGrid grid = view.campaignUnitGrid;
			GameObject parent = grid.gameObject;

			foreach (var campUnit in campUnitList) {
				MasterUnitModel unit = campUnit.MasterUnit;
				// An entry without a master unit adds no grid cell and costs no frame wait.
				if (unit == null){ continue; }

				MasterUnitDollAction.Create (parent, unit, false);

				if (view.campaignUnitEndPos != null) {
					view.campaignUnitEndPos.transform.SetAsLastSibling ();
				}

				grid.Reposition();
				yield return null;
			}
		}
	}

	void BossInfo()
	{
		MasterEnemyModel meModel = dungeon.GetLastQuestBoss();

		// With no boss, the no-boss info is shown, the element icon is cleared, and
		// BossDropItem(null) hides the drop section.
		if(meModel == null){
			GameObject inoBoss = bossView.infoNoBoss;
			if (inoBoss != null){
				inoBoss.SetActive(true);
			}
			if (bossView.unitElement != null){
				bossView.unitElement.spriteName = string.Empty;
			}
			BossDropItem(meModel);
			return;
		}

		MasterUnitModel muModel = meModel.masterUnit;

		if (muModel != null) {
			if (bossView.unitSprite != null) {
				// The atlas is set before the sprite name so the name resolves in the unit's
				// atlas; MakePixelPerfect then sizes the sprite to its source.
				bossView.unitSprite.atlas = muModel.unitFullAtlas;
				bossView.unitSprite.spriteName = muModel.unitFullSpriteKey;
				bossView.unitSprite.gameObject.SetActive (true);
				bossView.unitSprite.MakePixelPerfect ();
			}
			if (bossView.unitElement != null) {
				bossView.unitElement.spriteName = muModel.elementSpriteName ();
			}
		}

		BossDropItem(meModel);
	}

	void BossDropItem(MasterEnemyModel enemy)
	{
		// The drop section is hidden when there is no boss or its drop list is empty, and shown
		// and filled otherwise.
		if(enemy == null){
			bossView.baseObj.SetActive(false);
			return ;
		}
		List<GameRewardModel> list = enemy.dropItemList;
		if(CustomList.IsEmpty(list))
		{
			bossView.baseObj.SetActive(false);
			return;
		}

		bossView.baseObj.SetActive(true);
		StartCoroutine(CorBossDropItem(list));
	}

	IEnumerator CorBossDropItem(List<GameRewardModel> list)
	{
		if(bossView.dropGrid != null)
		{
			GameObject parent = bossView.dropGrid.gameObject;
			foreach(var reward in list)
			{
				// Uses the overload without a clear flag, unlike the first-clear and S-clear
				// buttons.
				ButtonDropAction act = ButtonDropAction.Create(parent, reward);

				if (act != null)
				{
					GameRewardModel tReward = reward;
					GameView.UpdateButtonAction(
						act.gameObject, 
						()=>
						{
							if(tReward == null){ return; }
							tReward.ShowRewardDetailWindow();
						});
				}

				if (bossView.dropEndPos != null) {
					bossView.dropEndPos.transform.SetAsLastSibling();
				}

				bossView.dropGrid.Reposition();
				yield return null;
			}
		}
	}
}
