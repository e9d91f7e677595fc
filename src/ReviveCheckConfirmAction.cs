/*
 * Shows a stone check before a revive, comparing the cost from master data with the player's stone
 * total. It adds either the remaining continue count or a shop notice. Every text and the OK
 * action compare Consume with NowStone at the moment they are read. With enough stones, OK leads
 * to the revive confirmation; with too few, it opens the coin shop. NG ends the dungeon in both
 * cases.
 */
using UnityEngine;

/// <summary>
/// 復活時、石数確認のウィンドウ。消費数とNOWのスタミナをいい感じに表示する.
/// 消費数が足りなければ、OKを押してもNGを押しても、スタミナショップの画面に移動し復活できない.
/// 回復できる回数に制約がある場合は、回復できる回数、通信切断の説明を文面に追加する.
/// </summary>
public class ReviveCheckConfirmAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
        var obj = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
        var act = CustomGameObject.AddComponentSafe<ReviveCheckConfirmAction>(obj);
        // The main panel is placed one above the given depth, and Init runs before PlayWindow
        // shows the window.
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.Init();
        act.PlayWindow();
        return obj;
    }

    /// <summary>
    /// Defaults to -1 when the key is missing; any non-negative stone total then satisfies Consume
    /// &lt;= NowStone, so the confirm path is taken.
    /// </summary>
    int Consume {
        //スタミナの消費数
        get { return MasterDefineModel.GetValueToInt("CONSUME_REVIVE_BATTLE", -1); }
    }

    int NowStone {
        //スタミナ石の数
        get { return UserModel.myUser.totalStone; }
    }

    protected override string Title {
        get { return Localization.Get("Warning_ReviveCheckConfirmTitle"); }
    }

    protected override string Detail {
        // A continue limit adds the remaining count (max 3 with 1 used shows 2); the shop notice
        // for too few stones is added only when there is no limit.
        get {
            //消費数とNOWスタミナ数をいい感じに表示する
            string detail = CustomString.Formats(Localization.Get("Warning_ReviveCheckConfirmDetail_1"), Consume, NowStone, Localization.Get("STONE"));
            
            //ダンジョンに制約があれば
            if (GameBattle.QuestManager.ContinueMaxCount > 0) {
                //残りの挑戦回数+制約回数の説明部分
                detail += CustomString.Formats(Localization.Get("Warning_ReviveCheckConfirmDetail_Count"), GameBattle.QuestManager.ContinueMaxCount - GameBattle.QuestManager.ContinueCount);
            }else if(Consume > NowStone) {
                //確認画面に進んでも、直接ショップ画面に遷移するとの体の説明部分
                detail += Localization.Get("Warning_ReviveCheckConfirmDetail_None");
            }

            return detail;
        }
    }

    protected override string ButtonTextOK {
        get {
            //ショップに移動か、確認画面に進むか
            if (Consume <= NowStone) {
                return Localization.Get("Warning_ReviveCheckConfirmOkBtn");
            } else {
                return Localization.Get("Warning_ReviveCheckConfirmOkBtn_Shop");
            }
        }
    }
    protected override string ButtonTextNG
    {
        get
        {
            if (Consume <= NowStone)
            {
                return Localization.Get("Warning_ReviveCheckConfirmNgBtn");
            }
            else
            {
                return Localization.Get("CLOSE");
            }
        }
    }

    public override void ActionOK()
    {
        if (Consume <= NowStone)
        {
            //確認画面に行く
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().ConfirmReserveRevive());
        } else
        {
            //スタミナショップに行く
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList(CoinController.OPEN_TYPE.GACHA));
        }
        // The next step runs as a coroutine on GameCore.instance, so destroying this window does
        // not stop it.
        Destroy(this.gameObject);
    }
    public override void ActionNG()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End(4, -1));
        Destroy(this.gameObject);
    }
}
