using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// アイテム売却一覧画面 (scene ItemSellPage): the items held, a tap puts a sellable one into the
/// selection (or takes it out), and the sell button asks to sell the whole selection. Built as
/// ItemHavePageAction is.
/// </summary>
public class ItemSellPageAction : BaseTownPageAction
{
    private Dictionary<int, ItemPageButtonAction> dicScrollObj = new Dictionary<int, ItemPageButtonAction>();

    protected override void StartInit()
    {
        base.StartInit();
        Init();

        UpdateUI();
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Top());
        };
        // After a sale the list and the selection start again.
        GameCore.instance.LoadC<TownController>().OnItemSellListExe.AsObservable().Subscribe(_ =>
        {
            selects.Clear();
            ActionPage(0);
        }).AddTo(gameObject);
    }

    public override void Init()
    {
        base.Init();
        Window2Obj.SetActive(true);
        SellButtonObj.SetActive(true);
        GameView.UpdateButtonAction(SellButtonObj, () =>
        {
            if (selects.Count <= 0)
            {
                return;
            }
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().SellListConfirm(totalSell, new List<UserItemModel>(selects)));
        });
    }

    public override bool IsBottomDetail
    {
        get { return true; }
    }

    public override void UpdateList()
    {
        var items = Items;
        ItemPageButtonAction item = null;
        for (int i = 0; i < colCount * rowCount; i++)
        {
            if (!dicScrollObj.TryGetValue(i, out item))
            {
                item = null;
            }
            var nextIndex = (nowPage - 1) * colCount * rowCount + i;
            var userItem = items.GetAt(nextIndex);
            if (item != null && items.Count <= nextIndex)
            {
                item.gameObject.SetActive(false);
            }
            else if (items.Count <= nextIndex)
            {
                continue;
            }
            else if (item == null)
            {
                var obj = ItemPageButtonAction.Create(Objects, userItem);
                item = obj.GetComponent<ItemPageButtonAction>();
                dicScrollObj.AddOrReplase(i, item);
            }
            else
            {
                item.gameObject.SetActive(true);
                item.Setting(userItem);
                item.UpdateUI();
            }
            if (item != null && userItem != null)
            {
                GameView.UpdateButtonAction(item.gameObject, () => ActionSelect(userItem));
                item.Active(selects.Contains(userItem));
            }
        }
        UIGrid grid = ScrollGrid;
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    private void ActionSelect(UserItemModel userItem)
    {
        if (selects.Contains(userItem))
        {
            selects.Remove(userItem);
        }
        else
        {
            if (!userItem.IsEnableSell() || selects.Count >= maxSelect)
            {
                return;
            }
            selects.Add(userItem);
        }
        ActionPage(0);
    }

    public override string GetTitleName()
    {
        return Localization.Get("ItemSellPage_Header_Title");
    }
}
