/*
 * Shows a dungeon's score-reward thresholds and the player's best score in a window. Both Create
 * overloads build the same prefab and set its panel depth. They defer Init and filling to
 * OnStartAct, so setup runs once the window starts. The plain overload marks each reward the
 * current score has reached, and the overload that takes a reward list also marks the rewards in
 * that list as obtained. Both paths read the dungeon's master reward data with the argument 2 and
 * add one button per frame in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DungeonInfoScoreWindowAction : CommonWindowAction {

	[System.Serializable]
	public class View {
		public UIGrid							grid;
		public UILabel							maxScoreLabel;
	}

	protected override string ButtonTextNG { get { return string.Empty; } }

	int											masterDungeonId;

	private UserDungeonModel					_userDungoen;
	/// <summary>
	/// Looks up the player's record for masterDungeonId on first access and keeps it. A null result
	/// is not kept, so each later access searches again. It must be read only after Init has set
	/// the id.
	/// </summary>
	private UserDungeonModel					userDungeon { get { 
			if (_userDungoen == null)
			{
				_userDungoen = UserDungeonModels.Instance.FindDungeonId(this.masterDungeonId);
			}

			return _userDungoen; } }

	[SerializeField]
	View										view = new View();

	/// <summary>
	/// Holds the rewards the caller reports as obtained and is filled only by the result overload.
	/// CorResultItemList tests membership with List.Contains, so its entries must compare equal to
	/// items of the master list.
	/// </summary>
	List<MasterChallengeDungeonRewardModel>		rewardList = new List<MasterChallengeDungeonRewardModel>(); 

	public static GameObject Create(int depth, int masterDungeonId)
	{
		GameObject go = GameView.CreateObject("UI/Dungeon/DungeonInfoScoreWindow", GameCore.instance.Main);

		DungeonInfoScoreWindowAction act = CustomGameObject.AddComponentSafe<DungeonInfoScoreWindowAction>(go);
		GameView.SetUIPanelDepthAll(go, depth);

		// Init and filling wait for the window's start signal instead of running at once, after
		// PlayWindow is called.
		act.OnStartAct.AddListener(()=>
		{
			act.Init(masterDungeonId);
			act.UpdateUI();
		});

		act.PlayWindow();
		return go;
	}

	public static GameObject Create(int depth, int masterDungeonId, List<MasterChallengeDungeonRewardModel> rewardList)
	{
		GameObject go = GameView.CreateObject("UI/Dungeon/DungeonInfoScoreWindow", GameCore.instance.Main);

		DungeonInfoScoreWindowAction act = CustomGameObject.AddComponentSafe<DungeonInfoScoreWindowAction>(go);
		GameView.SetUIPanelDepthAll(go, depth);

		// Assigned before PlayWindow so the list is already in place when the start listener calls
		// UpdateUIResult.
		act.rewardList = rewardList;

		act.OnStartAct.AddListener(()=>
		{
			act.Init(masterDungeonId);
			act.UpdateUIResult();
		});

		act.PlayWindow();
		return go;
	}

	public void Init(int masterDungeonId)
	{
		// Stored first because the userDungeon lookup is keyed on this id.
		this.masterDungeonId = masterDungeonId;
		SingleMode();
		Init();
	}

	void UpdateUI()
	{
		List<MasterChallengeDungeonRewardModel> modelList = MasterChallengeDungeonRewardModels.Instance.GetDatas(masterDungeonId, 2);
		StartCoroutine(CorItemList(modelList));

		if (view.maxScoreLabel != null) {
			if (userDungeon != null) {
				view.maxScoreLabel.text = CustomString.Formats("{0}", userDungeon.score);
			} else {
				// Without a user record the label shows 0 rather than keeping the prefab text.
				view.maxScoreLabel.text = CustomString.Formats("{0}", 0);
			}
		}
	}

	IEnumerator CorItemList(List<MasterChallengeDungeonRewardModel> list)
	{
		// Without a grid, no reward buttons are created.
		if(view.grid == null){ yield break; }

		int nowScore = 0;
		if (userDungeon != null) {
			nowScore = userDungeon.score;
		}

		GameObject parent = view.grid.gameObject;
		foreach(var reward in list)
		{
			ItemScoreButtonAction act = ItemScoreButtonAction.Create(parent, reward);
			// A reward counts as cleared when its threshold is at or below the best score:
			// threshold 500 shows clear with score 500, but not with score 499.
			act.ShowClear(reward.value <= nowScore);

			if (act != null)
			{
				// Copied into a per-iteration local so each button's click opens the detail of its
				// own reward; a null reward makes the click do nothing.
				GameRewardModel tReward = reward.Reward;
				GameView.UpdateButtonAction(
					act.gameObject, 
					()=>
					{
						if(tReward == null){ return; }
						tReward.ShowRewardDetailWindow();
					});
			}

			// The grid is repositioned after each new child, and the one-frame wait spreads
			// creation over frames.
			view.grid.Reposition();
			yield return null;
		}
	}

	void UpdateUIResult()
	{
		List<MasterChallengeDungeonRewardModel> modelList = MasterChallengeDungeonRewardModels.Instance.GetDatas(masterDungeonId, 2);
		StartCoroutine(CorResultItemList(modelList));

		if (view.maxScoreLabel != null) {
			if (userDungeon != null) {
				view.maxScoreLabel.text = CustomString.Formats("{0}", userDungeon.score);
			} else {
				view.maxScoreLabel.text = CustomString.Formats("{0}", 0);
			}
		}
	}

	IEnumerator CorResultItemList(List<MasterChallengeDungeonRewardModel> list)
	{
		if(view.grid == null){ yield break; }

		int nowScore = 0;
		if (userDungeon != null) {
			nowScore = userDungeon.score;
		}

		GameObject parent = view.grid.gameObject;
		foreach(var reward in list)
		{
			ItemScoreResultButtonAction act = ItemScoreResultButtonAction.Create(parent, reward);

			// An obtained reward shows the get state and skips the clear check; other rewards use
			// the same threshold test as CorItemList.
			bool isGet = rewardList.Contains(reward);
			if (isGet) {
				act.ShowGet(isGet);
			} else {
				act.ShowClear(reward.value <= nowScore);
			}

			if (act != null)
			{
				GameRewardModel tReward = reward.Reward;
				GameView.UpdateButtonAction(
					act.gameObject, 
					()=>
					{
					if(tReward == null){ return; }
						tReward.ShowRewardDetailWindow();
				});
			}

			view.grid.Reposition();
			yield return null;
		}
	}
}
