/*
 * Lets the player pick how many of one owned item to sell, then starts the sale. Create builds the
 * window from a prefab and defers Init and UpdateUI until the window's start event fires. The
 * quantity lives in Count, which is clamped between zero and the owned amount minus the amount
 * equipped in parties. The slider, the up/down buttons and the text field each write Count and
 * then call UpdateUI, which redraws the labels and the slider from it. Confirming with a positive
 * count starts the sell coroutine, and the window then destroys itself.
 */
using UnityEngine;

public class ItemSellConfirmAction : CommonWindowAction
{
    [SerializeField]
    protected ItemConfirmView view;

    private UserItemModel userItem;
    /// <summary>
    /// Copies of this item equipped in parties, taken from CheckMaxEquipItem; MaxCount subtracts it
    /// so those copies cannot be sold.
    /// </summary>
    private int partyEquipNum;

    /// <summary>
    /// アイテム売却ウィンドウ
    /// </summary>
    public static GameObject Create(int depth, UserItemModel item)
    {
        GameObject go = GameView.CreateObject("UI/Town/ItemConfirm", GameCore.instance.Main, depth);
        ItemSellConfirmAction act = CustomGameObject.AddComponentSafe<ItemSellConfirmAction>(go);
        act.view = go.GetComponent<ItemConfirmView>();
        // The main panel sits one depth above the value passed to CreateObject.
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

        act.OnStartAct.AddListener(() =>
        {
            act.Init(item);
            act.UpdateUI();
        });
        act.PlayWindow();

        return go;
    }

    protected int count = 1;
    protected int Count
    {
        get { return count; }
        // The upper clamp runs before the lower one, so a negative MaxCount still ends at 0. For
        // example, with 5 owned and 2 equipped, MaxCount is 3: setting 7 stores 3 and setting -1
        // stores 0.
        set {count = value;
        if (count > MaxCount) { count = MaxCount; }
        if (count < 0) { count = 0; }}
    }

    /// <summary>
    /// 最大入力可能値
    /// </summary>
    protected int MaxCount
    {
        get
        {
            if (userItem == null) { return 0; }
            // This can be zero or negative when every copy is equipped.
            return userItem.count - partyEquipNum;
        }
    }

    protected MasterItemModel MasterItem
    {
        get
        {
            if (userItem == null) { return null; }
            return userItem.MasterItem;
        }
    }

    protected override string Detail
    {
        get
        {
            // When nothing can be sold, the "NO" detail text is shown instead.
            if (MaxCount <= 0) { return Localization.Get("ItemConfirm_Window_Detail_NO", true); }
            return Localization.Get("ItemConfirm_Window_Detail", true);
        }
    }
    protected override string ButtonTextNG { get { return string.Empty; } }
    protected override string ButtonTextOK { get { return string.Empty; } }

    public void Init(UserItemModel item)
    {
        this.userItem = item;
        base.Init();

        // The clamp yields 0 here whatever partyEquipNum holds, so it does not matter that this
        // runs before partyEquipNum is refreshed.
        Count = 0;
        partyEquipNum = UserPartyModels.Instance.CheckMaxEquipItem(item.id);
        if (view.inputNum != null)
        {
            view.inputNum.onChange.Add(new EventDelegate(CallbackChange));
        }

        SettingDetail(Detail);

        UpdateInput();
        UpdateItemDetail();
    }

    public void CallbackChange()
    {
        // 入力チェック処理
        if (view.inputNum != null)
        {
            int input = 0;

            // Text that is not a whole number is replaced by the last accepted Count.
            if (int.TryParse(view.inputNum.value, out input))
            {
                Count = input;
                UpdateUI();
            }
            else
            {
                // 入力出来ない場合直近の入力前の値に戻す
                view.inputNum.value = Count.ToString();
                UpdateUI();
            }
        }
    }

    public void UpdateUI()
    {
        UpdateItemDetail();
    }


    /// <summary>
    /// スライダー(+-ボタン)設定
    /// </summary>
    protected void UpdateInput()
    {
        // スライダーの設定
        if (view.slider != null)
        {
            view.slider.Set(0f, true);
            if (MaxCount <= 0)
            {
                // With nothing sellable, the slider is refreshed at position 0 and then disabled.
                view.slider.ForceUpdate(); view.slider.enabled = false;
            }
            // This gives one step per value from 0 to MaxCount, so MaxCount 3 gives 4 steps.
            view.slider.numberOfSteps = MaxCount + 1;

            EventDelegate.Add(view.slider.onChange, () =>
             {
                 // Converts the slider position to a count. With 4 steps, 1/3 gives floor(1.33)=1
                 // and 2/3 gives 2, while 1.0 gives 4, which the next check lowers to 3.
                 int c = Mathf.FloorToInt(view.slider.value * view.slider.numberOfSteps);

                 if (c >= view.slider.numberOfSteps)
                 {
                     c = view.slider.numberOfSteps - 1;
                 }
                 Count = c;
                 UpdateUI();
             });
        }

        // 左右ボタン処理を作成
        if (view.upBtn != null) { GameView.UpdateButtonAction(view.upBtn.gameObject, ActionUp, 1); }
        if (view.downBtn != null) { GameView.UpdateButtonAction(view.downBtn.gameObject, ActionDown, 1); }
    }

    protected void ActionUp()
    {
        Count++;
        UpdateUI();
    }

    protected void ActionDown()
    {
        Count--;
        UpdateUI();
    }

    protected void UpdateItemDetail()
    {
        if (view.inputNum != null)
        {
            // 入力欄に数値を変更。
            view.inputNum.value = Count.ToString();
        }

        if (view.detal != null)
        {
            view.detal.text = CustomString.Formats(Localization.Get("ItemConfirm_Input_Detail", true), MaxCount);
        }

        if (view.totalNum != null)
        {
            // Half the sell price is taken per item using integer division: a price of 15 and a
            // count of 3 give 7*3=21.
            view.totalNum.text = CustomString.Formats(Localization.Get("ItemConfirm_Window_Total", true), Count * (MasterItem.sell / 2));
        }
        if (view.coinNum != null)
        {
            // Shows the owned count, userItem.count, including equipped copies.
            view.coinNum.text = CustomString.Formats(Localization.Get("ItemConfirm_Window_Coin", true), userItem.count);
        }
        if (view.itemName != null)
        {
            view.itemName.text = MasterItem.name;
        }

        view.CreateIcon(MasterItem);
        if (view.itemDetal != null)
        {
            view.itemDetal.text = MasterItem.detail;
        }
        if (view.itemStatusDetailSet != null && view.itemPos != null)
        {
            view.itemStatusDetailSet.SetStatus(MasterItem);
            // Without status lines, the item block moves to x=0 and the status set is hidden.
            if (!view.itemStatusDetailSet.IsShowStatus)
            {
                CustomGameObject.SetPositionX(view.itemPos, 0f);
                view.itemStatusDetailSet.gameObject.SetActive(false);
            }
        }

        if (view.slider != null)
        {
            // This is the reverse of the slider mapping: Count 2 of MaxCount 3 places the slider
            // at about 0.667.
            float num = MaxCount > 0 ? 1f / MaxCount : 0f;
            num *= Count;
            view.slider.Set(num, true);
        }
    }

    public override void ActionOK()
    {
        // A count of zero closes the window without selling.
        if (Count > 0)
        {
            // The coroutine runs on GameCore rather than this component, so destroying this window
            // on the next line does not stop the sale.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().SellExecute(userItem, Count));
        }

        Destroy(gameObject);
    }

    public override void ActionOpenWindow()
    {
        base.ActionOpenWindow();
    }
}
