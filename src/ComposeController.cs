/*
 * Runs the unit strengthening screens for plain composition and for limit break. Each has a base
 * list, an info page, a confirmation dialog, a server request and a result scene. The selected
 * material ids live in the static GameValue.selectList: UnitCompose and the gold helpers read it,
 * and both requests clear it after success. A successful request applies the reply to
 * GameDataModel and then loads an execute scene with a data pack. The pack holds the unit built
 * before the request, the materials' master ids and a success type. The gold helpers sum costs
 * over selectList so a caller can compare them with the user's money.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Transition;
using UniRx;
using UnityEngine.SceneManagement;

public class ComposeController : CommonController
{
	/// <summary>
	/// 強化トップ遷移.
	/// </summary>
	public IEnumerator Base ()
	{
		GameCore.instance.ActiveClick (false);

		Transition.SceneLoader.LoadScene ("ComposeBasePageList");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		// Same first-visit pattern as the shop: for flag 101 the flag is set and a tutorial
		// starts, and input is left disabled here.
		if (UserFlagModels.Instance.IsFindFirstKey (101)) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController> ().SetUserFlag (101, true));
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().FirstAccess ("unit_fusion"));
		} else {
			GameCore.instance.ActiveClick (true);
		}
	}

	/// <summary>
	/// 強化情報ページ遷移.
	/// </summary>
	public IEnumerator Info ()
	{
		GameCore.instance.ActiveClick (false);

		Transition.SceneLoader.LoadScene ("ComposeInfo");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 素材選択ページ遷移.
	/// </summary>
	public IEnumerator Material (UserUnitModel userUnit = null)
	{
		GameCore.instance.ActiveClick (false);

		ComposeMaterialPageAction.ComposeMaterialSceneDataPack dataPack = new ComposeMaterialPageAction.ComposeMaterialSceneDataPack (userUnit);
		Transition.SceneLoader.LoadScene ("ComposeMaterialPageList", dataPack);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 確認ダイアログ.
	/// </summary>
	public IEnumerator Confirm ()
	{
		GameCore.instance.ActiveClick (false);
		ComposeConfirmAction.Create (1000);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 結果ページ遷移.
	/// </summary>
	public IEnumerator Result (UserUnitModel unit, int successType, int userUnitId)
	{
		GameCore.instance.ActiveClick (false);

		// シーンを呼び出す前にデータを渡す（シーン読み込み完了時のイベントで受け取るデータが消えてるため）
		ComposeResultAction.ComposeResultSceneDataPack dataPack = new ComposeResultAction.ComposeResultSceneDataPack(unit, userUnitId, successType);
		// Scene遷移
		Transition.SceneLoader.LoadScene ("ComposeResult", dataPack);
		// Scene読み込み完了
		yield return SceneLoader.OnScenesLoaded.ToYieldInstruction ();

		// The BGM switches once the scene has loaded but before the transition ends; input waits
		// for the end.
		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_MENU);

		// Scene推移完了
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 合成実行.
	/// </summary>
	public IEnumerator UnitCompose ()
	{
		GameCore.instance.ActiveClick (false);

		// UnitCompose requires the selected base unit to be found, since baseUnit is dereferenced
		// without a null check.
		int userUnitId = GameValue.selectUserUnitId;
		UserUnitModel baseUnit = UserUnitModel.FindId (userUnitId);
		// tUnit and material are taken before the request and before the reply is applied, and go
		// to the execute scene.
		UserUnitModel tUnit = new UserUnitModel (baseUnit.castObject);
		int material = baseUnit.masterUnitId;

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "unit/compose");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam ("user_unit_id", userUnitId);
		string jsonStr = JsonObject.JsonEncode (GameValue.selectList);
		gameApi.AddParam ("material_user_unit_id_list_json", jsonStr);
		yield return ExecuteAndNowLoad (gameApi);

		// The instance check lets a failure open the retry window for ComposeExecute. Every null
		// path there has already re-enabled input.
		JsonObject result = CheckErrorForJson (gameApi, GameRetry.RetryStatus.ComposeExecute);
		if (result == null) {
			yield break;
		}

		yield return null;

		// ユニット情報を取得
		List<int> maretials = new List<int>();
		// Material master ids are read from the local models before SetDataForUser applies the
		// reply.
		foreach (int i in GameValue.selectList)
		{
			UserUnitModel unit = UserUnitModels.Instance.FindId (i);
			maretials.Add (unit.masterUnitId);
		}

		GameDataModel.SetDataForUser (result);
		yield return null;

		yield return GameDataModel.JunctionForUser (result);

		// The selection is cleared only after the reply is applied. success_type from the reply
		// goes into the data pack.
		GameValue.selectList.Clear ();
		int successType = result.GetInt ("success_type");

		// シーンを呼び出す前にデータを渡す（シーン読み込み完了時のイベントで受け取るデータが消えてるため）
		ComposeExecuteAction.ComposeExecuteSceneDataPack dataPack = new ComposeExecuteAction.ComposeExecuteSceneDataPack(material, maretials, tUnit, successType, userUnitId);
		Transition.SceneLoader.LoadScene ("ComposeExecute", dataPack);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		// Input is not re-enabled in this method.
		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_UNIT_COM);
	}

	/// <summary>
	/// 限界突破トップ遷移.
	/// </summary>
	public IEnumerator BaseLimit ()
	{
		GameCore.instance.ActiveClick (false);

		Transition.SceneLoader.LoadScene ("ComposeLimitBasePageList");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		// Same first-visit pattern, with flag 103 and the limit break tutorial.
		if (UserFlagModels.Instance.IsFindFirstKey (103)) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController> ().SetUserFlag (103, true));
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().FirstAccess ("unit_limit"));
		} else {
			GameCore.instance.ActiveClick (true);
		}
	}

	/// <summary>
	/// 限界突破情報ページ遷移.
	/// </summary>
	public IEnumerator InfoLimit ()
	{
		GameCore.instance.ActiveClick (false);

		Transition.SceneLoader.LoadScene ("ComposeLimitInfoNew");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 確認ダイアログ.
	/// </summary>
	public IEnumerator LimitConfirm (UserUnitModel userUnit, List<int> selMaterialList)
	{
		GameCore.instance.ActiveClick (false);
		ComposeLimitConfirmAction.Create (1000, userUnit, selMaterialList);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 限界突破実行.
	/// </summary>
	public IEnumerator UnitLimitBreak (UserUnitModel baseUnit, List<int> selMaterialList)
	{
		// A null base unit ends the coroutine before input is disabled.
		if (baseUnit == null) {
			yield break;
		}
		GameCore.instance.ActiveClick (false);

		UserUnitModel tUnit = new UserUnitModel (baseUnit.castObject);
		int material = baseUnit.masterUnitId;
		List<int> maretials = new List<int>();

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "unit/limit_break");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam ("user_unit_id", baseUnit.id);
		string jsonStr = JsonObject.JsonEncode (selMaterialList);
		gameApi.AddParam ("material_user_unit_id_list_json", jsonStr);
		yield return ExecuteAndNowLoad (gameApi);

		// Retry data is stored before the check, so a LimitBreak retry window opened there finds
		// the base unit and material list already set.
		GameRetry.retryData = new GameRetry.UnitLimitBreakRetryData(baseUnit, selMaterialList);
		JsonObject result = CheckErrorForJson (gameApi, GameRetry.RetryStatus.LimitBreak);
		if (result == null) {
			yield break;
		}

		// Materials come from selMaterialList here, but selectList is still cleared after success.
		foreach (int i in selMaterialList)
		{
			UserUnitModel unit = UserUnitModels.Instance.FindId (i);
			maretials.Add (unit.masterUnitId);
		}

		GameDataModel.SetDataForUser (result);
		yield return null;

		yield return GameDataModel.JunctionForUser (result);

		GameValue.selectList.Clear ();

		// シーンを呼び出す前にデータを渡す（シーン読み込み完了時のイベントで受け取るデータが消えてるため）
		ComposeExecuteAction.ComposeExecuteSceneDataPack dataPack = new ComposeExecuteAction.ComposeExecuteSceneDataPack(material, maretials, tUnit, 1, baseUnit.id);
		// The success type is fixed at 1 for a limit break, and the scene differs from
		// UnitCompose.
		Transition.SceneLoader.LoadScene ("ComposeLimitExecute", dataPack);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_UNIT_LIM);
	}

	/// <summary>
	/// 限界突破結果ページ遷移.
	/// </summary>
	public IEnumerator LimitResult (UserUnitModel unit, int userUnitId)
	{
		GameCore.instance.ActiveClick (false);

		// シーンを呼び出す前にデータを渡す（シーン読み込み完了時のイベントで受け取るデータが消えてるため）
		ComposeResultAction.ComposeResultSceneDataPack dataPack = new ComposeResultAction.ComposeResultSceneDataPack(unit, userUnitId, 1);
		// Scene遷移
		Transition.SceneLoader.LoadScene ("ComposeLimitResult", dataPack);
		// Scene読み込み完了
		yield return SceneLoader.OnScenesLoaded.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_MENU);

		// Scene推移完了
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 限界突破消費ゴールドを計算.
	/// </summary>
	/// <returns>The limit break consume gold.</returns>
	public int ComposeLimitConsumeGold ()
	{
		int consuemeGold = 0;
		// Ids that FindId does not resolve are skipped. An empty selection costs 0, and two units
		// costing 100 and 250 give 350.
		foreach (int id in GameValue.selectList)
		{
			UserUnitModel unitModel = UserUnitModel.FindId (id);
			if (unitModel != null) {
				consuemeGold += unitModel.limitUnitConsumeGold;
			}
		}
		return consuemeGold;
	}

	/// <summary>
	/// 合成消費ゴールドを計算.
	/// </summary>
	/// <returns>The compose consume gold.</returns>
	public int ComposeConsumeGold (UserUnitModel selUserUnit)
	{
		int consuemeGold = 0;

		// ベースが無い場合
		if (selUserUnit == null) {
			return consuemeGold;
		}

		// Each material's cost depends on the base unit's element through GetFusionGold. With no
		// base unit the result is 0 whatever is selected.
		foreach (int id in GameValue.selectList)
		{
			UserUnitModel unitModel = UserUnitModel.FindId (id);
			if (unitModel != null) {
				consuemeGold += unitModel.GetFusionGold (selUserUnit.element);
			}
		}

		return consuemeGold;
	}

	/// <summary>
	/// Whether the user has enough gold for the compose.
	/// </summary>
	/// <returns><c>true</c> if the gold is enough.</returns>
	/// <param name="selUserUnit">Base unit.</param>
	public bool IsEnableComposeCunsumeGold (UserUnitModel selUserUnit)
	{
		int consumeGold = ComposeConsumeGold (selUserUnit);
		int myGold = UserModel.myUser.money;

		// Equal cost and money counts as enough: a cost of 500 with 500 money returns true, while
		// 501 returns false.
		if (consumeGold > myGold) {
			return false;
		}
		return true;
	}
}
