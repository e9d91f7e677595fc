/*
 * Co-op top screen with three tabs: quest events, help requests (which also show room search
 * results) and battle history, each filled into one grid one row per frame. selectType holds the
 * current tab; tab toggles and search results set it and call ReloadList, which stops the running
 * fill, clears the grid and starts a new fill. Data refreshes from the co-op controller (reload
 * button, sent help, join error) reload the data first and then rebuild the list. A generation
 * counter lets only the newest of overlapping reloads rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 通信対戦TOP
/// </summary>
public class UICoopTopAction : CommonUIAction
{
    [SerializeField]
    View view;

    /// <summary>
    /// タブ種別
    /// </summary>
    public class TabType
    {
        /// <summary>クエスト</summary>
        public const int Challenge = 1;
        /// <summary>ヘルプ</summary>
        public const int Help = 2;
        /// <summary>履歴</summary>
        public const int History = 3;
        /// <summary>検索</summary>
        public const int Search = 4;
    }

    [Serializable]
    public class View
    {
        public UIGrid grid;
        public UIScrollView scrollView;
        public UILabel noneLabel;
        public UIToggle tab1;
        public UIToggle tab2;
        public UIToggle tab3;
        public UILabel bttomLabel;
        public UIButton bottomSearchBtn;
        public UIButton reloadBtn;
    }

    /// <summary>遷移元関連のシーンデータ</summary>
    public class CoopToptSceneDataPack : Transition.SceneDataPack
    {
        /// <summary>遷移元のゲームシーン</summary>
        private readonly string _prevGameScenes;

        /// <summary>
        /// Records the scene active when the pack is built, so it must be created before leaving
        /// that scene; type chooses the tab opened on arrival.
        /// </summary>
        public CoopToptSceneDataPack(int type)
        {
            _prevGameScenes = SceneManager.GetActiveScene().name;
            Type = type;
        }

        /// <summary>タブタイプ</summary>
        public int Type { get; set; }

        /// <summary>遷移元ゲームシーン取得</summary>
        public override string PreviousGameScene
        {
            get { return _prevGameScenes; }
        }

        /// <summary>遷移前シーンの加算シーン取得</summary>
        public override string[] PreviousAdditiveScene
        {
            get { return null; }
        }
    }

    /// <summary>現在のタブ</summary>
    private int selectType = TabType.Challenge;

    /// <summary>リスト生成中のコルーチン</summary>
    private Coroutine listCoroutine;

    /// <summary>リスト更新の世代番号</summary>
    private int reloadGeneration;

    /// <summary>リスト生成中のコルーチンを停止</summary>
    private void StopListCoroutine()
    {
        if (listCoroutine != null)
        {
            StopCoroutine(listCoroutine);
            listCoroutine = null;
        }
    }

    /// <summary>イベントクエスト一覧</summary>
    private List<CoopMasterEventModel> _coopMasterEventList;

    /// <summary>イベントクエスト一覧</summary>
    public List<CoopMasterEventModel> coopMasterEventList
    {
        get
        {
            // The event list is read once, on first access, and that same list is returned
            // afterwards.
            if (_coopMasterEventList == null)
            {
                _coopMasterEventList = CoopMasterEventModels.Instance.ShowEvent;
            }
            return _coopMasterEventList;
        }
    }

    // 受信したゲームヘルプ
    public List<CoopHelpModel> coopGameHelp
    {
        get { return CoopHelpModels.Instance.ShowList(); }
    }

    /// <summary>対戦履歴のリスト</summary>
    public List<CoopHistoryModel> coopGameHistory
    {
        get { return CoopHistoryModels.Instance.ShowList(); }
    }

    /// <summary>検索のヘルプリスト</summary>
    private List<CoopHelpModel> searchCoopGameHelpList = new List<CoopHelpModel>();

    /// <summary>父クラスのStartからの処理の最初て゜呼ばれる.</summary>
    protected override void StartInit()
    {
        base.StartInit();
        // When the previous scene passed this pack, its Type picks the first tab; otherwise the
        // Challenge tab is used.
        var sceneData = Transition.SceneLoader.PreviousSceneData as CoopToptSceneDataPack;
        if (sceneData != null)
        {
            selectType = sceneData.Type;
        }

        // 選択シリアルリセット
        HelperUnitModels.Instance.SelectHelper = -1;

        UpdateUI();

        if (view.reloadBtn != null)
        {
            GameView.UpdateButtonAction(view.reloadBtn.gameObject, () =>
            {
                // Co-op data is reloaded first and the list rebuilt only after that coroutine
                // completes; AddTo ends the subscription when this GameObject is destroyed.
                Observable.FromCoroutine(() => GameCore.instance.LoadC<CoopController>().DataLoad()).Subscribe(_ =>
                {
                    this.StartCoroutine(ReloadList());
                }).AddTo(gameObject);
            });
        }
    }

    /// <summary>UIの更新</summary>
    public void UpdateUI()
    {
        // The first fill starts directly without clearing the grid; later rebuilds go through
        // ReloadList.
        listCoroutine = StartCoroutine(CorSelectList(selectType));
        UpdateTab();
        UpdateButtons();
        UpdateBg();
        // With a maximum entry count above 0 the label shows the same-time limit, the user's total
        // entries and the maximum; otherwise only the same-time limit.
        if (view.bttomLabel != null)
        {
            // 同時クエスト数を取得.
            if (MasterDefineModel.GetCoopMaxBattleEntryCount() > 0)
            {
                // "同時に%d個(EX:5個)まで挑戦できるクエストです。\nクエスト回数　%3\/%4（EX:1/5個）"
                view.bttomLabel.text = CustomString.Formats(Localization.Get("CoopList_DetailWindow_Label1", true),
                                       new object[] { MasterDefineModel.GetSameTimeCoopBattleCount(), UserModel.myUser.CoopUserStatus.AllEntryCount,
                                       MasterDefineModel.GetCoopMaxBattleEntryCount() });
            }
            else
            {
                // "同時に%d個(EX:5個)まで挑戦できるクエストです。"
                view.bttomLabel.text = CustomString.Formats(Localization.Get("CoopList_DetailWindow_Label1_1", true),
                                       new object[] { MasterDefineModel.GetSameTimeCoopBattleCount() });
            }
        }

        // A room search result replaces the search list with the items under game_help2 and
        // switches to the Search tab, which shows under the help toggle.
        GameCore.instance.LoadC<CoopController>().OnSearchRoom.AsObservable().Subscribe(json =>
        {
            List<CoopHelpModel> list = new List<CoopHelpModel>();
            foreach (var pObj in json.GetList("game_help2"))
            {
                CoopHelpModel model = new CoopHelpModel(pObj);
                list.Add(model);
            }
            searchCoopGameHelpList = list;

            ActionButton(TabType.Search);
        }).AddTo(gameObject);

        // Sent help and join errors both reload co-op data before rebuilding the current tab's
        // list.
        GameCore.instance.LoadC<CoopController>().OnSendHelp.AsObservable().Subscribe(_ =>
        {
            Observable.FromCoroutine(() => GameCore.instance.LoadC<CoopController>().DataLoad()).Subscribe(__ =>
            {
                this.StartCoroutine(ReloadList());
            }).AddTo(gameObject);
        }).AddTo(gameObject);

        GameCore.instance.LoadC<CoopController>().OnJoinError.AsObservable().Subscribe(_ =>
        {
            Observable.FromCoroutine(() => GameCore.instance.LoadC<CoopController>().DataLoad()).Subscribe(__ =>
            {
                this.StartCoroutine(ReloadList());
            }).AddTo(gameObject);
        }).AddTo(gameObject);
    }

    /// <summary>背景の更新</summary>
    public void UpdateBg()
    {
        if (BgSprite != null)
        {
            BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgCoopAtlasKey);
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }

    /// <summary>ボタンの更新</summary>
    public void UpdateButtons()
    {
        if (view.bottomSearchBtn != null)
        {
            GameView.UpdateButtonAction(view.bottomSearchBtn.gameObject, () =>
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().CoopSearchWindow());
            });
        }

        // Toggle handlers are attached 0.1 seconds later, so toggle changes made by UpdateTab
        // before then do not call ActionButton; UpdateTab runs again once they are attached.
        Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ =>
        {
            if (view.tab1 != null)
            {
                EventDelegate.Add(view.tab1.onChange, () =>
                {
                    // onChange also fires when a toggle turns off, so only the toggle turning on
                    // switches tabs and plays the sound.
                    if (view.tab1.value)
                    {
                        ActionButton(TabType.Challenge);
                        SoundManager.Instance.PlaySE(SoundSE.Boost, false);
                    }
                });
            }

            if (view.tab2 != null)
            {
                EventDelegate.Add(view.tab2.onChange, () =>
                {
                    if (view.tab2.value)
                    {
                        ActionButton(TabType.Help);
                        SoundManager.Instance.PlaySE(SoundSE.Boost, false);
                    }
                });
            }

            if (view.tab3 != null)
            {
                EventDelegate.Add(view.tab3.onChange, () =>
                {
                    if (view.tab3.value)
                    {
                        ActionButton(TabType.History);
                        SoundManager.Instance.PlaySE(SoundSE.Boost, false);
                    }
                });
            }
            UpdateTab();
        }).AddTo(gameObject);
    }

    /// <summary>右上のカウント表示</summary>
    /// <param name="button">ボタンオブジェクト</param>
    /// <param name="type">更新する種類</param>
    private void SetShowButtonCount(GameObject button, int type)
    {
        // ボタンの子供からオブジェクトを取得
        var obj = button.FindChild("Count");

        // Badges show only for History, Search or Help with at least one item; any other type,
        // including Challenge, keeps num at 0 and hides the badge.
        var num = 0;
        if (obj != null)
        {
            if (type == TabType.History)
            {
                num = coopGameHistory.Count;
            }
            else if (type == TabType.Search)
            {
                num = searchCoopGameHelpList.Count;
            }
            else if (type == TabType.Help)
            {
                num = coopGameHelp.Count;
            }

            if (num > 0)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>リロード時にリスト更新を行う</summary>
    /// <param name="param">選択先のボタン</param>
    private void ActionButton(int param)
    {
        selectType = param;

        StartCoroutine(ReloadList());
    }

    /// <summary>リスト更新処理</summary>
    private IEnumerator ReloadList()
    {
        // Each call takes a new generation; after the one-frame wait an older call sees a larger
        // counter and stops, so with generations 1 and 2 started in one frame only 2 rebuilds and
        // re-enables clicks.
        int generation = ++reloadGeneration;
        GameCore.instance.ActiveClick(false);
        // The running fill is stopped and the grid emptied before the wait, so rows from the old
        // tab are not added to the new list.
        StopListCoroutine();
        if (view.grid != null)
        {
            view.grid.gameObject.AllClearChildImmediate();
        }
        yield return null;
        if (generation != reloadGeneration)
        {
            yield break;
        }

        listCoroutine = StartCoroutine(CorSelectList(selectType));
        UpdateTab();
        yield return null;

        // The scroll view is reset one frame after the new fill starts, while rows may still be
        // arriving one per frame.
        if (view.scrollView != null)
        {
            view.scrollView.ResetPosition();
        }
        GameCore.instance.ActiveClick(true);
    }

    /// <summary>リロード時にリスト更新を行う</summary>
    private void UpdateTab()
    {
        view.tab1.Set(selectType == TabType.Challenge);
        // Help and Search share the second toggle, and its badge counts the received help list,
        // not the search results.
        view.tab2.Set(selectType == TabType.Help || selectType == TabType.Search);
        view.tab3.Set(selectType == TabType.History);
        SetShowButtonCount(view.tab1.gameObject, TabType.Challenge);
        SetShowButtonCount(view.tab2.gameObject, TabType.Help);
        SetShowButtonCount(view.tab3.gameObject, TabType.History);

        if (view.reloadBtn != null)
        {
            // Reload is enabled only on the Help and History tabs; Challenge and Search disable
            // it.
            view.reloadBtn.isEnabled = (selectType == TabType.Help || selectType == TabType.History);
        }
    }

    /// <summary>リストの表示選択</summary>
    /// <returns>null</returns>
    /// <param name="type">選択タイプ</param>
    private IEnumerator CorSelectList(int type)
    {
        UIGrid grid = view.grid;
        var parent = view.grid.gameObject;

        switch (type)
        {
            case TabType.Challenge:
                // Each branch copies its source list, so rows come from the items present when the
                // fill began even while it yields between rows.
                var challenge_list = new List<CoopMasterEventModel>(coopMasterEventList);
                if (view.noneLabel != null)
                {
                    view.noneLabel.text = Localization.Get("CoopList_MainPanel_NoneText_Challenge", true);
                    // The empty-list label takes the branch's text and shows only when that list
                    // has no items.
                    view.noneLabel.gameObject.SetActive(challenge_list.IsEmpty());
                }
                foreach (var coop in challenge_list)
                {
                    CoopButton1Action.Create(parent, coop);
                    // One button is created and the grid repositioned per frame, so 30 items take
                    // 30 frames to fill.
                    grid.Reposition();
                    yield return null;
                }
                break;
            case TabType.Help:
            case TabType.Search:

                var help_list = new List<CoopHelpModel>();
                // Search shows the last room search results and Help the received help list; both
                // use the same row button and empty text.
                if (type == TabType.Search)
                {
                    help_list.AddRange(searchCoopGameHelpList);
                }
                else
                {
                    help_list.AddRange(coopGameHelp);
                }
                if (view.noneLabel != null)
                {
                    view.noneLabel.text = Localization.Get("CoopList_MainPanel_NoneText_Search", true);
                    view.noneLabel.gameObject.SetActive(help_list.IsEmpty());
                }
                foreach (var coop in help_list)
                {
                    CoopButton2Action.Create(parent, coop);
                    grid.Reposition();
                    yield return null;
                }
                break;
            case TabType.History:
                var history_list = new List<CoopHistoryModel>(coopGameHistory);
                if (view.noneLabel != null)
                {
                    view.noneLabel.text = Localization.Get("CoopList_MainPanel_NoneText", true);
                    view.noneLabel.gameObject.SetActive(history_list.IsEmpty());
                }
                foreach (var coop in history_list)
                {
                    CoopButton3Action.Create(parent, coop);
                    grid.Reposition();
                    yield return null;
                }
                break;
        }
        yield return null;
    }

    /// <summary>ヘッダー名を指定</summary>
    /// <returns>ヘッダー名</returns>
    public override string GetTitleName()
    {
        return Localization.Get("CoopTop_CoopHeader_Title", true);
    }

    /// <summary>フッターの表示</summary>
    public override int GetFooterType()
    {
        return FooterType.Quest;
    }
}
