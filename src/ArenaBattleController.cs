/*
 * Drives an arena match from its start to the result screen, using coroutines that run on
 * GameCore. Execute, or GetBattleData without a chosen rank, calls the server and stores the user
 * data from the reply. It then starts BattleStart, which sets up the arena battle, checks the
 * loaded data, loads the BattleArena scene, builds the battle UI and preloads battle prefabs
 * alongside. Result(int) sends the outcome, applies the reply and hands off to Result(int, prev),
 * which opens the ArenaResult scene with the status captured before the update. Most steps turn
 * off click input with ActiveClick(false) and turn it back on once a scene or dialog is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Transition;
using UniRx;
using Battle;

public class ArenaBattleController : CommonController
{
    #region 実行系
    //闘技場戦闘開始
    public IEnumerator Execute(MasterArenaRankModel arenaRank, UserPartyModel userParty)
    {
        // A missing rank shows an error dialog and stops before any state is touched or any
        // request is sent.
        if (arenaRank == null)
        {
            WarningAction.CreateSingle(
                Localization.Get("ERROR"),
                Localization.Get("Warninig_ArenaBattleStartDetail_Error"),
                Localization.Get("CLOSE"),
                220);

            yield break;
        }

        // CheckShowBp returns true when total BP is zero or less, after it has shown a recovery or
        // shop dialog, so the battle is not started.
        if (CheckShowBp()) yield break;

        // When no helper is selected (-1), the helper unit is removed from the unit manager before
        // the battle data is refreshed.
        if (HelperUnitModels.Instance.SelectHelper == -1)
        {
            GameBattle.UnitManager.DeleteHelperUnit();
        }

        GameCore.instance.ActiveClick(false);
        GameCore.instance.ActiveNowLoad();
        GameBattle.BattleDataRefresh();

        yield return null;

        // The selection is cleared only after the check above has read it.
        HelperUnitModels.Instance.SelectHelper = -1;

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/begin");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
        gameApi.AddParam("master_arena_rank_id", arenaRank.id);
        gameApi.AddParam("user_party_id", userParty.id);
        yield return ExecuteAndNowLoad(gameApi);

        // The rank and party are stored in GameRetry.retryData before the error check, which is
        // passed RetryStatus.ArenaBegin, so the retry data matches this request.
        GameRetry.retryData = new GameRetry.ArenaBeginRetryData(arenaRank, userParty);

        JsonObject result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.ArenaBegin);
        // On a failed reply the loading indicator is hidden and the coroutine ends.
        if (result == null)
        {
            GameCore.instance.ActiveNowLoad(false);
            yield break;
        }

        AnalyticsManager.Instance.SendEvent(
            "arena_battle_start",
            new Dictionary<string, object> { { "rank_id", arenaRank.id } });
        yield return null;
        // The reply is applied to the user models first, and then the NPC opponent data is built
        // from the same JSON.
        GameDataModel.SetDataForUser(result);

        ArenaBattleNpcUserDataModel battleUserData = new ArenaBattleNpcUserDataModel(result);
        // BattleStart runs as its own coroutine on GameCore, so Execute ends here instead of
        // waiting for the battle scene; first = true is passed on to InitArena.
        GameCore.instance.StartCoroutine(BattleStart(arenaRank, battleUserData, true));
    }
    //闘技場戦闘データ取得
    public IEnumerator GetBattleData(MasterArenaRankModel arenaRank)
    {
        GameCore.instance.ActiveClick(false);
        GameCore.instance.ActiveNowLoad();
        GameBattle.BattleDataRefresh();

        yield return null;

        HelperUnitModels.Instance.SelectHelper = -1;

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/get_battle_data");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
        // Unlike Execute, no retry status or retry data is set, and ExecuteAndNowLoad gets false
        // as its second argument.
        yield return ExecuteAndNowLoad(gameApi, false);

        JsonObject result = CheckErrorForJson(gameApi);
        if (result == null)
        {
            GameCore.instance.ActiveNowLoad(false);
            yield break;
        }

        yield return null;
        GameDataModel.SetDataForUser(result);

        ArenaBattleNpcUserDataModel battleUserData = new ArenaBattleNpcUserDataModel(result);
        GameCore.instance.StartCoroutine(BattleStart(arenaRank, battleUserData, true));
    }
    //戦闘開始
    public IEnumerator BattleStart(
        MasterArenaRankModel arenaRank,
        ArenaBattleNpcUserDataModel npcData,
        bool first = false)
    {
        // A null rank shows a dialog that only offers a return to title, turns clicks back on and
        // sends an analytics error event.
        if (arenaRank == null)
        {
            WarningAction.CreateForTitleBackOnly(Localization.Get("Warning_ErrorBattleDetail"));

            GameCore.instance.ActiveClick(true);
            AnalyticsManager.Instance.SendEvent("arena_battle_start_error");
            yield break;
        }

        GameCore.instance.ActiveClick(false);
        // Time.timeScale is set to the battle default before loading; Result sets it the same way.
        Time.timeScale = GameBattle.GetDefaultGameSpeed();
        GameCore.instance.ActiveNowLoad(true, Localization.Get("NwetworkNowLoad_NwetworkNowLoad_Label_Load"));
        // InitArena runs before the check below, which inspects the units and load state after
        // initialisation.
        GameBattle.InitArena(npcData, first);

        //データチェック
        if (CustomList.IsEmpty(GameBattle.UnitManager.GetUnitByPlayersAndHelper()) ||
            GameBattle.IsErrorLoad() ||
            !GameBattle.IsDataOk(GameBattle.InitType.Arena))
        {
            // Validation fails when there is no player or helper unit, when loading reported an
            // error, or when the arena data is not OK; in each case the battle is dropped with a
            // title-back dialog.
            WarningAction.CreateForTitleBackOnly(Localization.Get("Warning_ErrorBattleDetail"));

            // The analytics payload packs the battle mode, the load flags and the
            // player-plus-helper count into one formatted string.
            AnalyticsManager.Instance.SendEvent(
                "arena_battle_start_savedata_error",
                new Dictionary<string, object>
                {
                    {
                        "mode",
                        CustomString.Formats(
                            "mode:{0} plCount:{3} load:{1}/{2}",
                            GameBattle.battleMode,
                            GameBattle.IsDataOk(GameBattle.InitType.Coop),
                            GameBattle.IsErrorLoad(),
                            GameBattle.UnitManager.GetUnitByPlayersAndHelper().Count)
                    }
                });

            // Battle data is deleted only when the failure came from a load error.
            if (GameBattle.IsErrorLoad()) GameBattle.BattleDataOnlyDelete();

            GameCore.instance.ActiveClick(true);
            GameCore.instance.ActiveNowLoad(false);
            yield break;
        }

        SceneLoader.LoadScene("BattleArena", null, null, false);

        // The coroutine waits for OnScenesLoaded before it stops the BGM or builds the battle UI,
        // and it reads BattleUIAction.Instance only after InitBattleUI has completed.
        System.IObservable<Unit> corSceneLoaded = SceneLoader.OnScenesLoaded;
        yield return corSceneLoaded.ToYieldInstruction();

        SoundManager.Instance.StopBGM();
        yield return GameCore.instance.LoadC<QuizBattleController>().InitBattleUI(1);
        BattleUIAction act = BattleUIAction.Instance;
        GameCore.instance.ActiveNowLoad(false);

        // If an enemy is already present, the enemy panel is made fully visible and the battle BGM
        // starts before the transition opens.
        if (GameBattle.CheckAppearEnemy())
        {
            act.UpdateAlphaByEnemyPanel(1f);
            GameBattle.PlayBgm();
        }

        if (arenaRank != null) GameBattle.SetSystemData(arenaRank);

        SceneLoader.Open();
        // Prefabs are preloaded in a separate coroutine while the opening transition plays; the
        // battle itself starts only after OnTransitionFinished.
        GameCore.instance.StartCoroutine(AsyncLoadBattlePrefab());
        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

        act.BattleStart(2);
    }
    //結果処理
    public IEnumerator Result(int type)
    {
        GameCore.instance.ActiveClick(false);

        // For type 0 or below, GameBattle.Load2 is attempted, and any exception is logged instead
        // of stopping the result submission.
        if (type <= 0)
        {
            try
            {
                GameBattle.Load2();
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
        yield return null;
        Time.timeScale = GameBattle.GetDefaultGameSpeed();

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/end");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("user_token", UserModel.myUser.LoginToken);

        //Send Result
        JsonObject json = new JsonObject();
        // Only type 1 counts as a clear: type 1 gives is_clear 1, while 0, 2 or -1 give 0.
        int winType = type == 1 ? 1 : 0;
        json.SetInt("is_clear", winType);
        string resultData = json.GetJsonString();
        // The result JSON is encrypted with CustomString.EncryptString and sent as r_data; the
        // answer record goes separately as a_data.
        resultData = CustomString.EncryptString(resultData);

        gameApi.AddParam("r_data", resultData);

        string answerData = GameBattle.AnswerManger.ToResultData();
        gameApi.AddParam("a_data", answerData);

        yield return ExecuteAndNowLoad(gameApi);

        // The type is kept as retry data before the check below, which is given
        // RetryStatus.ArenaEnd.
        GameRetry.retryData = new GameRetry.TypeRetryData(type);

        JsonObject result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.ArenaEnd);
        if (result == null) yield break;
        yield return null;

        // The arena status is cloned before SetDataForUser overwrites it, so the result scene
        // receives the old status next to the new one.
        UserArenaStatusModel prev = UserModel.myUser.UserArenaStatus.Clone();
        GameDataModel.SetDataForUser(result);
        // JunctionForUser is yielded, so it completes before the BGM stops and the battle data is
        // deleted.
        yield return GameDataModel.JunctionForUser(result);

        SoundManager.Instance.StopBGM();
        GameBattle.BattleDataOnlyDelete();
        GameCore.instance.StartCoroutine(Result(type, prev));
    }
    //結果処理
    public IEnumerator Result(int type, UserArenaStatusModel prev)
    {
        GameCore.instance.ActiveClick(false);
        // The type and the previous status reach the ArenaResult scene in a data pack; the result
        // BGM plays and clicks come back only after the transition finishes.
        ArenaResultAction.ArenaResultSceneDataPack dataPack = new ArenaResultAction.ArenaResultSceneDataPack(type, prev);

        SceneLoader.LoadScene("ArenaResult", dataPack);

        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

        SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_RESULT);
        GameCore.instance.ActiveClick(true);
    }
    #endregion

    //戦闘用のPrefab
    public IEnumerator AsyncLoadBattlePrefab()
    {
        // Waits one frame, then loads each resource in order and polls isDone once per frame, so
        // only one request is in flight at a time.
        yield return null;

        string[] loadResourceNames =
            new string[] {
                "UI/Battle/BattleEnemyUnit",
                "UI/Menu/OptionSettingMenuBattle",
                "UI/Skill/SkillDetailNew",
                "UI/Battle/BattleSpecialSkill2",
                "UI/Battle/BattleSpecialSkill3",
                "UI/Battle/BattleEnemySpecialSkill2",
                "UI/Arena/ArenaBattleWinnerPanel",
                "UI/Arena/ArenaBattleLoserPanel",
            };

        foreach (string loadName in loadResourceNames)
        {
            ResourceRequest req = Resources.LoadAsync(loadName);
            while (!req.isDone) yield return null;
            Debug.Log(CustomString.Formats("{0}完了", req.asset.name));
        }
    }
    //闘技場からクイズデータ取得
    public IEnumerator GetQuizData()
    {
        // Yields -1 on failure, or on success the number of questions in the list right after Set.
        GameCore.instance.ActiveClick(false);

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/get_quiz_data");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
        yield return ExecuteAndNowLoad(gameApi);
        JsonObject result = CheckErrorForJson(gameApi);
        if (result == null)
        {
            GameCore.instance.ActiveClick(true);
            yield return -1;
            yield break;
        }

        // The current questions are copied before Set and appended back after the count is taken.
        // Example: if 5 were copied and the list holds 3 after Set, it ends with 8 entries and 3
        // is yielded.
        List<QuestionDataModel> datas = new List<QuestionDataModel>(QuestionModel.Instance.List());
        QuestionModel.Instance.Set(result.GetObject("master_question"));
        int count = QuestionModel.Instance.List().Count;
        QuestionModel.Instance.List().AddRange(datas);

        GameCore.instance.ActiveClick(true);

        yield return count;
    }

    public IEnumerator EndConfirm()
    {
        GameCore.instance.ActiveClick(false);

        // Opens the end window at depth 2000 and turns clicks back on one frame later.
        ArenaEndWindow.Create(GameCore.instance.Main, 2000);

        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    public bool CheckShowBp()
    {
        // Only a total BP of zero or below brings up a dialog; any positive BP returns false and
        // lets the caller go on.
        if (UserModel.myUser.UserStatus.CalcTotalBp <= 0)
        {
            int count = UserItemModels.Instance.GetBpItemCount();
            // With at least one BP item, the confirm dialog offers to use the recovery item; its
            // text takes the item name twice, the max BP and the owned count.
            if (count >= 1)
            {
                MasterItemModel item = MasterItemModel.FindId(MasterDefineModel.GetBpRecoveryItemId());
                string text = CustomString.Formats(
                    Localization.Get("Warning_BpRecoveryDetail"),
                    item.name,
                    MasterDefineModel.GetMaxBp(),
                    item.name,
                    count);
                WarningAction.CreateForConfirm(
                    Localization.Get("Warning_BpRecoveryTitle"),
                    text,
    
                    delegate () { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ItemController>().ItemUsed(MasterDefineModel.GetBpRecoveryItemId())); },
                    delegate () { });
            }
            else
            {
                // With no BP item, the confirm dialog instead offers to open the coin shop list;
                // cancelling does nothing.
                WarningAction.CreateForConfirm(
                    Localization.Get("CONFIRMATION"),
                    Localization.Get("Warning_BpRecoveryDetail_Shop"),
    
                    delegate () { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().LoadAndList(0)); },
                    delegate () { });
            }
            // Clicks are turned back on here because the dialog now drives the flow and the caller
            // exits on true.
            GameCore.instance.ActiveClick(true);
            return true;
        }

        return false;
    }
}
