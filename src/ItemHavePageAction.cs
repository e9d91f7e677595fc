/*
 * Paged grid of the items the user holds. StartInit hides the second window and the sell button
 * through Init, then refreshes the screen. UpdateList fills colCount × rowCount slots for nowPage
 * from Items. It reuses slot buttons stored by slot index in dicScrollObj, so buttons persist
 * across page changes. Each filled slot opens the item detail confirmation and shows its selected
 * state from selects.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

/// <summary>
/// アイテム所持一覧画面のActionクラス
/// </summary>
public class ItemHavePageAction : BaseTownPageAction
{
    /// <summary>
    /// 各ボタンアクションのリスト
    /// </summary>
    private Dictionary<int, ItemPageButtonAction> dicScrollObj = new Dictionary<int, ItemPageButtonAction>();

    /// <summary>
    /// 起動後の初期化
    /// </summary>
    protected override void StartInit()
    {
        base.StartInit();
        Init();

        UpdateUI();
        onHeaderBacked = () => 
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Top());
        };
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();
        Window2Obj.SetActive(false);
        SellButtonObj.SetActive(false);
    }

    /// <summary>
    /// 更新
    /// </summary>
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
            // Converts the slot into an item index. For example, colCount 4, rowCount 3 and
            // nowPage 2 give index 12 for slot 0.
            var nextIndex = (nowPage - 1) * colCount * rowCount + i;
            var userItem = items.GetAt(nextIndex);
            // A slot past the end of the items is hidden if its button exists, or skipped if it
            // does not.
            if (item != null && items.Count <= nextIndex)
            {
                item.gameObject.SetActive(false);
            }
            else if (items.Count <= nextIndex)
            {
                continue;
            }
            else
            {
                if (item == null)
                {
                    // A new button takes its item from Create. A reused button is reactivated and
                    // given the new item through Setting and UpdateUI.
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
            }
            //アクション割り振り
            if (item != null && userItem != null)
            {
                // userItem is declared per slot, so each closure opens the detail for its own
                // item.
                GameView.UpdateButtonAction(item.gameObject, () =>
                {
                    if (userItem == null)
                    {
                        return;
                    }
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(userItem));
                });

                // The slot is highlighted when its item is in selects.
                item.Active(selects.Contains(userItem));
            }
        }
        //一度ポジションを更新して、表示位置を調整する
        UIGrid grid = ScrollGrid;
        if (grid != null)
        {
            // The grid is repositioned once, after every slot has been updated.
            grid.Reposition();
        }
    }

    /// <summary>
    /// ヘッダー表示用の項目名
    /// </summary>
    public override string GetTitleName()
    {
        return Localization.Get("ItemHavePage_Header_Title");
    }
}
