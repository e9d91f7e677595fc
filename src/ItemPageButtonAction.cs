/*
 * Renders one item button in a town goods list, from either a user-owned item or a master item
 * definition, and in sell mode adds a long-press detail action. Each static factory instantiates
 * the prefab, attaches this component, stores the models with Setting and then calls UpdateUI,
 * which picks a render path from actType. Labels, the button and the icon position all come from
 * the serialized view. The item icon is created on the first render and updated in place after
 * that. The party variants re-run Setting and UpdateUI and then overwrite the display for an empty
 * slot.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// NOTE: アイテムボタン
/// </summary>
public class ItemPageButtonAction : MonoBehaviour
{
    [SerializeField] protected ItemPageButtonView view;

    protected UILabel NameLabel { get { return view.nameLabel; } }
    protected UILabel CountLabel { get { return view.countLabel; } }
    protected GameObject Button { get { return view.button; } }

    public UserItemModel UserItem { get { return _item; } }
    public MasterItemModel MasterItem { get { return _masterItem; } }

    /// <summary>
    /// Selects the render path in UpdateUI: 0 for the normal view, 1 for the sell view. Only
    /// CreateSell sets 1, and any other value makes UpdateUI do nothing.
    /// </summary>
    private int actType = 0;

    /// <summary>
    /// When both models are set, _item wins over _masterItem; see StateUpdateUIBase.
    /// </summary>
    protected UserItemModel _item;
    protected MasterItemModel _masterItem;

    /// <summary>
    /// Created by whichever UpdateUI overload runs first, then reused so that repeated updates do
    /// not stack icons under iconPos.
    /// </summary>
    private ItemIconAction iconAct;

    public static GameObject Create(GameObject parent, UserItemModel item)
    {
        var obj = GameView.CreateObject("UI/Town/GoodsButton", parent);
        var act = obj.AddComponentSafe<ItemPageButtonAction>();
        act.Setting(item);
        act.UpdateUI();
        return obj;
    }

    /// <summary>
    /// Passes null as the user item so that the master-item branch of StateUpdateUIBase is taken
    /// and the count label stays empty.
    /// </summary>
    public static GameObject Create(GameObject parent, MasterItemModel masterItem)
    {
        var obj = GameView.CreateObject("UI/Town/GoodsButton", parent);
        var act = obj.AddComponentSafe<ItemPageButtonAction>();
        act.Setting(null, masterItem);
        act.UpdateUI();
        return obj;
    }

    /// <summary>
    /// Same as Create, but sets actType to 1 before the first UpdateUI so that the sell rendering
    /// applies from the start.
    /// </summary>
    public static GameObject CreateSell(GameObject parent, UserItemModel item)
    {
        var obj = GameView.CreateObject("UI/Town/GoodsButton", parent);
        var act = obj.AddComponentSafe<ItemPageButtonAction>();
        act.actType = 1;
        act.Setting(item);
        act.UpdateUI();
        return obj;
    }

    /// <summary>
    /// Replaces both models together; calling it with only a user item clears any master item set
    /// earlier.
    /// </summary>
    public void Setting(UserItemModel item, MasterItemModel masterItem = null)
    {
        _item = item;
        _masterItem = masterItem;
    }

    /// <summary>
    /// The normal path prefers the user item, falls back to the master item, and renders nothing
    /// when both are null.
    /// </summary>
    public virtual void UpdateUI()
    {
        switch (actType)
        {
            case 0:
                StateUpdateUIBase();
                break;
            case 1:
                StateUpdateUISell();
                break;
        }
    }

    private void StateUpdateUIBase()
    {
        if (_item != null)
        {
            UpdateUI(_item);
        }
        else if (_masterItem != null)
        {
            UpdateUI(_masterItem);
        }
    }

    /// <summary>
    /// Runs the normal rendering first, which resets the button to white and enabled, and only then
    /// may gray and disable it; the reverse order would undo the gray state. Master-only buttons
    /// get no sell handling.
    /// </summary>
    private void StateUpdateUISell()
    {
        StateUpdateUIBase();

        if (_item == null)
        {
            return;
        }

        if (!_item.IsEnableSell())
        {
            GameView.UpdateAllColor(Button, Color.gray, false);
        }

        // The long-press handler receives _item as its parameter, and ActionLong casts it back to
        // UserItemModel.
        GameView.UpdateLongButtonAction(Button, ActionLong, _item);
    }

    public virtual void UpdateUI(UserItemModel item)
    {
        if (item == null)
        {
            return;
        }

        // Restores the normal color and enabled state, because a reused button may have been
        // grayed by the sell path or the empty-party path.
        GameView.UpdateAllColor(Button, Color.white, true);
        NameLabel.text = item.MasterItem.name;
        CountLabel.text = item.ItemCountLabel();

        if (view.plusLabel != null)
        {
            view.plusLabel.gameObject.SetActive(true);
            view.plusLabel.text = item.MasterItem.PlusName();
        }

        // The icon is built from the item's master definition, so both UpdateUI overloads share
        // one icon object.
        if (iconAct == null)
        {
            iconAct = ItemIconAction.Create(view.iconPos, item.MasterItem);
        }
        else
        {
            iconAct.UpdateUI(item.MasterItem);
        }
    }

    public virtual void UpdateUI(MasterItemModel masterItem)
    {
        if (masterItem == null)
        {
            return;
        }

        GameView.UpdateAllColor(Button, Color.white, true);
        NameLabel.text = masterItem.name;
        CountLabel.text = string.Empty;

        if (view.plusLabel != null)
        {
            view.plusLabel.gameObject.SetActive(true);
            view.plusLabel.text = masterItem.PlusName();
        }

        if (iconAct == null)
        {
            iconAct = ItemIconAction.Create(view.iconPos, masterItem);
        }
        else
        {
            iconAct.UpdateUI(masterItem);
        }
    }

    /// <summary>
    /// With null, UpdateUI renders nothing because both models are null. The button then shows the
    /// localized no-equip name, turns gray and disabled, and hides the plus label.
    /// </summary>
    public virtual void UpdateUIParty(UserItemModel item, int iconNum = 4)
    {
        Setting(item);
        UpdateUI();

        if (item == null)
        {
            NameLabel.text = Localization.Get("GoodsButton_Name_NoEquip");
            GameView.UpdateAllColor(Button, Color.gray, false);

            if (view.plusLabel != null)
            {
                view.plusLabel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Master-item counterpart of the user-item party overload, with the same empty-slot handling
    /// for null.
    /// </summary>
    public virtual void UpdateUIParty(MasterItemModel item, int iconNum = 4)
    {
        Setting(null, item);
        UpdateUI();

        if (item == null)
        {
            NameLabel.text = Localization.Get("GoodsButton_Name_NoEquip");
            GameView.UpdateAllColor(Button, Color.gray, false);

            if (view.plusLabel != null)
            {
                view.plusLabel.gameObject.SetActive(false);
            }
        }
    }

    public void Active(bool active)
    {
        // Swaps the sprite on every part of the button: the select sprite when active, the shadow
        // sprite otherwise.
        GameView.UpdateAllSprite(Button, active ? "quest_btn_select" : "quest_btn_1_shadow");
    }

    public void ActionLong(object param)
    {
        // Null arrives when no item was bound. The detail confirm runs on GameCore, so it does not
        // depend on this button staying alive.
        if (param == null)
        {
            return;
        }

        // A parameter of any other type reaches ItemDetailConfirm as null because of the as cast.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(param as UserItemModel));
    }

    public UIButton GetButton()
    {
        if (Button != null)
        {
            return Button.GetComponent<UIButton>();
        }
        return null;
    }
}
