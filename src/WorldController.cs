using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// The quest map: the world lists (normal, EX, event, tower, review), a world's dungeons, the
/// helper choice, the start confirmation and the dungeon start (dungeon/execute), after which
/// DungeonController.Lobby runs the dungeon's current quest.
/// </summary>
public class WorldController : CommonController
{
	/// <summary>通常の世界一覧</summary>
	public IEnumerator NormalWorld()
	{
		yield return LoadWorldList("WorldList", MasterWorldModel.DefineType.NORMAL);
	}

	/// <summary>EXの世界一覧</summary>
	public IEnumerator NormalExWorld()
	{
		yield return LoadWorldList("WorldExList", MasterWorldModel.DefineType.NORMAL_EX);
	}

	/// <summary>イベントの世界一覧</summary>
	public IEnumerator EventWorld()
	{
		yield return LoadWorldList("WorldEventList", MasterWorldModel.DefineType.SPECIAL);
	}

	/// <summary>塔: the first open tower world's floors.</summary>
	public IEnumerator DungeonTower()
	{
		var world = CustomList.GetAt(MasterWorldModels.Instance.GetOpensForTower(), 0);
		yield return LoadDungeonList("DungeonTowerList", world);
	}

	/// <summary>復習: the open review world's dungeons.</summary>
	public IEnumerator ReviewWorld()
	{
		var world = CustomList.GetAt(MasterWorldModels.Instance.GetOpenWorldList(MasterWorldModel.DefineType.REVIEW), 0);
		yield return LoadDungeonList("ReviewList", world);
	}

	/// <summary>The dungeons of one world, on the screen that fits its type.</summary>
	public IEnumerator Dungeon(MasterWorldModel world)
	{
		if (world != null && world.IsType(MasterWorldModel.DefineType.TOWER))
		{
			yield return LoadDungeonList("DungeonTowerList", world);
		}
		else if (world != null && world.IsType(MasterWorldModel.DefineType.REVIEW))
		{
			yield return LoadDungeonList("ReviewList", world);
		}
		else if (world != null && world.IsType(MasterWorldModel.DefineType.NORMAL_EX))
		{
			yield return LoadDungeonList("DungeonExList", world);
		}
		else
		{
			yield return LoadDungeonList("DungeonList", world);
		}
	}

	private IEnumerator LoadWorldList(string scene, int worldType)
	{
		GameCore.instance.ActiveClick(false);
		Transition.SceneLoader.LoadScene(scene, new WorldListAction.WorldListSceneDataPack(worldType), null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
		GameCore.instance.ActiveClick(true);
	}

	private IEnumerator LoadDungeonList(string scene, MasterWorldModel world)
	{
		GameCore.instance.ActiveClick(false);
		Transition.SceneLoader.LoadScene(scene, new DungeonListAction.DungeonListSceneDataPack(world), null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// A dungeon opened by an item (world condition 8) needs one in hand; otherwise a warning is
	/// shown and false returned.
	/// </summary>
	public bool CheckEnableDungeon(MasterDungeonModel dungeon)
	{
		if (dungeon == null)
		{
			return false;
		}
		if (!dungeon.IsOpen)
		{
			return false;
		}
		var world = dungeon.MasterWorld;
		if (world != null && world.conditionType == 8 && dungeon.MasterItem != null && dungeon.MasterItem.HaveCount <= 0)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"),
				CustomString.Formats(Localization.Get("Warning_DungeonItemDetail"), dungeon.MasterItem.name),
				Localization.Get("CLOSE"), 1000);
			return false;
		}
		return true;
	}

	/// <summary>
	/// True when the player has the AP the dungeon costs. Otherwise the AP recovery window opens
	/// (type: 0 goes on to the helper list after recovering, 1 to the start confirmation) and
	/// false is returned.
	/// </summary>
	public bool CheckAp(MasterDungeonModel dungeon, int type)
	{
		if (UserModel.myUser.nowAp >= dungeon.ApNumCalc())
		{
			return true;
		}
		RecoveryApConfirmWindowAction.Create(dungeon, type);
		return false;
	}

	/// <summary>Retry of a dungeon: checks AP, then asks to start it.</summary>
	public IEnumerator CheckApAndDungeonConfirm(MasterDungeonModel dungeon, int type)
	{
		if (dungeon != null && CheckAp(dungeon, type))
		{
			yield return DungeonConfirm(dungeon.id);
		}
		yield return null;
	}

	/// <summary>
	/// The helpers offered for a dungeon (dungeon/get_helper), then the helper list.
	/// </summary>
	public IEnumerator Helper(MasterDungeonModel dungeon)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "dungeon/get_helper");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("master_dungeon_id", dungeon.id);
		yield return ExecuteAndNowLoad(gameApi);

