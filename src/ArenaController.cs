/*
 * Handles arena entry and three ranking screens. Top checks the play condition, an open event and
 * the arena open time, then loads the ArenaTop scene; BattleResultToTop loads the same scene
 * without those checks. Each ranking kind follows one pattern: a Load wrapper runs a data
 * coroutine that calls the server and either stores the reply in a ranking model and yields 1, or
 * yields -1 on failure. The wrapper reads that last yielded value to decide whether to load the
 * ranking scene. Click input is turned off while a request or transition runs and turned back on
 * afterward.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using Transition;

public class ArenaController : CommonController
{
    #region 基本
    //闘技場
    public IEnumerator Top()
    {
        // A true return from WarningCondintionAction.Create, checked against the arena play
        // condition type and id from MasterDefineModel, stops entry.
        if (WarningCondintionAction.Create(
            1000,
            MasterDefineModel.GetArenaPlayConditionType(),
            MasterDefineModel.GetArenaPlayConditionId()))
        {
            yield break;
        }

        // With no open event, a notice is shown and entry stops; if an event exists but the arena
        // is closed, the next open time is shown instead.
        MasterArenaEventModel nowEvent = MasterArenaEventModels.Instance.FindOpen();
        if (nowEvent == null)
        {
            WarningAction.Create(Localization.Get("CONFIRMATION"), Localization.Get("Warning_ArenaDetail_None"), 1000);
            yield break;
        }

        if (!MasterArenaEventModels.Instance.IsArenaOpen())
        {
            // The next open time comes from XDate.NowDate and is written as MM/dd HH:mm into the
            // localized message.
            WarningAction.CreateSingle(
                Localization.Get("CONFIRMATION"),
                CustomString.Formats(
                    Localization.Get("Warning_ArenaDetail_NoneNext"),
                    MasterArenaEventModels.Instance.AreneOpenTime(XDate.NowDate).ToString("MM/dd HH:mm")
                    ),
                Localization.Get("CLOSE"),
                1000);
            yield break;
        }

        GameCore.instance.ActiveClick(false);

        SceneLoader.LoadScene("ArenaTop");

        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

        SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);

        // When IsFindFirstKey(105) is true, flag 105 is set and the arena tutorial starts; clicks
        // are turned back on here only in the other branch.
        if (UserFlagModels.Instance.IsFindFirstKey(105))
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().
                SetUserFlag(105, true));

            //チュートリアル
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().
                FirstAccess("tutorial_arena"));
        }
        else
        {
            GameCore.instance.ActiveClick(true);
        }
    }

    //闘技場
    public IEnumerator BattleResultToTop()
    {
        // Does the same scene load and first-visit handling as Top, without the condition, event
        // and open-time checks.
        GameCore.instance.ActiveClick(false);

        SceneLoader.LoadScene("ArenaTop");

        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

        SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);

        if (UserFlagModels.Instance.IsFindFirstKey(105))
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().
                SetUserFlag(105, true));

            //チュートリアル
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().
                FirstAccess("tutorial_arena"));
        }
        else
        {
            GameCore.instance.ActiveClick(true);
        }
    }

    //闘技場情報表示
    public IEnumerator ArenaWebView()
    {
        GameCore.instance.ActiveClick(false);
        // The page address is read from the INFO_ARENA_URL define and shown in a web view at depth
        // 30000.
        WebViewWindowAction.Create(
                    GameCore.instance.Main,
                    Localization.Get("ArenaTop_ButtonInfo_Label"),
                    MasterDefineModel.GetValueToString("INFO_ARENA_URL"),
                    30000);

        yield return null;
        GameCore.instance.ActiveClick(true);
    }
    #endregion

    #region ランキング
    //現在のランキング表示
    public IEnumerator LoadAndRanking(int rank, bool isOld)
    {
        // The data coroutine is kept in a variable so its last yielded value can be read
        // afterward; a value of 0 or below means the fetch failed, and the scene is not loaded.
        IEnumerator coroutine = RankingData(rank, isOld);
        yield return coroutine;

        if (CustomIEnumrator.CurrentCast<int>(coroutine) <= 0) yield break;

        yield return Ranking(isOld);
    }
    //ランキング表示
    public IEnumerator Ranking(bool isOld = false)
    {
        GameCore.instance.ActiveClick(false);

        // isOld reaches the ranking scene through its data pack.
        UIArenaRankingAction.ArenaRankingSceneDataPack dataPack =
            new UIArenaRankingAction.ArenaRankingSceneDataPack(isOld);

        SceneLoader.LoadScene("ArenaRanking", dataPack);

        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

        SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
        GameCore.instance.ActiveClick(true);
    }
    //現在のランキングデータ取得
    public IEnumerator RankingData(int rank, bool isOld)
    {
        GameCore.instance.ActiveClick(false);
        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/get_user_ranking");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
        // The request asks for RankingGetCount entries starting at rank; is_old is sent as 1 or 0.
        gameApi.AddParam("rank", rank);
        gameApi.AddParam("count", UIArenaRankingAction.GetRankingConfigData.RankingGetCount);
        gameApi.AddParam("is_old", isOld ? 1 : 0);
        yield return ExecuteAndNowLoad(gameApi);

        JsonObject result = CheckErrorForJson(gameApi);
        if (result == null)
        {
            // A network warning is shown only when the API call has not already shown its own
            // window.
            if (!gameApi.IsShowWindow)
            {
                WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"), 10000);
            }
            GameCore.instance.ActiveClick(true);

            // -1 marks failure for the Load wrapper; the 1 at the end marks success.
            yield return -1;
            yield break;
        }

        yield return null;

        // The requested start rank is kept in RankingGetStartNum next to the stored ranking data.
        UIArenaRankingAction.RankingGetStartNum = rank;
        ArenaRankingDataModel.Instance.Set(result);

        yield return 1;
    }

    #endregion

    #region ギルドランキング
    //現在のギルドランキング表示
    public IEnumerator LoadAndGuildRanking(int rank, bool isOld)
    {
        // Follows the same status pattern as LoadAndRanking, using the guild ranking fetch.
        IEnumerator coroutine = GuildRankingData(rank, isOld);
        yield return coroutine;

        if (CustomIEnumrator.CurrentCast<int>(coroutine) <= 0) yield break;

        yield return GuildRanking(isOld);
    }
    //現在のギルドランキング表示
    private IEnumerator GuildRanking(bool isOld = false)
    {
        GameCore.instance.ActiveClick(false);

        UIArenaGuildRankingAction.ArenaGuildRankingSceneDataPack dataPack =
            new UIArenaGuildRankingAction.ArenaGuildRankingSceneDataPack(isOld);

        SceneLoader.LoadScene("ArenaGuildRanking", dataPack);

        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

        SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
        GameCore.instance.ActiveClick(true);
    }
    //現在のギルドランキングデータ取得
    private IEnumerator GuildRankingData(int rank, bool isOld)
    {
        GameCore.instance.ActiveClick(false);
        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/get_guild_ranking");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
        gameApi.AddParam("rank", rank);
        gameApi.AddParam("count", UIArenaRankingAction.GetRankingConfigData.RankingGetCount);
        gameApi.AddParam("is_old", isOld ? 1 : 0);
        yield return ExecuteAndNowLoad(gameApi);

        JsonObject result = CheckErrorForJson(gameApi);
        if (result == null)
        {
            if (!gameApi.IsShowWindow)
            {
                WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"), 10000);
            }
            GameCore.instance.ActiveClick(true);
            yield return -1;
            yield break;
        }

        yield return null;

        // The guild fetch also writes RankingGetStartNum on UIArenaRankingAction and uses its
        // RankingGetCount.
        UIArenaRankingAction.RankingGetStartNum = rank;
        ArenaGuildRankingDataModel.Set(result);

        yield return 1;
    }

    #endregion


    #region Arenaランクランキング
    //現在のArenaランクランキング表示
    public IEnumerator LoadAndArenaRankRanking()
    {
        // Follows the same status pattern for the rank point ranking, whose request takes no rank,
        // count or is_old.
        IEnumerator coroutine = ArenaRankRankingData();
        yield return coroutine;

        if (CustomIEnumrator.CurrentCast<int>(coroutine) <= 0) yield break;

        yield return ArenaRankRanking();
    }
    //現在のArenaランクランキング表示
    private IEnumerator ArenaRankRanking()
    {
        GameCore.instance.ActiveClick(false);

        SceneLoader.LoadScene("ArenaRankRanking");

        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

        SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
        GameCore.instance.ActiveClick(true);
    }
    //現在のArenaランクランキングデータ取得
    private IEnumerator ArenaRankRankingData()
    {
        GameCore.instance.ActiveClick(false);
        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "arena/get_rank_point_user_ranking");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
        yield return ExecuteAndNowLoad(gameApi);

        JsonObject result = CheckErrorForJson(gameApi);
        if (result == null)
        {
            if (!gameApi.IsShowWindow)
            {
                WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"), 10000);
            }
            GameCore.instance.ActiveClick(true);
            yield return -1;
            yield break;
        }

        yield return null;

        // The reply is stored through SetToRank on the same ArenaRankingDataModel instance that
        // the user ranking fills with Set.
        ArenaRankingDataModel.Instance.SetToRank(result);

        yield return 1;
    }
    #endregion
}
