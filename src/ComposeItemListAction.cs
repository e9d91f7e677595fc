/*
 * Shows the compose-item list for one town and keeps it current. A data pack carried across the
 * scene change supplies the town id, and StartInit copies it into masterTownId before anything
 * reads Shop, GoodsList or the row buttons. The first build runs in the CorCreateList coroutine,
 * which adds one row per frame to scrollObjList. After that, the compose-executed and
 * equipment-removed events call SubUpdateList, which reuses rows by position, appends rows only
 * when needed and hides any leftovers. Each row's button opens TownController's shop confirmation
 * for its goods.
 */
using Transition;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 調合リスト画面のActionクラス
/// </summary>
public class ComposeItemListAction : CommonUIAction
{
    /// <summary>
    /// 調合リスト画面用のシーンデータパック
    /// </summary>
    public class ComposeItemListSceneDataPack : SceneDataPack
    {
        /// <summary>
        /// 直前のゲームシーン
        /// </summary>
        private readonly string _prevGameScenes;

        public ComposeItemListSceneDataPack(int masterTownId)
        {
            // The active scene's name is captured when the pack is built, so the pack has to be
            // created while the scene being left is still active. PreviousGameScene returns this
            // captured name.
            _prevGameScenes = SceneManager.GetActiveScene().name;
            MasterTownId = masterTownId;
        }

        /// <summary>
        /// マスタータウンID
        /// </summary>
        public int MasterTownId { get; set; }

        /// <summary>
        /// 直前のゲームシーン名
        /// </summary>
        public override string PreviousGameScene
        {
            get { return _prevGameScenes; }
        }

        /// <summary>
        /// 直前の追加シーン名一覧
        /// </summary>
        public override string[] PreviousAdditiveScene
        {
            // No additive scenes are recorded, and this returns null rather than an empty array.
            get { return null; }
        }
    }

    /// <summary>
    /// 説明文のラベル
    /// </summary>
    [SerializeField]
    private UILabel _noneLabel;

    /// <summary>
    /// 説明ラベルを取得する
    /// </summary>
    protected UILabel NoneLabel
    {
        get
        {
            // When the inspector leaves the label unset, it is looked up once as the child "None"
            // under TopAnchor and cached. The lookup repeats only while the result stays null.
            if (_noneLabel == null)
            {
                _noneLabel = CustomGameObject.FindComponent<UILabel>(TopAnchor, "None");
            }
            return _noneLabel;
        }
    }

    /// <summary>
    /// マスタータウンID
    /// </summary>
    private int masterTownId;

    /// <summary>
    /// 既存の商店アイテムリストに表示するオブジェクト
    /// </summary>
    private readonly System.Collections.Generic.List<ComposeItemAction> scrollObjList = new System.Collections.Generic.List<ComposeItemAction>();

    /// <summary>
    /// 現在の商店
    /// </summary>
    protected MasterTownModel Shop
    {
        get
        {
            // The town is searched again on every access and is null when no town has
            // masterTownId.
            return MasterTownModels.Instance.Find(x => x.id == masterTownId);
        }
    }

    /// <summary>
    /// 品目リスト情報を取得する
    /// </summary>
    protected System.Collections.Generic.List<MasterComposeItemModel> GoodsList
    {
        get
        {
            var list = MasterTownModels.Instance.GetSelectMasterComposeItemList(masterTownId);
            // Sorts by descending priority, then by ascending id. For example, priorities 5 and 3
            // give y-x = -2 with x=5, so 5 comes first; on a priority tie, ids 2 and 7 order as 2,
            // 7.
            list.Sort((x, y) =>
            {
                var num = y.priority - x.priority;
                return num != 0 ? num : x.id - y.id;
            });
            return list;
        }
    }


