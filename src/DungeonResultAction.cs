/*
 * Shows the dungeon result screen and sends the player on when they press its button. StartInit
 * reads the DungeonResultSceneDataPack left by the previous scene, copies its score values into
 * fields, and calls Initilaze, which builds a DungeonResultModel from the API result string and
 * fills every panel through UpdateUI. Play then waits 0.1 seconds, reveals the proceed, retry and
 * answer list buttons, and for score dungeons opens DungeonResultScoreWindowAction with the copied
 * scores. Action picks the next route: a friend flow for a helper who is not yet a friend,
 * otherwise the dungeon route.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Transition;
using Battle;

public class DungeonResultAction : CommonUIAction
{
	/*----------------------------------------*/
    // Parameters
	/*----------------------------------------*/

    private DungeonResultModel model;

    /// <summary>
    /// Stays false unless Initilaze gets a positive continue count; with isAllRight it decides
    /// IsMasterClear and which check marks UpdateUI lights.
    /// </summary>
    private bool isContnue;

    private bool isAllRight;

    /// <summary>
    /// prevScore, nowScore, battleScore and scoreResultDic are filled from the scene pack in
    /// StartInit and are only read by SetScoreReward, which forwards them to the score window.
    /// </summary>
    private int prevScore;

    private int nowScore;

    private int battleScore;

    /// <summary>
    /// Comes from model.GetJsonToUserDungeon() and may be null; IsUsedApStone, UpdateUI, UpdateBg
    /// and StartInit check it before reading.
    /// </summary>
    private MasterDungeonModel dungeonModel;

    private Dictionary<int, UniRx.Tuple<int, float, string>> scoreResultDic;

	[Serializable]
	public class DungeonResultView
    {
        public GameObject selection1;
        public GameObject sel1Check1;
        public GameObject sel1Check2;
        public TweenColor sel1Label1Tw;
        public TweenColor sel1Label2Tw;
        public GameObject selection2;
        public GameObject selection3;
        public GameObject button;
        public UIButton retryButton;
        public UIButton answerListBtn;
        public GameObject clearObj;
        public GameObject masterClaerObj;
        public List<UILabel> answerCountList;
        public UILabel rightRate;
        public UILabel dungeonName;
        public UILabel questName;
    }
    [SerializeField] DungeonResultView view = new DungeonResultView();

    [Serializable]
    public class View2
    {
        public UILabel sel1Result;
        public UILabel sel1BonusAdd;
        public UILabel sel1ApValue;
        public UILabel sel1ApMagni;
        public GameObject sel1Nortice;
        public UILabel sel3Result;
        public UILabel sel4Result;
    }
    [SerializeField] View2 view2;

    [Serializable]
    public class View5
    {
        public ButtonDropAction firstClearItem;
        public ButtonDropAction firstMasterClearItem;
        public ButtonDropAction randomItem;
        public GameObject itemNone;
        public UIGrid grid;
    }
    [SerializeField] View5 view5;

    /// <summary>
    /// Percentage that stoneRate turns into a factor: 100 gives 1.0, 150 gives 1.5.
    /// </summary>
    private int stoneRateNum = 100;

    private float stoneRate
    {
        get { return stoneRateNum / 100f; }
    }

    /// <summary>
    /// Does not call base.Awake; it only switches off GameManager.isEnableMissionClear.
    /// </summary>
    protected override void Awake()
    {
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
    }

    /// <summary>
    /// The model and dungeonModel must be set before UpdateUI runs, because SetView2, SetView5 and
    /// the retry setup read them.
    /// </summary>
    private void Initilaze(string data, bool isMulti = false, int continueCount = 0, bool allRight = false, int stone = 100)
    {
        isAllRight = allRight;

        stoneRateNum = stone;

        // A continue count of zero or less leaves isContnue at its current value.
        if (continueCount > 0)
        {
            isContnue = true;
        }

        model = new DungeonResultModel(data);

        // データセット
        dungeonModel = model.GetJsonToUserDungeon();

        UpdateUI();
    }

    /// <summary>
    /// True only for a run with no continues and all answers right; one continue with allRight true
    /// gives false, so UpdateUI shows clearObj instead of masterClaerObj.
    /// </summary>
    private bool IsMasterClear
    {
        get { return !isContnue && isAllRight; }
    }

    /// <summary>
    /// Returns true when the AP the result reports as used is below dungeonModel.ApNumCalc(). For
    /// example, UseAp 5 against 10 gives true. It returns false when dungeonModel is null.
    /// </summary>
    private bool IsUsedApStone()
    {
        if (dungeonModel != null)
        {
            if (model.UseAp < dungeonModel.ApNumCalc())
            {
                return true;
            }
        }

        return false;
    }

    private void UpdateClearContinue()
    {
        view.sel1Check1.SetActive(true);
        view.sel1Label1Tw.enabled = true;
    }

    private void UpdateClearAllPlayerNonDead()
    {
        view.sel1Check2.SetActive(true);
        view.sel1Label2Tw.enabled = true;
    }

    /// <summary>
    /// The two check marks are set independently, while clearObj and masterClaerObj always take
    /// opposite states from IsMasterClear. The proceed button is wired to Action and then hidden,
    /// so it stays hidden until ButtonShow runs after Play.
    /// </summary>
    public void UpdateUI()
    {
        if (!isContnue)
        {
            UpdateClearContinue();
        }

        if (isAllRight)
        {
            UpdateClearAllPlayerNonDead();
        }

        if (view.clearObj != null)
        {
            view.clearObj.SetActive(!IsMasterClear);
        }

        if (view.masterClaerObj != null)
        {
            view.masterClaerObj.SetActive(IsMasterClear);
        }

        // 回答数
        var answerList = GameBattle.AnswerManger.CalcAnswerCountList();

        // conut advances only for non-null labels, so labels [A, null, B] get answerList[0] and
        // answerList[1].
        int conut = 0;
        foreach (UILabel obj in view.answerCountList)
        {
            if (obj == null)
            {
                continue;
            }

            obj.text = answerList[conut].ToString();
            conut++;
        }

        // ダンジョン名
        if (dungeonModel != null)
        {
            if (view.dungeonName != null)
            {
                view.dungeonName.text = dungeonModel.MasterWorld.name;
            }

            if (view.questName != null)
            {
                view.questName.text = dungeonModel.name;
            }
        }

        GameView.UpdateButtonAction(view.button, Action);

        view.button.SetActive(false);

        if (view.retryButton != null)
        {
            // DungeonController sets up the retry button for this dungeonModel; the answer list
            // button is set up on the next line.
            GameCore.instance.LoadC<DungeonController>().SetRetry(view.retryButton, false, dungeonModel);
        }

        GameCore.instance.LoadC<DungeonController>().SetAnswerList(view.answerListBtn, true);

        // View2
        SetView2();

        // View5
        SetView5();

        UpdateBg();
    }

    // パネルの動作開始
    public void Play()
    {
        StartCoroutine(ButtonShow(0.1f));
    }

    /// <summary>
    /// Order: wait, show the proceed button, open the score window (only for score dungeons), then
    /// reveal the retry and answer list buttons if they exist.
    /// </summary>
    IEnumerator ButtonShow(float time)
    {
        yield return new WaitForSeconds(time);
        view.button.SetActive(true);

        // スコア報酬
        SetScoreReward();

        if (view.retryButton != null)
        {
            view.retryButton.gameObject.SetActive(true);
        }
        if (view.answerListBtn != null)
        {
            view.answerListBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves the background unchanged unless both dungeonModel and BgSprite exist; the atlas comes
    /// from the dungeon and the sprite name from GameUIDefine.
    /// </summary>
    public void UpdateBg()
    {
        if (dungeonModel != null)
        {
            if (BgSprite != null)
            {
                BgSprite.atlas = dungeonModel.BgAtlas;
                BgSprite.spriteName = GameUIDefine.BgSpriteKey();
            }
        }
    }

    // アクション
    public void Action()
    {
        var help = BaseGameBattle.UnitManager.GetUnitByHelpers()
            .Find(x => x.userId != UserModel.myUser.userId);
        if (help != null && help.userId > 0 && UserFriendModels.Instance.CheckFriend(help.userId) == false)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>()
                .BattleRoute(help.userId, dungeonModel));
            return;
        }

        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route(dungeonModel));
    }

    /// <summary>
    /// base.StartInit runs first. When the previous scene data is not a DungeonResultSceneDataPack,
    /// the as cast gives null and nothing here is initialised.
    /// </summary>
    protected override void StartInit()
    {
        base.StartInit();

        // 引数が取れれば行うがなければ行わないので共通Scriptでは呼ばない
        DungeonResultSceneDataPack data = Transition.SceneLoader.PreviousSceneData as DungeonResultSceneDataPack;

        if (data != null)
        {
            prevScore = data.PrevScore;
            nowScore = data.NowScore;
            scoreResultDic = data.ScoreResultDic;
            battleScore = data.BattleScore;
            Initilaze(data.ApiResult, data.IsMulti, data.CountinueCount, data.IsAllRight, data.StoneRate);
            // On a first clear, stores the player level from before the battle and the dungeon id
            // under "FIRST_CLEAR_DATA".
            if (model.FirstClear && dungeonModel != null)
            {
                FirstClearData firstClearData = new FirstClearData(data.PreUserLv,
                                                                   dungeonModel.id);
                UserModel.myUser.SetSaveDataTable("FIRST_CLEAR_DATA", firstClearData);
            }
        }
    }

    /// <summary>
    /// Carries the battle result into the result scene. The constructor records whichever scene is
    /// active at that moment as PreviousGameScene, and no additive scenes are reported.
    /// </summary>
    public class DungeonResultSceneDataPack : SceneDataPack
    {
        public DungeonResultSceneDataPack(string result, bool multi, int continueCount, bool isAllRight, int stoneRate, object tips, int resultType,
            int prevScore, int nowScore, Dictionary<int, UniRx.Tuple<int, float, string>> dic, int battleScore, int preUserLv)
        {
            _prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            ApiResult = result;
            IsMulti = multi;
            CountinueCount = continueCount;
            IsAllRight = isAllRight;
            StoneRate = stoneRate;
            Tips = tips;
            ResultType = resultType;
            PrevScore = prevScore;
            NowScore = nowScore;
            ScoreResultDic = dic;
            BattleScore = battleScore;
            PreUserLv = preUserLv;
        }

        private readonly string _prevGameScenes;
        public override string PreviousGameScene { get { return _prevGameScenes; } }
        public override string[] PreviousAdditiveScene { get { return null; } }

        public string ApiResult { get; set; }

        public bool IsMulti { get; set; }

        public int CountinueCount { get; set; }

        public bool IsAllRight { get; set; }

        public int StoneRate { get; set; }

        public object Tips { get; set; }

        public int ResultType { get; set; }

        public int PrevScore { get; set; }

        public int NowScore { get; set; }
        
        public Dictionary<int, UniRx.Tuple<int, float, string>> ScoreResultDic { get; set; }

        public int BattleScore { get; set; }

        public int PreUserLv { get; set; }
    }

    /// <summary>
    /// rate is stoneRateNum / 100. The bonus label is hidden when rate is 1.1 or less: 110 gives
    /// 1.1 and hides it, while 120 gives 1.2 and shows "x1.2" text through the localized format.
    /// The AP magnification label is filled at every rate. The notice shows when IsUsedApStone is
    /// true.
    /// </summary>
    private void SetView2()
    {
        float rate = stoneRate;

        view2.sel1Result.text = model.AddStoneNormal.ToString();

        if (rate <= 1.1f)
        {
            view2.sel1BonusAdd.gameObject.SetActive(false);
        }
        else
        {
            view2.sel1BonusAdd.text =
                CustomString.Formats(Localization.Get("DungeonResult_Selection1_BonusAdd"), rate);
        }

        view2.sel1ApValue.text = model.UseAp.ToString();
        view2.sel1ApMagni.text =
            CustomString.Formats(Localization.Get("DungeonResult_Selection1_ApMagni"), rate);
        view2.sel1Nortice.SetActive(IsUsedApStone());

        view2.sel3Result.text = model.AddStoneFirstClear.ToString();

        view2.sel4Result.text = model.AddTotalStone.ToString();
    }

    /// <summary>
    /// Each of the three slots shows only the first reward of its list and is hidden when that list
    /// is empty. noneFlg stays true unless some slot shows a reward, and a slot that is not
    /// assigned in the inspector never clears it. The grid is repositioned after the slots are
    /// toggled.
    /// </summary>
    private void SetView5()
    {
        bool noneFlg = true;
        List<GameRewardModel> rewards = model.GetFirstClearRewards();
        if (view5.firstClearItem != null)
        {
            if (!CustomList.IsEmpty(rewards))
            {
                view5.firstClearItem.UpdateUI(rewards[0]);
                noneFlg = false;
            }
            else
            {
                view5.firstClearItem.gameObject.SetActive(false);
            }
        }
        rewards = model.GetSClearRewards();
        if (view5.firstMasterClearItem != null)
        {
            if (!CustomList.IsEmpty(rewards))
            {
                view5.firstMasterClearItem.UpdateUI(rewards[0]);
                noneFlg = false;
            }
            else
            {
                view5.firstMasterClearItem.gameObject.SetActive(false);
            }
        }
        rewards = model.GetTreasureRewards();
        if (view5.randomItem != null)
        {
            if (!CustomList.IsEmpty(rewards))
            {
                view5.randomItem.UpdateUI(rewards[0]);
                noneFlg = false;
            }
            else
            {
                view5.randomItem.gameObject.SetActive(false);
            }
        }

        if (view5.itemNone != null)
        {
            view5.itemNone.SetActive(noneFlg);
        }
        if (view5.grid != null)
        {
            view5.grid.Reposition();
        }
    }

    /// <summary>
    /// Returns at once for dungeons that are not score dungeons. Otherwise it fetches reward rows
    /// for this dungeon with type argument 2 between prevScore and the dungeon's Score, then opens
    /// the score window at depth 1000 under GameCore.instance.Main.
    /// </summary>
    private void SetScoreReward()
    {
        if (!dungeonModel.isScore)
            return;

        int maxScore = dungeonModel.Score;
        var list =
            MasterChallengeDungeonRewardModels.Instance.GetDatas(dungeonModel.id,
                                                                 2, prevScore,
                                                                 maxScore);
        DungeonResultScoreWindowAction
            .Create(GameCore.instance.Main, 1000, dungeonModel.id, nowScore, prevScore, maxScore, list, scoreResultDic, battleScore);
    }
}
