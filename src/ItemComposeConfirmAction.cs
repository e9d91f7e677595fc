/*
 * Confirmation window for composing a chosen item a chosen number of times. Create builds the
 * prefab and defers Init until the window starts. Init stores the goods and town, then wires the
 * equipment-removal button, the text input, the up and down buttons and the slider. Every count
 * change goes through the clamping Count setter and then UpdateUI, which recomputes the OK state,
 * the message and each material row. ActionOK checks the count and the cost again before it starts
 * composing and destroys the window. When equipment removal finishes, the window opens a fresh
 * confirmation and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using Transition;
using UniRx;

/// <summary>
/// アイテム調合確認のActionクラス
/// </summary>
public class ItemComposeConfirmAction : CommonWindowAction
{
    /// <summary>
    /// ショップ
    /// </summary>
    private MasterTownModel _shop;


    /// <summary>
    /// ショップ
    /// </summary>
    private MasterTownModel shop
    {
        get
        {
            return _shop;
        }
    }

    /// <summary>
    /// 各種情報
    /// </summary>
    private MasterComposeItemModel goods;

    /// <summary>
    /// アイテム情報
    /// </summary>
    private MasterItemModel masterItem
    {
        get
        {
            // Reads goods, so it is usable only after Init has stored the goods.
            return goods.MasterItem;
        }
    }

    /// <summary>
    /// 商品名のラベル
    /// </summary>
    [SerializeField]
    private UILabel _nameLabel;

    /// <summary>
    /// 商品説明文のラベル
    /// </summary>
    [SerializeField]
    private UILabel _itemDetailLabel;

    /// <summary>
    /// 購入ボタン
    /// </summary>
    [SerializeField]
    private GameObject _buttonOk;

    /// <summary>
    /// アイテムアイコンの表示位置
    /// </summary>
    [SerializeField]
    private GameObject _iconPos;

    /// <summary>
    /// 個数オブジェクト
    /// </summary>
    int count = 1;

    /// <summary>
    /// 個数
    /// </summary>
    protected int Count
    {
        get
        {
            return count;
        }
        set
        {
            // Clamps to the range 0 to MaxCountNum, upper bound first. With MaxCountNum 3, setting
            // 5 gives 3 and setting -1 gives 0. When MaxCount is 0, MaxCountNum is 1, so Count can
            // still reach 1.
            count = value;
            if (count > MaxCountNum)
            {
                count = MaxCountNum;
            }
            if (count < 0)
            {
                count = 0;
            }
        }
    }

    /// <summary>
    /// 入力オブジェクト
    /// </summary>
    [SerializeField]
    private UIInput _input;

    /// <summary>
    /// 入力説明文
    /// </summary>
    [SerializeField]
    private UILabel _inputDetail;

    /// <summary>
    /// アップボタンのゲームオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _upBtn;

    /// <summary>
    /// ダウンボタンのゲームオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _downBtn;

    /// <summary>
    /// 素材のゲームオブジェクト
    /// </summary>
    [SerializeField]
    private ItemComposeConfirmMaterial[] _composeMaterials;

    /// <summary>
    /// アイテムのステータス表示用オブジェクト
    /// </summary>
    [SerializeField]
    private ItemStatusDetailSet itemStatusDetailSet;

    /// <summary>
    /// 個数コントロール用のスライダー
    /// </summary>
    [SerializeField]
    private UISlider slider;

    /// <summary>
    /// 装備解除ボタン
    /// </summary>
    [SerializeField]
    private UIButton removeItemBtn;

    /// <summary>
    /// アイテムアイコンのアクションオブジェクト
    /// </summary>
    private ItemIconAction _itemIcon;

    /// <summary>
    /// 最大個数
    /// </summary>
    int? _maxCount;

    /// <summary>
    /// 装備解除IDのリスト
    /// </summary>
    System.Collections.Generic.List<int> removeMasterItemIdList = new System.Collections.Generic.List<int>();

    /// <summary>
    /// UI反映
    /// </summary>
    private void UpdateUI()
    {
        UpdateItemDetail();
    }

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(int depth, MasterComposeItemModel goods, int masterTownId)
    {
        // The window's main panel is placed one depth above the given depth.
        var obj = GameView.CreateObject("UI/Town/ComposeConfirm", GameCore.instance.Main, depth);
        var act = obj.AddComponentSafe<ItemComposeConfirmAction>();
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        // Init and UpdateUI wait for the window's start event, so goods is null before then.
        // Anything that reads goods or masterItem must not run earlier.
        act.OnStartAct.AddListener(() =>
        {
            act.Init(goods, masterTownId);
            act.UpdateUI();
        });
        act.PlayWindow();
        return obj;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="goods"></param>
    private void Init(MasterComposeItemModel goods, int masterTownId)
    {
        Init();
        this.goods = goods;
        _shop = MasterTownModels.Instance.Find(x => x.id == masterTownId);

        // When equipment removal ends, a new confirmation for the same goods and town is opened
        // and this window is destroyed, so the counts are rebuilt from the new state. The
        // subscription is bound to this GameObject.
        GameCore.instance.LoadC<PartyController>().OnRemoveEquipEnd.AsObservable().Subscribe(_ =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ShopConfirm(goods, masterTownId));

            Destroy(gameObject);
        }).AddTo(gameObject);

        if (removeItemBtn != null)
        {
            // The button stays disabled until UpdateItemDetail finds a material whose held count
            // differs from its compose count.
            removeItemBtn.isEnabled = false;
            GameView.UpdateButtonAction(removeItemBtn.gameObject, () =>
            {
                // The id list is checked on click and checked again inside the confirm callback.
                // The OK action runs PartyRemoveEquip with the collected ids, and the NG action
                // does nothing.
                if (removeMasterItemIdList.IsEmpty())
                {
                    return;
                }
                WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), Localization.Get("Warning_ItemComposeConfirmRemoveDetail"), () =>
                {
                    if (!removeMasterItemIdList.IsEmpty())
                    {
                        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().PartyRemoveEquip(removeMasterItemIdList));
                    }
                }, () => { }, 2000);
            });
        }
        // Any edit to the input text is routed to CallbackChange.
        _input.onChange.Add(new EventDelegate(new EventDelegate.Callback(CallbackChange)));
        // Buttons and the slider are bound before the first draw. Create's start callback then
        // calls UpdateUI again right after Init.
        UpdateInput();
        UpdateItemDetail();
    }

    /// <summary>
    /// アイテム情報更新
    /// </summary>
    private void UpdateItemDetail()
    {
        if (_itemIcon == null)
        {
            if (_iconPos != null)
            {
                _itemIcon = ItemIconAction.Create(_iconPos, masterItem);
            }
        }
        else
        {
            _itemIcon.UpdateUI(masterItem);
        }
        _input.value = Count.ToString();
        _inputDetail.text = CustomString.Formats(Localization.Get("ComposeConfirm_Input_Detail"), MaxCountNum);
        _nameLabel.text = masterItem.name;
        _itemDetailLabel.text = masterItem.detail;
        TitleLabel.text = shop.ConfirmTitle;

        //装備を外せばOK
        var isEquipRemove = goods.CheckCompose(Count);
        var isMaterialIsShortage = goods.CheckCompose2(Count);
        // The checks run in order: zero count, then gold, then materials, then equipment, and the
        // first one that fails sets the message. For example, with Count 2, needMoney 100 and
        // money 150, the cost of 200 shows the gold message in red even if materials are also
        // short.
        if (Count <= 0)
        {
            _buttonOk.GetComponent<UIButton>().isEnabled = false;
            DetailLabel.text = shop.ConfirmDetail;
            DetailLabel.color = Color.black;
        }
        else
        if (UserModel.myUser.money < goods.needMoney * Count)
        {
            _buttonOk.GetComponent<UIButton>().isEnabled = false;
            DetailLabel.text = Localization.Get("ItemDonfirm_Window_Detail_Gold");
            DetailLabel.color = Color.red;
        }
        else if (!isMaterialIsShortage)
        {
            _buttonOk.GetComponent<UIButton>().isEnabled = false;
            DetailLabel.text = Localization.Get("ItemConfirm_Window_Detail_Material");
            DetailLabel.color = Color.red;
        }
        else if (!isEquipRemove && isMaterialIsShortage)
        {
            _buttonOk.GetComponent<UIButton>().isEnabled = false;
            DetailLabel.text = Localization.Get("ItemConfirm_Window_Detail_Equip");
            DetailLabel.color = Color.red;
        }
        else
        {
            _buttonOk.GetComponent<UIButton>().isEnabled = true;
            DetailLabel.text = shop.ConfirmDetail;
            DetailLabel.color = Color.black;
        }

        // 素材・値段
        var conditions = goods.MasterComposeItemConditionList;
        // Rows come from the inspector array and map to conditions by index. The row at index
        // conditions.Count shows gold, and later rows are blanked. With 3 rows and 1 condition,
        // row 0 shows the material, row 1 shows gold and row 2 is empty. When there are at least
        // as many conditions as rows, no gold row appears.
        var materilCount = _composeMaterials.Length;
        for (int i = 0; i < materilCount; i++)
        {
            var mator = _composeMaterials[i];
            var nameLabel = mator._nameLabel;
            var countLabel = mator._countLabel;
            var haveCountLabel = mator._haveCountLabel;
            if (mator._itemIconAction == null)
            {
                // Each row's icon is created once and reused on later redraws.
                mator._itemIconAction = ItemIconAction.Create(mator._itemIconPos);
            }
            var itemIconAction = mator._itemIconAction;
            if (conditions.Count > i)
            {
                var condition = conditions[i];
                var userCount = UserItemModels.Instance.GetItemsCount(condition.masterItemId);
                var composeCount = UserItemModels.Instance.GetComposeCount(condition.MasterItem.id);

                nameLabel.text = condition.MasterItem.name;
                countLabel.text = CustomString.Formats(Localization.Get("ComposeConfirm_1_Count"), condition.count * Count);
                haveCountLabel.text = CustomString.Formats(Localization.Get("ComposeConfirm_1_Have"), userCount);
                // When the total held count differs from the compose count, the difference is
                // appended in yellow, the remove button is enabled and the item id is queued for
                // PartyRemoveEquip.
                if (userCount != composeCount)
                {
                    haveCountLabel.text += CustomString.Formats(CustomString.ToYellow(Localization.Get("ComposeConfirm_1_Have_Equip")), userCount - composeCount);

                    if (removeItemBtn != null)
                    {
                        removeItemBtn.isEnabled = true;
                    }
                    removeMasterItemIdList.Add(condition.masterItemId);
                }
                Color color = Color.white;
                // A row turns red when composeCount is below the required total. For example, 3
                // per item at Count 2 needs 6, so a composeCount of 5 shows red.
                if (composeCount < condition.count * Count)
                {
                    color = Color.red;
                }
                nameLabel.color = color;
                countLabel.color = color;
                haveCountLabel.color = color;

                itemIconAction.UpdateUI(condition.MasterItem);
                itemIconAction.SetActionItem();
            }
            else if (conditions.Count == i)
            {
                //素材のラストにお金を追加表示する
                nameLabel.text = Localization.Get("GOLD");
                countLabel.text = CustomString.Formats(Localization.Get("ComposeConfirm_1_Count"), goods.needMoney * Count);
                haveCountLabel.text = CustomString.Formats(Localization.Get("ComposeConfirm_1_Have"), UserModel.myUser.money);
                var color = Color.white;
                // The gold row turns red on the same comparison that disables OK with the gold
                // message.
                if (UserModel.myUser.money < goods.needMoney * Count)
                {
                    color = Color.red;
                }
                nameLabel.color = color;
                countLabel.color = color;
                haveCountLabel.color = color;

                itemIconAction.UpdateMoneyUI();
                itemIconAction.SetActionItem();
            }
            else
            {
                nameLabel.text = string.Empty;
                countLabel.text = string.Empty;
                haveCountLabel.text = string.Empty;
                // Only the icon is hidden; the row's labels are cleared to empty text.
                itemIconAction.gameObject.SetActive(false);
            }
        }
        //アイテムのステータス
        if (itemStatusDetailSet != null && _iconPos != null)
        {
            itemStatusDetailSet.SetStatus(masterItem);
            if (!itemStatusDetailSet.IsShowStatus)
            {
                //ステータスを表示しない場合、アイテムのアイコンを中央に設置する
                _iconPos.SetPositionX(0);
                itemStatusDetailSet.gameObject.SetActive(false);
            }
        }

        if (slider != null)
        {
            // The slider position is count / MaxCountNum. For example, MaxCountNum 4 and count 2
            // give 0.5.
            var num = 1f / MaxCountNum;
            num *= count;
            slider.Set(num);
        }
    }



    /// <summary>
    /// 確認ボタン
    /// </summary>
    public override void ActionOK()
    {
        // Rejects a count of zero.
        if (count <= 0)
        {
            return;
        }
        // Compares against MaxCount rather than MaxCountNum. So when MaxCount is 0, the count of 1
        // that the setter allows is rejected here.
        if (count > MaxCount)
        {
            return;
        }
        // Only CheckCompose and gold are checked before composing. The coroutine runs on GameCore,
        // so it continues after this window is destroyed.
        if (goods.CheckCompose(count) && UserModel.myUser.money >= goods.needMoney * count)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ComposeExecuteMulti(goods, count));
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// OKボタンのWindow再生後に表示する文章
    /// </summary>
    protected override string ButtonTextOK
    {
        get { return string.Empty; }
    }
    /// <summary>
    /// NGボタンのWindow再生後に表示する文章
    /// </summary>
    protected override string ButtonTextNG
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// windowが開くときの初期化
    /// </summary>
    public override void ActionOpenWindow()
    {
        base.ActionOpenWindow();
    }

    /// <summary>
    /// 個数
    /// </summary>
    private int MaxCount
    {
        get
        {
            if (!_maxCount.HasValue)
            {
                // MaxComposeCount is computed on first use and cached for the window's lifetime.
                _maxCount = goods.MaxComposeCount();
            }
            return _maxCount.Value;
        }
    }

    /// <summary>
    /// 個数
    /// </summary>
    private int MaxCountNum
    {
        get
        {
            // A MaxCount of 0 becomes 1. This keeps the slider's 1f / MaxCountNum and its step
            // count meaningful.
            return MaxCount == 0 ? 1 : MaxCount;
        }
    }

    /// <summary>
    /// 値が変更された
    /// </summary>
    public void CallbackChange()
    {
        var num = 0;
        // Parsed text is clamped by the setter; for example, "99" with MaxCountNum 5 becomes 5.
        // Text that is not a number is replaced with the current Count.
        if (int.TryParse(_input.value, out num))
        {
            Count = num;
            UpdateUI();
        }
        else
        {
            _input.value = Count.ToString();
            UpdateUI();
        }
    }

    /// <summary>
    /// 入力
    /// </summary>
    private void UpdateInput()
    {
        GameView.UpdateButtonAction(_upBtn, ActionUp);
        GameView.UpdateButtonAction(_downBtn, ActionDown);
        if (slider != null)
        {
            slider.Set(0);
            // MaxCountNum + 1 steps give the slider the positions 0 through MaxCountNum.
            slider.numberOfSteps = MaxCountNum + 1;
            EventDelegate.Add(slider.onChange, () =>
            {
                // Maps the slider value to a count. With 5 steps, 0.5 gives floor(2.5) = 2, while
                // 1.0 gives 5, which is clamped to 4 so the top end stays in range.
                var value = Mathf.FloorToInt(slider.value * slider.numberOfSteps);
                if (value >= slider.numberOfSteps)
                {
                    value = slider.numberOfSteps - 1;
                }
                Count = value;
                UpdateUI();
            });
        }
    }

    /// <summary>
    /// アップ処理
    /// </summary>
    private void ActionUp()
    {
        // The setter caps the increment at MaxCountNum, and the slider is moved to match.
        Count++;
        UpdateUI();
        if (slider != null)
        {
            var num = 1f / MaxCountNum;
            num *= count;
            slider.Set(num);
        }

    }

    /// <summary>
    /// ダウン処理
    /// </summary>
    private void ActionDown()
    {
        // The setter keeps the decrement at or above 0, and UpdateUI moves the slider.
        Count--;
        UpdateUI();
    }
}

/// <summary>
/// アイテム購入確認用の必要素材
/// </summary>
public class ItemComposeConfirmMaterial : MonoBehaviour
{
    /// <summary>
    /// 名前
    /// </summary>
    public UILabel _nameLabel;

    /// <summary>
    /// 個数
    /// </summary>
    public UILabel _countLabel;

    /// <summary>
    /// 持っている個数
    /// </summary>
    public UILabel _haveCountLabel;

    /// <summary>
    /// アイテムアイコンのゲームオブジェクト
    /// </summary>
    public GameObject _itemIconPos;

    /// <summary>
    /// アイテムアイコンのアクションオブジェクト
    /// </summary>
    public ItemIconAction _itemIconAction;
}
