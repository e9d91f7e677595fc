/*
 * Runs the arena battle result screen. On start it reads the player's current arena status and,
 * when the battle scene passed a data pack, the status from before the battle. From these it
 * derives the win flag, the reward list, the event-point gain and whether the player was demoted.
 * UpdateUI then fills the static parts and draws the rank bar at the pre-battle points while the
 * back button is disabled. When OnAnimEnd is called, the bar animates to the new rank points,
 * reward popups open one at a time, and the back button is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class ArenaResultAction : CommonUIAction
{
	[System.Serializable]
	public class View
	{
		public UIButton backBtn;
        public GameObject winObj = null;
        public GameObject loseObj = null;
        public GameObject underRankText = null;
        public UIButton answerListBtn;
	}

    [System.Serializable]
    public class ViewRank
    {
        public UILabel rankRate;               //ランクポイントバーの%
        public UISlider rankBar;               //ランクポイントのバー
        public UILabel beforeRank;             //前のランク
        public UILabel afterRank;              //後のランク
        public UIPlayTween animRankUp;         //ランク上昇演出	
        public UIPlayTween animRankDown;       //ランク下降演出
    }

    [System.Serializable]
    public class View1
    {
        public GameObject noneObj = null;
        public UILabel itemNumLabel;

        public UIGrid grid = null;
        public UIScrollView scrollView = null;
    }

    [System.Serializable]
    public class View2
    {
        public UIWidget parent = null;
        public UILabel addEventPoint;
        public UILabel totalEventPoint;
    }

    [SerializeField]
    private View view;

    /// <summary>
    /// Event points gained in this battle. A value of 0 or less hides the point panel in
    /// SetEventPoint.
    /// </summary>
    private int addEventPoint = 0;  //獲得事象ポイント

    //勝ったか
    private bool isWin = false;

    //リザルトを見るべきユーザーアリーナのクラス(リザルト表示中に再取得があった場合に変化する
    private UserArenaStatusModel prevArenaStatus;
    private UserArenaStatusModel nowArenaStatus;

    //降格
    private bool isRankDown = false;

    /// <summary>
    /// Event of the rank held before the battle. Every rank lookup for the bar and the rank names
    /// goes through it.
    /// </summary>
    MasterArenaEventModel challengeEvent = null;

    [SerializeField]
    private ViewRank viewRank;

    //前回更新時に表示してたランク
    private MasterArenaRankModel prevBarNowArenaRank = null;

    [SerializeField]
    private View1 view1;

    [SerializeField]
    private View2 view2;

    //10件以下の報酬を格納
    List<GameRewardModel> rewards = new List<GameRewardModel>();

    static GameCore.Callback asi;
    /// <summary>
    /// The current status is read first, then compared with the status carried over from the battle
    /// scene. Without a data pack, the win flag and rewards keep their defaults, and the previous
    /// status and event fall back to the current ones.
    /// </summary>
    protected override void StartInit()
    {
        base.StartInit();

        //最新データの呼び出し
        nowArenaStatus = UserModel.myUser.UserArenaStatus;
        prevArenaStatus = nowArenaStatus;
        // Without a data pack, the previous status is the current one, so the bar never moves and
        // the gain stays 0.
        challengeEvent = nowArenaStatus.nowMasterArenaRank.MasterArenaEvent;

        ArenaResultSceneDataPack pack = Transition.SceneLoader.PreviousSceneData as ArenaResultSceneDataPack;
        if (pack != null)
        {
            //勝敗？
            isWin = pack.IsWin;

            //リザルト表示に参考するデータ
            prevArenaStatus = pack.PrevUserArenaStatue;

            // Rewards come from the pre-battle rank, not the current one.
            MasterArenaRankModel challengeArenaRank = prevArenaStatus.nowMasterArenaRank;

            challengeEvent = challengeArenaRank.MasterArenaEvent;

            if (isWin)
            {
                rewards = challengeArenaRank.winRewardList;
            }
            else
            {
                rewards = challengeArenaRank.loseRewardList;
            }

            //事象ポイント
            addEventPoint = nowArenaStatus.eventPoint - (prevArenaStatus.eventPoint);

            // Example: 150 points now and 120 before give a gain of 30, but the gain is reset to 0
            // when the open event is not the challenged one.
            MasterArenaEventModel checkActiveEvent = MasterArenaEventModels.Instance.FindOpen();
            if (checkActiveEvent != challengeEvent)
            {
                addEventPoint = 0;
            }
 
            //降格チェック
            MasterArenaRankModel prevArenaRank = prevArenaStatus.nowMasterArenaRank;

            // The player counts as demoted when the rank that the current points reach is below the
            // rank of the arena held before the battle (a higher rank number is a higher rank).
            if (nowArenaStatus.rank < prevArenaRank.rank)
            {
                isRankDown = true;
            }
        }

        UpdateUI();
    }


	public void UpdateUI()
	{

        if (isWin)
        {
            if (view.winObj != null)
                view.winObj.SetActive(true);
            if (view.loseObj != null)
                view.loseObj.SetActive(false);
        }
        else
        {
            if (view.winObj != null)
                view.winObj.SetActive(false);
            if (view.loseObj != null)
                view.loseObj.SetActive(true);
        }

        SetBg();

		if( view.backBtn != null )
		{
			// Stays disabled until CorAnimEndNext re-enables it after the rank animation.
			view.backBtn.isEnabled = false;
            GameView.UpdateButtonAction(view.backBtn.gameObject, () =>
            {
                GameBattle.BattleDataRefresh();
                // The coroutine runs on GameCore's instance, so destroying or deactivating this
                // screen's object does not stop it.
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().BattleResultToTop());
            }, 1);
		}

        if (view.underRankText != null)
        {
            view.underRankText.SetActive(isRankDown);
        }

        GameCore.instance.LoadC<DungeonController>().SetAnswerList(view.answerListBtn, true);

        SetItem();
        SetEventPoint();

        // Draws the bar at the pre-battle points. The move to the new points happens only in
        // CorRank, after OnAnimEnd.
        InitRank();
	}

    void SetBg()
    {
        if (BgSprite != null)
        {
            BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgArenaBattleAtlasKey, false);
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }
    //演出終わったら
    public void OnAnimEnd()
    {
        StartCoroutine(CorAnimEndNext());
    }

    //ランク演出終わったら
    IEnumerator CorAnimEndNext()
    {
        yield return CorRank();
        // StartCoroutine returns at the reward coroutine's first yield, so the back button is
        // enabled while the first reward popup, if there is one, is still open.
        StartCoroutine(CorShowReward());

        if (view.backBtn != null)
        {
            view.backBtn.isEnabled = true;
        }
    }

    //ランク演出終わったら報酬を表示
    IEnumerator CorShowReward()
    {
        // Lists the challenged event's rewards between the pre-battle and post-battle event
        // points. Null entries and entries without a reward are skipped.
        List<MasterArenaRewardModel> list = MasterArenaRewardModels.Instance.FindRewardList(13,
            prevArenaStatus.nowMasterArenaRank.masterArenaEventId,
            prevArenaStatus.eventPoint,
            nowArenaStatus.eventPoint);
        foreach (MasterArenaRewardModel data in list)
        {
            if (data == null)
                continue;

            //報酬なし
            if (!data.IsReward)
                continue;

            GameObject actor = UIArenaResultItemWindow.Create(GameCore.instance.Main, 1000, data.rewardList, data.value);
            // A destroyed Unity object compares as false, so this waits frame by frame until the
            // popup closes, and popups appear one after another.
            while (actor)
            {
                yield return null;
            }
        }

        // The same flow is repeated for the guild event point totals.
        list = MasterArenaRewardModels.Instance.FindRewardList(3,
            prevArenaStatus.nowMasterArenaRank.masterArenaEventId,
            prevArenaStatus.totalGuildEventPoint,
            nowArenaStatus.totalGuildEventPoint);
        foreach (MasterArenaRewardModel data in list)
        {
            if (data == null)
                continue;

            //報酬なし
            if (!data.IsReward)
                continue;

            GameObject actor = UIArenaResultItemWindow.Create(GameCore.instance.Main, 1000, data.rewardList, data.value);
            while (actor)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// ランク表示
    /// </summary>
    void InitRank() 
    {
        //バー表示
        SetRankBar(prevArenaStatus.rankPoint);

        //次ランク表示
        if (viewRank.afterRank != null)
        {
            // Both names are resolved in challengeEvent, using the rank numbers of the post-battle
            // and pre-battle statuses.
            viewRank.afterRank.text = challengeEvent.GetMasterArenaRank(nowArenaStatus.rank).name;
        }

        //現在ランク表示
        if (viewRank.beforeRank != null)
        {
            viewRank.beforeRank.text = challengeEvent.GetMasterArenaRank(prevArenaStatus.rank).name;
        }
    }

    void SetRankBar(int num)
    {
        // Maps the points to a rank of the challenged event, then measures progress between that
        // rank's and the next rank's required points.
        MasterArenaRankModel now = challengeEvent.GetMasterArenaRank(challengeEvent.GetMasterArenaRankForPoint(num));

        //次ランクを取得
        MasterArenaRankModel next = now.NextArenaRank;

        float rate = GameValue.CalcRate(num, now.needRankPoint, next.needRankPoint);

        //バーの割合調整
        if (viewRank.rankBar != null)
        {
            GameView.UpdateSlider(viewRank.rankBar, rate);
        }

        //パーセント表示
        if (viewRank.rankRate != null)
        {
            // The rate is treated as a 0 to 1 fraction. For example, 0.456 shows as "45%" because
            // the cast truncates.
            viewRank.rankRate.text = string.Format("{0}%", (int)(rate * 100f));
        }

        // prevBarNowArenaRank is null on the first call from InitRank, so the initial draw plays
        // no animation. Later calls from CorRank play one each time the bar crosses into another
        // rank.
        if (prevBarNowArenaRank != null && prevBarNowArenaRank.rank != now.rank)
        {
            //降格
            if (prevBarNowArenaRank.rank > now.rank)
            {
                if (viewRank.animRankDown != null)
                {
                    viewRank.animRankDown.Play(true);
                }
            }
            else if (viewRank.animRankUp != null)
            {
                viewRank.animRankUp.Play(true);
            }

            // Whenever a rank change is shown, the static challengeArenaRankId is reset to -1.
            ArenaTopAction.challengeArenaRankId = -1;
        }

        prevBarNowArenaRank = now;
    }

    //ランク上がり下がり演出
    IEnumerator CorRank()
    {
        float fromNum = prevArenaStatus.rankPoint;
        float toNum = nowArenaStatus.rankPoint;

        // Equal points leave the bar as InitRank drew it and play no rank animation.
        if (fromNum == toNum)
        {
            yield break;
        }

        float time = 0;

        while (time < 1.0f)
        {
            // time grows by twice the frame time, so the sweep takes about half a second. Example:
            // from 100 to 140 points, time 0.5 gives 120. Mathf.Lerp clamps time at 1, so the last
            // step lands exactly on the new points.
            time += Time.deltaTime * 2f;

            float now = Mathf.Lerp(fromNum, toNum, time);

            SetRankBar((int)now);
            yield return null;
        }
    }

    /// <summary>
    /// 報酬アイテム表示
    /// </summary>
    void SetItem()
    {
        // updateで1件ずつ手動でやろうと思ったらめんどくさかったから遅延で表示を切り替えることにしました
        Observable.TimerFrame(3).Subscribe(_ =>
        {
            // Runs three frames after SetItem. AddTo(gameObject) disposes the timer if this object
            // is destroyed first.
            if( view1.noneObj != null )
                view1.noneObj.SetActive(CustomList.IsEmpty( rewards ));

            //ドロップ品
            if( view1.grid != null )
            {
                GameObject parent = view1.grid.gameObject;
                foreach( GameRewardModel getItem in rewards )
                {
                    ButtonDropAction.Create( parent, getItem );
                }

                // Reposition lays out the newly created drop buttons, and ResetPosition then
                // returns the scroll view to its start.
                view1.grid.Reposition();
                if (view1.scrollView != null)
                    view1.scrollView.ResetPosition();
            }

            // Example: four rewards show "(4)". With no rewards, the label keeps its prefab text.
            if( CustomList.IsEmpty( rewards ) == false && view1.itemNumLabel != null )
                 view1.itemNumLabel.text = string.Format("({0})",rewards.Count);

        }).AddTo( gameObject );

    }

    void SetEventPoint()
    {
        // The panel is hidden through alpha, not SetActive, and its labels are still filled.
        if (view2.parent != null && addEventPoint <= 0 )
        {
            view2.parent.alpha = 0;
        }

        if (view2.addEventPoint != null)
        {
            view2.addEventPoint.text = addEventPoint.ToString();
        }
        if (view2.totalEventPoint != null)
        {
            view2.totalEventPoint.text = nowArenaStatus.eventPoint.ToString();
        }

    }

    /// <summary>
    /// Passed in from the battle scene. Type 1 marks a win; any other value marks a loss.
    /// </summary>
    public class ArenaResultSceneDataPack : Transition.SceneDataPack
    {
        readonly string _prevGameScenes;

        public ArenaResultSceneDataPack(int type, UserArenaStatusModel prevArenaStatus)
        {
            // The scene that is active when the pack is built is reported as PreviousGameScene.
            this._prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            Type = type;
            PrevUserArenaStatue = prevArenaStatus;
        }

        public int Type { get; set; }
        public string Data { get; set; }
        public UserArenaStatusModel PrevUserArenaStatue { get; set; }

        public bool IsWin
        {
            get { return Type == 1; }
        }

        public override string PreviousGameScene
        {
            get { return this._prevGameScenes; }
        }

        public override string[] PreviousAdditiveScene
        {
            get { return null; }
        }
    }
}
