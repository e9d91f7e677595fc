/*
 * Fills the quest result screen from a QuestResultModel: player rank and experience, experience
 * gauges for up to four units, dropped items, dropped units, gold and the background. Initilize
 * stores the model, copies its fields through Init and builds every panel through UpdateUI. The
 * result panels and the next button are activated only after Play sets a flag, which
 * ExecuteWaitDropUnit checks each frame. The unit gauge coroutines are kept so that ActionEnd can
 * stop them before it either ends the dungeon or returns to its lobby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Battle;
/// <summary>
/// クエスト結果画面
/// </summary>
public class QuestResultAction : CommonUIAction
{
    [SerializeField] View1 view1;

    [SerializeField] View4 view4;

    [SerializeField] View5 view5;


    [Serializable]
    public class View1
    {
        public GameObject baseObj;
        public UILabel rankNum;
        public UILabel expNum;
        public UISlider expSlider;
        public UILabel detail;
        public UILabel value;
    }

    [Serializable]
    public class View4
    {
        public GameObject baseObj;
        public UILabel noneLabel;
        public UIGrid grid;
        public UILabel dropNum;
        public UIScrollView scrollView;
    }

    [Serializable]
    public class View5
    {
        public GameObject baseObj;
        public UIGrid grid;
        public GameObject noneLabel;
        public GameObject window;
        public UILabel dropNum;
        public UIScrollView scrollView;
    }

    [Serializable]
    public class UnitExpView
    {
        public UILabel value;
        public List<GameObject> unitsPos;
        public List<ResultUnitDollAction> resultUnitList;
        public List<UISlider> unitsExp;
        public List<GameObject> unitsLevelup;
    }

    [SerializeField] UnitExpView unitExpView;

    /// <summary>
    /// Init fills this from the result model; if that value is null, the first read falls back to
    /// the quest manager's current dungeon and caches it.
    /// </summary>
    MasterDungeonModel _masterDungeon;
    private MasterDungeonModel masterDungeon {
        get {
            if(_masterDungeon == null) {
                _masterDungeon = GameBattle.QuestManager.MasterDungeon;
            }
            return _masterDungeon;
        }
    }

    int beforeUserRank = -1;

    string items = string.Empty;

    List<GameBattleUnit> expUnits = new List<GameBattleUnit>();

    int addExp = 0;
    int addUnitExp =0;

    List<int> addUserUnitId = null;

    /// <summary>
    /// Set only by Play; ExecuteWaitDropUnit waits on it before revealing the panels and the next
    /// button.
    /// </summary>
    bool isAction1End = false;

    int resultType = 0;

    QuestResultModel questResultModel;

    [SerializeField] float waitTime = 0.5f;

    /// <summary>
    /// Shared by all unit gauges, so at most one level-up voice plays per screen; it stays false
    /// when PlayVoice reports no playback, letting a later unit try.
    /// </summary>
    bool isPlayVoice = false;

    [SerializeField] View6 view6;

    [Serializable]
    public class View6{
        public GameObject baseObj;
        public UILabel goldNum;
   }

    /// <summary>
    /// Holds the gauge coroutines started by UpdateUnitForUnit so that ActionEnd can stop them when
    /// leaving the screen.
    /// </summary>
    List<Coroutine> stackCoroutine = new List<Coroutine>();

    /// <summary>
    /// Turns off GameManager's isEnableMissionClear when the screen is created; skipped when no
    /// GameManager instance exists.
    /// </summary>
    protected override void Awake()
    {
        if (GameManager.Instance != null) {
            GameManager.Instance.isEnableMissionClear = false;
        }
    }

    /// <summary>
    /// Call this rather than Init and UpdateUI on their own: UpdateGold reads questResultModel,
    /// which only this method assigns.
    /// </summary>
    public void Initilize(QuestResultModel data)
    {
        questResultModel = data;
        Init(questResultModel);
        UpdateUI();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="questResult">Quest result.</param>
    public void Init(QuestResultModel questResult)
    {
        items = questResult.Items;
        expUnits = questResult.ExpUnits;
        beforeUserRank = questResult.BeforeUserRank;
        addExp = questResult.AddExp;
        addUnitExp = questResult.AddUnitExp;
        addUserUnitId = questResult.AddUserUnitIds;
        _masterDungeon = questResult.MasterDungeon;
        resultType = questResult.ResultType;
    }


    public void UpdateUI()
    {

        UpdateRank();
        UpdateDropItem();
        UpdateUnitExp();

        UpdateBg();

        // Started before the drop units are built; it waits at least one frame, then until Play is
        // called.
        StartCoroutine(ExecuteWaitDropUnit());
        UpdateDropUnit();
        UpdateGold();

        GameView.UpdateButtonAction(ButtonNext2, () => { ActionEnd();  }, 1);

        GameBattle.AnswerManger.LogShowAnswerData();
    }


    /// <summary>
    /// 背景の更新.
    /// </summary>
    public void UpdateBg()
    {
        if (masterDungeon != null) {
            BgSprite.atlas = masterDungeon.BgAtlas;
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }

    private void UpdateRank()
    {
        var isUpdate = false;
        var rankLabel = view1.rankNum;
        if (rankLabel != null) {
            // An unchanged rank shows one number. A change shows both ranks with the new one in
            // NGUI color markup, for example 5 and 7 give "5→[FFFF00]7[-]", and flags a level-up
            // for the sound in CorRankup.
            if (beforeUserRank == UserModel.myUser.level) {
                rankLabel.text = beforeUserRank.ToString();
            } else {
                rankLabel.text = string.Format("{0}→[FFFF00]{1}[-]", beforeUserRank, UserModel.myUser.level);
                isUpdate = true;
            }
        }

        var masterLevel = MasterLevelModels.Instance.GetNowLevelStatus(UserModel.myUser.level);
        var masterLevelOld = MasterLevelModels.Instance.GetNowLevelStatus(beforeUserRank);

        // Remaining experience is the need for the current level minus current exp (need 200 and
        // exp 150 show 50). The localized label comes first because the format places argument 1
        // before argument 0.
        view1.expNum.text = CustomString.Formats("{1}{0}", MasterLevelModels.Instance.GetNeedExp(UserModel.myUser.level) - UserModel.myUser.exp, Localization.Get("BattleEnemyUnit_Status_TurnLabel"));
        GameView.UpdateSlider(view1.expSlider, UserModel.myUser.exp, MasterLevelModels.Instance.GetNeedExp(UserModel.myUser.level));
        view1.value.text = string.Format("+ {0}", addExp);

        view1.detail.text = string.Empty;
        StartCoroutine(CorRankup(masterLevelOld, masterLevel, isUpdate));

        var rankTitleObj = CustomGameObject.FindChild(view1.baseObj, "RankTitle");
        rankTitleObj.transform.localPosition = new Vector3(-243,-58.13f,0);
    }

    private IEnumerator CorRankup(MasterLevelModel beforeLevel, MasterLevelModel afterLevel, bool isLevelup)
    {
        // The wait runs in real time, so Time.timeScale does not affect it.
        yield return new WaitForSecondsRealtime(0.48f);

        if (isLevelup) {
            SoundManager.Instance.PlaySE(478);
        }

        var text = new List<string>();

        // Adds one line for each limit that grew between the old and new level: unit count, then
        // item count, then friend count. If none grew, the detail stays empty.
        if(beforeLevel.unitCount < afterLevel.unitCount) {
            text.Add(CustomString.Formats(Localization.Get("BattleResult_Selection1_Detail_Unit"), afterLevel.unitCount));
        }

        if (beforeLevel.itemCount < afterLevel.itemCount) {
            text.Add(CustomString.Formats(Localization.Get("BattleResult_Selection1_Detail_Item"), afterLevel.itemCount));
        }

        if (beforeLevel.friendCount < afterLevel.friendCount) {
            text.Add(CustomString.Formats(Localization.Get("BattleResult_Selection1_Detail_Friend"), afterLevel.friendCount));
        }

        view1.detail.text = string.Join("\n", text.ToArray());
    }

    /// <summary>
    /// 討伐ユニット経験値加算
    /// </summary>
    private void UpdateUnitExp()
    {
        // unitsPos and unitsLevelup are indexed for all four slots, so each needs at least four
        // entries.
        unitExpView.value.text = string.Format("+ {0}", addUnitExp);
        UpdateUnitInfo(1);
        UpdateUnitInfo(2);
        UpdateUnitInfo(3);
        UpdateUnitInfo(4);
    }

    /// <summary>
    /// index情報のUpdate
    /// </summary>
    private void UpdateUnitInfo(int index)
    {
        // Index is 1-based; the level-up badge is reset before the slot is either hidden (no unit
        // at that index, or a null unit) or filled.
        var pos = unitExpView.unitsPos[index - 1];
        unitExpView.unitsLevelup[index - 1].SetActive(false);
        if (expUnits.Count < index) {
            pos.SetActive(false);
            return;
        }
        var unit = expUnits[index - 1];
        if (unit == null) {
            pos.SetActive(false);
            return;
        }

        // An existing doll at this index is reloaded with the unit; if there is none, a new one is
        // created under the slot and appended.
        var act = unitExpView.resultUnitList.GetAt(index - 1);
        if (act == null) {
            act = ResultUnitDollAction.Create(pos, unit);
            unitExpView.resultUnitList.Add(act);
        } else {
            act.Load(unit);
        }

        UpdateUnitForUnit(pos, unit, act, index);
    }

    /// <summary>
    /// ユニットの情報をUpdateする
    /// </summary>
    private void UpdateUnitForUnit(GameObject unitPos, GameBattleUnit unit, ResultUnitDollAction act, int index)
    {
        var userUnit = UserUnitModel.FindId(unit.masterId);

        UISlider targetSlider = unitExpView.unitsExp[index - 1];

        // The gauge maximum is the experience needed for the unit's next level at its rarity; if
        // the table has no such row, the gauge is set to 0 of 1 and not animated.
        var lv = MasterLevelUnitModels.Instance.Find(x => x.level == unit.unitLv + 1 && x.rare == userUnit.rare);

        if (lv != null) {
            GameView.UpdateSlider(targetSlider, unit.unitBeforeExp, lv.needExp);
            stackCoroutine.Add(StartCoroutine(CorutineUnitExpGage(unit, lv, unitPos, userUnit, act, index)));
        } else {
            GameView.UpdateSlider(targetSlider, 0, 1);
        }
    }

    private IEnumerator CorutineUnitExpGage(GameBattleUnit unit, MasterLevelUnitModel lv, GameObject unitPos, UserUnitModel userUnit, ResultUnitDollAction act, int index)
    {
        if (lv == null) yield break;

        while (GameCore.instance.IsFade()) {
            yield return null;
        }

        //経験値が加算されない場合はエフェクトを出さない
        if (unit.unitBeforeExp == userUnit.exp && unit.unitLv == userUnit.lv) {
            yield break;
        }

        yield return new WaitForSecondsRealtime(0.2f);
        UISlider slider = unitExpView.unitsExp[index - 1];

        // The gauge runs from the pre-quest exp toward that value plus the shared unit exp gain;
        // for example, 80 plus 50 targets 130.
        int targetExp = unit.unitBeforeExp + addUnitExp;
        int nowExp = unit.unitBeforeExp;

        bool isLevelUp = false;
        float velocity = 0;

        float nowExpf = nowExp;
        float targetExpf = targetExp;

        while (true) {
            // SmoothDamp approaches the target without quite reaching it, so rounding up lets
            // nowExp reach the integer target and end the loop.
            nowExpf = Mathf.SmoothDamp(nowExpf, targetExpf, ref velocity, 0.1f);
            nowExp = Mathf.CeilToInt(nowExpf);

            GameView.UpdateSlider(slider, nowExp, lv.needExp);

            // A full gauge ends the animation as a level-up even if gain remains; with a need of
            // 100 in the example above, the loop stops near 100 rather than 130.
            if (slider.value >= 1) {
                isLevelUp = true;
                break;
            }

            if (nowExp >= targetExp) {
                break;
            }

            yield return null;
        }

        if (isLevelUp == true) {
            unitExpView.unitsLevelup[index - 1].SetActive(true);

            //レベルアップ時の処理
            var nowLv = userUnit.lv;

            // After a level-up, the gauge shows the unit's current exp against the need of the
            // next level, or of the current level when no next row exists. The displayed level
            // comes from the user unit.
            var find= MasterLevelUnitModels.Instance.Find(x => x.level == nowLv + 1 && x.rare == userUnit.rare);
            if (find == null) {
                find= MasterLevelUnitModels.Instance.Find(x => x.level == nowLv && x.rare == userUnit.rare); 
            }
            lv = find;

            GameView.UpdateSlider(slider, userUnit.exp, lv.needExp);
            act.UpdateUILv(nowLv);
            SoundManager.Instance.PlaySE(204);
            if (!isPlayVoice) {
                isPlayVoice = MasterUnitVoiceModels.Instance.PlayVoice(unit.masterUnitId, MasterUnitVoice.VoiceID.LevelUp);
            }
        }
    }

    /// <summary>
    /// ドロップアイテムの更新
    /// </summary>
    private void UpdateDropItem()
    {
        var gobj = view5.grid.gameObject;

        // Entries are split on commas and underscores, and "0:0" entries are dropped; for example,
        // "12:3,0:0_5:1" keeps "12:3" and "5:1", so the count shows 2.
        var items = this.items.Split(',', '_');

        var dropItems = new List<string>();

        foreach (var item in items) {
            if (item != "0:0") {
                dropItems.Add(item);
            }
        }

        view5.dropNum.text = dropItems.Count.ToString();

        // ドロップアイテムが無い時の処理
        if (dropItems.IsEmpty()) {
            view5.noneLabel.SetActive(true);
            gobj.SetActive(false);
            return;
        }

        view5.noneLabel.SetActive(false);
        gobj.SetActive(true);

        // Previous item buttons are removed before the new ones are created; the scroll view and
        // grid are reset once all buttons exist.
        NGUITools.DestroyChildren(gobj.transform);
        var count = CustomGameObject.GetChildCount(gobj);

        for (int ii = 0; ii < dropItems.Count; ++ii) {
            ButtonDropAction.CreateQuestResult(gobj, dropItems[ii]);
        }

        view5.scrollView.ResetPosition();
        view5.grid.Reposition();
    }

    /// <summary>
    /// ドロップユニット
    /// </summary>
    public void UpdateDropUnit()
    {
        var list = addUserUnitId;
        // With no dropped units, only the count is set to 0; the none label keeps whatever state
        // the prefab gives it.
        if (list == null || list.Count < 1) {
            view4.dropNum.text = "0".ToString();
            return;
        }
        view4.noneLabel.gameObject.SetActive(false);

        var grid = view4.grid;
        var gobj = grid.gameObject;

        for (int ii = 0; ii < list.Count; ++ii) {
            var dollobj = DefaultDollAction.CreateNonPartyLabel(gobj, list[ii]);
            var defAction = dollobj.GetComponent<DefaultDollAction>();
            defAction.OnDragScrollView();
        }

        grid.Reposition();
        view4.dropNum.text = list.Count.ToString();
    }

    public void ActionEnd()
    {
        foreach (var item in stackCoroutine) {
            StopCoroutine(item);
        }

        // If the current section number exceeds the section count, the dungeon ends with the
        // result type and previous rank; otherwise play returns to the lobby.
        if (GameBattle.QuestManager.NowSection > GameBattle.QuestManager.SectionCount) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End(resultType, beforeUserRank));
        } else {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
        }
    }

    public void Play()
    {
        isAction1End = true;
    }

    public IEnumerator ExecuteWaitDropUnit()
    {
        yield return null;
        // After Play, the three panels appear together, and the next button follows after waitTime
        // real-time seconds.
        while (!isAction1End) {
            yield return null;
        }

        view4.baseObj.SetActive(true);
        view5.baseObj.SetActive(true);
        view1.baseObj.SetActive(true);
        yield return new WaitForSecondsRealtime(waitTime);

        ButtonNext2.SetActive(true);
    }

    GameObject ButtonNext2 { get { return CustomGameObject.FindChild(MainPanel, "Button2"); } }

    void UpdateGold()
    {
        view6.goldNum.text = questResultModel.DropTotalMoney.ToString();
    }
}