    /// <summary>
    /// 起動後の初期化
    /// </summary>
    protected override void StartInit()
    {
        base.StartInit();
        var dataPack = Transition.SceneLoader.PreviousSceneData as ComposeItemListSceneDataPack;
        // When the previous scene data is not this pack type, masterTownId keeps its default of 0.
        if (dataPack != null)
        {
            masterTownId = dataPack.MasterTownId;
        }
        UpdateUI();

        // AddTo ties both subscriptions to this GameObject, so they are disposed when the screen
        // is destroyed.
        GameCore.instance.LoadC<TownController>().OnItemComposeExe.AsObservable().Subscribe(_ =>
        {
            SubUpdateList();
            UpdateHeader();
        }).AddTo(gameObject);
        GameCore.instance.LoadC<PartyController>().OnRemoveEquipEnd.AsObservable().Subscribe(_ =>
        {
            SubUpdateList();
            UpdateHeader();
        }).AddTo(gameObject);

        // The coroutine runs on GameCore rather than on this component, so it keeps running after
        // this screen is torn down.
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Top());
        };
    }

    /// <summary>
    /// UI反映
    /// </summary>
    void UpdateUI()
    {
        SetBG();
        UpdateHeader();
        StartCoroutine(CorCreateList());
        SettingTitle(GetTitleName());
    }

    /// <summary>
    /// リスト作成
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator CorCreateList()
    {
        var dataList = GoodsList;
        // Before any row exists, the none label shows when there is no data or Objects has no
        // children yet.
        SetShowNone(dataList.IsEmpty() || CustomGameObject.GetChildCount(Objects) == 0);
        var grid = ScrollGrid;
        if (grid == null)
        {
            yield break;
        }
        var gridGameObject = grid.gameObject;
        // Goods whose IsShowList is false get no row. This keeps scrollObjList in visible order,
        // and SubUpdateList relies on that order when it matches rows by position.
        for (int i = 0; i < dataList.Count; i++)
        {
            var goods = dataList[i];
            if (!goods.IsShowList())
            {
                continue;
            }
            var obj = ComposeItemAction.Create(gridGameObject, goods);
            // goods is declared inside the loop, so each button's closure keeps its own item.
            GameView.UpdateButtonAction(obj.Button, () =>
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm(goods, masterTownId));
            });

            scrollObjList.Add(obj);
            // The grid is repositioned and the none label rechecked after every row, because rows
            // arrive one per frame.
            grid.Reposition();
            SetShowNone(dataList.IsEmpty() || CustomGameObject.GetChildCount(Objects) == 0);
            yield return null;
        }
    }

    //リストの更新
    private void SubUpdateList()
    {
        // index counts only visible goods and so addresses scrollObjList. IsReposition records
        // whether the grid layout changed. IsDataShow records whether any goods were shown.
        var IsReposition = false;
        var dataList = GoodsList;
        var index = 0;
        var IsDataShow = false;
        for (int i = 0; i < dataList.Count; i++)
        {
            var goods = dataList[i];
            if (!goods.IsShowList())
            {
                continue;
            }
            // A null result is treated as "no row at this position yet", and a new row is
            // appended.
            var obj = scrollObjList.GetAt(index);
            if (obj == null)
            {
                //新規作成
                obj = ComposeItemAction.Create(Objects, dataList[i]);
                scrollObjList.Add(obj);
                IsReposition = true;
            }
            else
            {
                //更新
                obj.gameObject.SetActive(true);
                obj.UpdateUI(dataList[i]);

            }
            // The button is rebound on every pass because the goods at a given position can change
            // after sorting or a visibility change.
            GameView.UpdateButtonAction(obj.Button, () =>
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm(goods, masterTownId));
            });
            index++;
            IsDataShow = true;
        }
        //商品になかったスクロールオブジェクト
        for (int i = index; i < scrollObjList.Count; i++)
        {
            // Rows beyond the visible count are deactivated rather than destroyed, so a later
            // refresh can reuse them.
            scrollObjList[i].gameObject.SetActive(false);
            IsReposition = true;
        }
        //更新があるか
        if (IsReposition)
        {
            var grid = ScrollGrid;
            if (grid != null)
            {
                grid.Reposition();
            }
        }
        // The none label shows only when no visible goods were found.
        SetShowNone(!IsDataShow);
    }

    /// <summary>
    /// 背景画像を設定する
    /// </summary>
    protected void SetBG()
    {
        if (BgSprite != null)
        {
            BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgLaboAtlasKey);
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }

    /// <summary>
    /// 説明文のラベルを表示するか
    /// </summary>
    /// <param name="isShow"></param>
    private void SetShowNone(bool isShow)
    {
        if (NoneLabel != null)
        {
            NoneLabel.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// ヘッダー表示用の項目名
    /// </summary>
    public override string GetTitleName()
    {
        // Returns an empty title when no town matches masterTownId.
        if (Shop == null)
        {
            return string.Empty;
        }
        return Shop.name;
    }

    /// <summary>
    /// Footerタイプを取得する
    /// </summary>
    public override int GetFooterType()
    {
        return FooterType.Compose;
    }
}
