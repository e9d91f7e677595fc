/*
 * Lists the rewards of a selectable gacha and lets the player pick one to draw for. The previous
 * scene passes the rewards and gacha id in a GachaSelectListSceneDataPack. StartInit reads them,
 * looks up the gacha definition and builds one icon per reward in the scroll grid. A tap confirms
 * and starts a single draw for the chosen goods id, and a long press opens unit or item detail.
 * Closing empties the shared GachaGoodsModels list, and back returns to the gacha top.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 選択ガチャの報酬リスト
/// </summary>
public class GachaSelectListAction : UnitCommonAction
{
    /// <summary>
    /// 選んだガチャIDの受け渡しに使用するデータ構造
    /// </summary>
    public class GachaSelectListSceneDataPack : Transition.SceneDataPack
    {
        private readonly string _prevGameScenes;

        public GachaSelectListSceneDataPack(
            List<GachaGoodsModel> rewards = null,
			int gachaId = 0)
        {
            // Captures the active scene name when the pack is built, so PreviousGameScene names
            // the scene that created it.
            _prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

            Rewards = rewards;
            GachaId = gachaId;
        }

        public List<GachaGoodsModel> Rewards { get; set; }
            
        public int GachaId { get; set; }

        public override string PreviousGameScene
        {
            get { return _prevGameScenes; }
        }

        /// <summary>
        /// No additive scenes are recorded for the return trip.
        /// </summary>
        public override string[] PreviousAdditiveScene
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
        // Does not call base.Awake; it only turns off mission-clear handling on GameManager.
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
    }

    private int gachaId;
    private InfoGachaModel infoGacha;

    /// <summary>
    /// リワードリスト
    /// </summary>
    private List<GachaGoodsModel> rewardList = new List<GachaGoodsModel>();

    /// <summary>
    /// 戻るのに必須
    /// </summary>
    public GachaSelectListAction()
    {
        // Set in the constructor so the header back action exists before StartInit runs.
        this.onHeaderBacked = this.ActionBack;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void StartInit()
    {
        base.StartInit();

        var dataPack = Transition.SceneLoader.PreviousSceneData as GachaSelectListSceneDataPack;
        // Without a pack of this type, rewardList stays the empty list and gachaId stays 0.
        if (dataPack != null)
        {
            this.rewardList = dataPack.Rewards;
            this.gachaId = dataPack.GachaId;
        }

        // If no gacha matches, infoGacha is null and UpdateList leaves the cost out of the detail
        // text.
        infoGacha = InfoGachaModels.Instance.Find(x => x.id == gachaId);

        // UIを弄ろ
        this.UpdateUI();
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public override void Close()
    {
        // The base close runs first, and then the shared goods list is emptied.
        base.Close();

        // リスト初期化
        GachaGoodsModels.Instance.Clear();
    }

    /// <summary>
    /// UIを弄る
    /// </summary>
    public void UpdateUI()
    {
        //背景
        UpdateBg();

        //リスト
        UpdateList();
        SettingScroll();
    }

    /// <summary>
    /// UIの背景を弄る
    /// </summary>
    private void UpdateBg()
    {
    }

    /// <summary>
    /// 戻る系
    /// </summary>
    public void ActionBack()
    {
		// Same return path as the result screen: the saved PREV_GACHA_UI_TYPE, or 0 when none is
		// saved.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaTopUI(UserModel.myUser.GetSaveDataTable<int>("PREV_GACHA_UI_TYPE", 0)));
    }
    //////////////////
    //Gacha List
    //////////////////

    /// <summary>
    /// リストを弄る
    /// </summary>
    override public void UpdateList()
    {
        UIGrid Grid = this.ScrollGrid;

        foreach (var r in this.rewardList)
        {
            // One icon per reward is added under the grid, with dragging switched on for each
            // icon.
            var iconAction = ItemIconAction.Create(Grid.gameObject, r.Reward, true);
            iconAction.EnableDrag(true);
            var ggm = r;

            // The confirmation text is built once per reward at list time: the single-cost warning
            // (empty without a gacha) followed by the reward's own line.
            var detail = infoGacha != null ? infoGacha.WarningSingleDetail(infoGacha.ConsumeSingle) : string.Empty;
            detail += CustomString.Formats(Localization.Get("Warning_SelectGachaConfirmDetail"), ggm.Reward.DisplayName);

            iconAction.SetButtonAction((_) =>
            {
                WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), detail, () =>
                {
                    // Without a gacha definition, OK closes the dialog without drawing.
                    if (infoGacha != null)
                    {
                        // Always a single draw; the chosen goods id takes the slot that the result
                        // screen fills with -1.
                        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ExecuteStart(infoGacha.id,
                            1, infoGacha.type, ggm.InfoGachaGoodsId, false));
                    }
                },
                () =>
                {
                    // 何もしなくてよい
                }, 1000);
            });
            iconAction.SetLongButtonAction((_) =>
            {
                // 教師貰える奴は教師だけ
                MasterUnitModel unit = ggm.Reward.Unit;
                // The unit and item checks are independent, so a reward carrying both would open
                // both details.
                if (unit != null)
                {
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().Detail(unit, 1000));
                }

                // アイテム貰える奴はアイテムだけ
                MasterItemModel item = ggm.Reward.Item;
                if (item != null)
                {
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(item, 1205));
                }
            });
        }

        // 並び直す
        if (Grid != null)
        {
            // Lays out all icons once they have been added.
            Grid.Reposition();
        }
    }

    /// <summary>
    /// ヘッダのカウント表示はここでは使わないので空にする
    /// </summary>
    protected override void UpdateCount()
    {
        // Requires a child named "Count" under the header; its text is cleared.
        CustomGameObject.FindChild(this.Header, "Count").GetComponent<UILabel>().text = string.Empty;
    }

    /////////////
    // Public
    /////////////

    /// <summary>
    /// ヘッダのタイトルを返す
    /// </summary>
    /// <returns>The name.</returns>
    override public string GetTitleName()
    {
        return Localization.Get("GachaSelectList_Header_Title");
    }

    /// <summary>
    /// ここはいつもfalse
    /// </summary>
    public override bool IsHeaderSortShow()
    {
        // The sort control is never shown on this list.
        return false;
    }

    // フッター4
    public override int GetFooterType()
    {
        return FooterType.Gacha;
    }
}
