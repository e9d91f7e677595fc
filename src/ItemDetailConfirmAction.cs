/*
 * Detail window for one item, opened either from a held item or from a master item. Both Create
 * overloads build the same prefab, take its ItemDetailConfirmView, raise the panel one depth above
 * the given depth, and defer Init and UpdateUI until the window starts. Each Init overload stores
 * its source, and the shared Init then draws through UpdateItemDetail. masterItem returns
 * goodsItem when it has been set, and otherwise reads the held item's master item and caches it.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// ItemDetailConfirmの表示に関わる処理
/// </summary>
public class ItemDetailConfirmAction : CommonWindowAction
{
    /// <summary>
    /// 表示商品データ
    /// </summary>
    private UserItemModel goods;

    /// <summary>
    /// アイテム情報
    /// </summary>
    private MasterItemModel masterItem
    {
        get
        {
            // When the window was opened from a master item, goods stays null. goodsItem is
            // already set in that case, so this branch does not run.
            if (goodsItem == null)
            {
                goodsItem = goods.MasterItem;
            }
            return goodsItem;
        }
    }

    /// <summary>
    /// マスターアイテムモデル
    /// </summary>
    private MasterItemModel goodsItem;

    /// <summary>
    /// UIコンポーネント
    /// </summary>
    [SerializeField]
    private ItemDetailConfirmView view;

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(int depth, UserItemModel goods)
    {
        var obj = GameView.CreateObject("UI/Town/ItemDetail", GameCore.instance.Main, depth);
        var act = obj.AddComponentSafe<ItemDetailConfirmAction>();
        act.view = obj.GetComponent<ItemDetailConfirmView>();
        act.view.panel.depth = depth + 1;
        act.OnStartAct.AddListener(() =>
        {
            act.Init(goods);
            act.UpdateUI();
        });
        act.PlayWindow();
        return obj;
    }

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(int depth, MasterItemModel goods)
    {
        var obj = GameView.CreateObject("UI/Town/ItemDetail", GameCore.instance.Main, depth);
        var act = obj.AddComponentSafe<ItemDetailConfirmAction>();
        act.view = obj.GetComponent<ItemDetailConfirmView>();
        act.view.panel.depth = depth + 1;
        act.OnStartAct.AddListener(() =>
        {
            act.Init(goods);
            act.UpdateUI();
        });
        act.PlayWindow();
        return obj;
    }

    /// <summary>
    /// NGボタンのWindow再生後に表示する文章
    /// </summary>
    protected override string ButtonTextNG
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// アイテムアイコンのアクションオブジェクト
    /// </summary>
    ItemIconAction itemIcon;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="goods"></param>
    public void Init(MasterItemModel goods)
    {
        // The source is stored before Init because Init draws immediately.
        goodsItem = goods;
        Init();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="goods"></param>
    public void Init(UserItemModel goods)
    {
        this.goods = goods;
        Init();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();
        UpdateItemDetail();
    }

    /// <summary>
    /// UI反映
    /// </summary>
    public void UpdateUI()
    {
        UpdateItemDetail();
    }

    /// <summary>
    /// アイテム情報更新
    /// </summary>
    private void UpdateItemDetail()
    {
        // Each view field is null-checked, so a prefab may leave out any of these parts.
        if (view.itemName != null)
        {
            view.itemName.text = masterItem.name;
        }
        //アイテムアイコン
        if (itemIcon == null)
        {
            if (view.iconPos != null)
            {
                itemIcon = ItemIconAction.Create(view.iconPos, masterItem);
            }
        }
        else
        {
            itemIcon.UpdateUI(masterItem);
        }
        //アイテム詳細
        if (view.itemDetail != null)
        {
            view.itemDetail.text = masterItem.detail;
        }
        //売値
        if (view.itemConsume != null)
        {
            // Integer division halves the sell value, so 15 shows as 7.
            var sell = masterItem.sell / 2;
            view.itemConsume.text = CustomString.Formats(Localization.Get("ItemDetail_ItemInfo_Consume"), sell);
        }
        //アイテムのステータス
        if (view.itemStatusDetailSet != null && view.iconPos != null)
        {
            view.itemStatusDetailSet.SetStatus(masterItem);
            // When the item has no status to show, the icon is centred and the status block is
            // hidden.
            if (!view.itemStatusDetailSet.IsShowStatus)
            {
                //ステータスを表示しない場合、アイテムのアイコンを中央に設置する
                view.iconPos.SetPositionX(0);
                view.itemStatusDetailSet.gameObject.SetActive(false);
            }
        }
    }
}