		GameRetry.retryData = new GameRetry.WorldHelpwerRetryData(dungeon);
		var result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.WorldHelper);
		if (result == null)
		{
			yield break;
		}
		yield return null;

		HelperUnitModels.Instance.ResetHelper();
		HelperUnitModels.Instance.SetHelper(result.GetObject("helper_list"));

		var dataPack = new Transition.ValueSceneDataPack();
		dataPack.Value = dungeon.id;
		Transition.SceneLoader.LoadScene("HelperList", dataPack, null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>The start confirmation, with the party and the chosen helper.</summary>
	public IEnumerator DungeonConfirm(int masterDungeonId)
	{
		DungeonConfirmAction.Create(GameCore.instance.Main, 1000, masterDungeonId);
		yield return null;
	}

	/// <summary>
	/// Starts the dungeon with party number partyNumber and the chosen helper
	/// (dungeon/execute), saves that helper for its battles, then runs its first quest.
	/// </summary>
	public IEnumerator Execute(int partyNumber, int masterDungeonId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "dungeon/execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("master_dungeon_id", masterDungeonId);
		gameApi.AddParam("select_number", partyNumber);
		gameApi.AddParam("helper_user_unit_id", HelperUnitModels.Instance.GetSelectHelperUnitId);
		yield return ExecuteAndNowLoad(gameApi);

		GameRetry.retryData = new GameRetry.ExecuteDungeonRetryData(partyNumber, masterDungeonId);
		var result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.WorldExecute);
		if (result == null)
		{
			yield break;
		}
		yield return null;

		GameDataModel.SetDataForUser(result);
		// The chosen helper (or none) is saved where each section's battle and a retry read it; the
		// offered helpers are then done with, as after the arena's and coop's inits.
		BaseGameBattle.UnitManager.SaveHelpterUnit();
		HelperUnitModels.Instance.ResetHelper();
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
	}

	/// <summary>
	/// The tutorial's quest: the first dungeon of the first normal world, with the selected party
	/// and no helper.
	/// </summary>
	public IEnumerator BeginTutorialQuest()
	{
		var worlds = MasterWorldModels.Instance.GetOpenWorldList(MasterWorldModel.DefineType.NORMAL);
		worlds.Sort((x, y) => x.id - y.id);
		var world = CustomList.GetAt(worlds, 0);
		var dungeons = world != null ? new List<MasterDungeonModel>(world.GetOpenDungeon()) : new List<MasterDungeonModel>();
		dungeons.Sort((x, y) => x.id - y.id);
		var dungeon = CustomList.GetAt(dungeons, 0);
		if (dungeon == null)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
			yield break;
		}
		HelperUnitModels.Instance.ResetHelper();
		yield return Execute(GameValue.selectParty, dungeon.id);
	}

	/// <summary>
	/// A story dungeon: plays its scenario, then goes back to its world.
	/// </summary>
	public IEnumerator PlayStory(int masterDungeonId, string scenarioUrl, DungeonButtonAction button)
	{
		GameCore.instance.ActiveClick(false);
		var dungeon = MasterDungeonModels.Instance.FindId(masterDungeonId);
		EasyStoryManager.LoadNewScene(scenarioUrl, (x, index) =>
		{
			GameCore.instance.StartCoroutine(Dungeon(dungeon != null ? dungeon.MasterWorld : null));
		});
		yield return null;
	}
}
