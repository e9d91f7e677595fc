/*
 * Coroutines that drive the unit-evolution screens: the base list page, the info page, warning and
 * confirmation dialogs, the server call that evolves the selected unit, and the result scene.
 * Execute reads the unit id from GameValue.selectUserUnitId and finds its evolution record by
 * master unit id. It sends both ids to the server and merges the response into local user data. It
 * then opens the EvolutionExecute scene. ConfirmExtend starts Execute from the OK button of its
 * dialog, and Result is entered separately with a unit.
 */
using UnityEngine;
using System.Collections;
using UniRx;

public class EvolutionController : CommonController
{
	public IEnumerator Base()
	{
		GameCore.instance.ActiveClick(false);
		Transition.SceneLoader.LoadScene( "EvolutionBasePageList" );
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();

		// When IsFindFirstKey(102) is true, flag 102 is set and the "unit_evolution" tutorial is
		// started; clicks are not re-enabled on this branch.
		if( UserFlagModels.Instance.IsFindFirstKey(102)==true )
		{
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<UserController>().SetUserFlag(102,true) );
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<TutorialController>().FirstAccess("unit_evolution") );
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
	}

	public IEnumerator Info()
	{
		GameCore.instance.ActiveClick(false);
		Transition.SceneLoader.LoadScene( "EvolutionInfo" );
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Warning()
	{
		GameCore.instance.ActiveClick(false);
		WarningAction.Create(Localization.Get("WARNING", true), Localization.Get("W_CONDITION", true), 1000);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator ConfirmExtend()
	{
		GameCore.instance.ActiveClick(false);
		// The OK callback starts Execute on the controller returned by LoadC rather than on this
		// instance; the NG callback does nothing. The coroutine waits only one frame and
		// re-enables clicks, without waiting for the user's choice.
		WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION", true), Localization.Get("Warning_UnitEvolutionConfirmDetail", true),
		                            delegate { GameCore.instance.StartCoroutine( GameCore.instance.LoadC<EvolutionController>().Execute() );},                            
		                            delegate { return;}, 1000);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Execute()
	{
		GameCore.instance.ActiveClick( false );

		int userUnitId = GameValue.selectUserUnitId;
		// The unit is read before the API call so that its pre-evolution masterUnitId is still
		// available for the data pack after the local data has been replaced.
		UserUnitModel userUnit = UserUnitModel.FindId( userUnitId );

		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "unit/evolution" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "user_unit_id", userUnitId );
		int masterUnitEvolutionId = MasterUnitEvolutionModels.Instance.Find( x => x.masterUnitId == userUnit.masterUnitId ).id;
		gameApi.AddParam( "master_unit_evolution_id", masterUnitEvolutionId );

		//API呼び出し
		yield return ExecuteAndNowLoad( gameApi );

		//エラーチェック
		JsonObject result = CheckErrorForJson( gameApi, GameRetry.RetryStatus.EvolutionExecute );
		// A null result ends the coroutine with clicks still disabled; error handling is done
		// inside CheckErrorForJson with the EvolutionExecute retry status.
		if( result == null )
		{
			yield break;
		}

		yield return null;
		GameDataModel.SetDataForUser( result );
		yield return null;
		// JunctionForUser runs as a nested coroutine after SetDataForUser, so the execute scene
		// opens only once both have finished.
		yield return GameDataModel.JunctionForUser( result );
		yield return null;

		//進化ご挨拶
		UserUnitModel evoUserUnit = UserUnitModel.FindId( userUnitId );
		EvolutionExecuteAction.EvolutionExecuteSceneDataPack dataPack = new EvolutionExecuteAction.EvolutionExecuteSceneDataPack( evoUserUnit, userUnit.masterUnitId, userUnitId );
		Transition.SceneLoader.LoadScene( "EvolutionExecute", dataPack );
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM( GameSoundDefine.BGM_UNIT_EVO );
	}

	public IEnumerator Result( UserUnitModel unit )
	{
		GameCore.instance.ActiveClick( false );

		ComposeResultAction.ComposeResultSceneDataPack dataPack = new ComposeResultAction.ComposeResultSceneDataPack( unit, unit.id, 1 );
		Transition.SceneLoader.LoadScene( "EvolutionResult", dataPack );
		// The menu BGM starts once the scenes are loaded, which is before the transition ends;
		// clicks come back only after the transition finishes.
		yield return Transition.SceneLoader.OnScenesLoaded.ToYieldInstruction();

		SoundManager.Instance.PlayBGM( GameSoundDefine.BGM_MENU );
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}
}
