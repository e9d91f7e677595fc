/*
 * Drives the tabbed mail list screen. It filters the user's mails by category, highlights the
 * chosen tab, shows a badge on each tab that has mail, and fills a pool of reusable mail rows.
 * StartInit wires the buttons and controller subscriptions, picks the first non-empty tab and
 * renders it; later, deleting or opening a mail re-renders the current tab through the same
 * OnTabButton path. Tab taps, UpdateUI and the subscriptions all read or write selectMailListType.
 * Rows are created once, kept in objList, and then rebound, shown or hidden as the filtered list
 * changes size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// NOTE: メール一覧
/// </summary>
public class MailListAction : CommonUIAction
{
    [SerializeField]
    private View view;

    [System.Serializable]
    public class View
    {
        public GameObject tab1Btn;
        public GameObject tab1Count;

        public GameObject tab2Btn;
        public GameObject tab2Count;

        public GameObject tab3Btn;
        public GameObject tab3Count;

        public GameObject tab4Btn;
        public GameObject tab4Count;

        public GameObject receiveBtn;
    }

    // 選択中のメールリストタイプ
    // MailListType 参照
    private int selectMailListType = MailListType.Stone; // NOTE: 石のメールタブ初期表示

    /// <summary>
    /// Pool of row objects indexed like the filtered list. Rows are never removed from it, only
    /// hidden.
    /// </summary>
    private List<GameObject> objList = new List<GameObject>();

    private GameObject TopButton1 { get { return view.tab1Btn; } }
    private GameObject TopButton2 { get { return view.tab2Btn; } }
    private GameObject TopButton3 { get { return view.tab3Btn; } }
    private GameObject TopButton4 { get { return view.tab4Btn; } }
    private GameObject TopButton1Count { get { return view.tab1Count; } }
    private GameObject TopButton2Count { get { return view.tab2Count; } }
    private GameObject TopButton3Count { get { return view.tab3Count; } }
    private GameObject TopButton4Count { get { return view.tab4Count; } }

    /// <summary>
    /// Maps a MailListType value to its badge object; any value outside 1 to 4 falls back to the
    /// first tab's badge.
    /// </summary>
    private GameObject GetTopButtonCount(int selectType)
    {
        switch (selectType)
        {
            case 1:
                return TopButton1Count;
            case 2:
                return TopButton2Count;
            case 3:
                return TopButton3Count;
            case 4:
                return TopButton4Count;
        }
        return TopButton1Count;
    }

    /// <summary>
    /// ユーザーメールリストの取得.
    /// </summary>
    private List<UserMailModel> GetUserMailList(int select = 0)
    {
        // A select of 0 (None) returns the whole list; any other value keeps only mails whose
        // MailListType.GetType equals it.
        var list = UserMailModels.Instance.GetList();

        if (select != 0)
        {
            list = list.FindAll(x =>
            {
                return MailListType.GetType(x) == select;
            });
        }
        return list;
    }

    /// <summary>
    /// 表示するタブ.
    /// </summary>
    public int GetShowMailTab()
    {
        // Checks the tabs in the order Stone, Item, Unit, Other and returns the first one with
        // mail. For example, no stone mail but two item mails gives Item.
        if (!GetUserMailList(MailListType.Stone).IsEmpty())
        {
            return MailListType.Stone;
        }
        if (!GetUserMailList(MailListType.Item).IsEmpty())
        {
            return MailListType.Item;
        }
        if (!GetUserMailList(MailListType.Unit).IsEmpty())
        {
            return MailListType.Unit;
        }
        if (!GetUserMailList(MailListType.Other).IsEmpty())
        {
            return MailListType.Other;
        }

        // デフォは石タブ
        return MailListType.Stone;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    protected override void StartInit()
    {
        Init();

        // Init has already wired the tab buttons; the chosen tab is then rendered by UpdateUI.
        selectMailListType = GetShowMailTab();

        UpdateUI();

        base.StartInit();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init()
    {
        UpdateButtons();

        // メール削除.
        GameCore.instance.LoadC<MailController>().onMailDelete.AsObservable()
            .Subscribe(_ =>
        {
            // Re-renders the current tab after a delete. AddTo disposes this subscription when the
            // list object is destroyed.
            UpdateUI();
        })
            .AddTo(gameObject);

        // メール開封.
        GameCore.instance.LoadC<MailController>().onMailOpen.AsObservable()
            .Subscribe(_ =>
        {
            // Same re-render after a mail is opened, also disposed with this object.
            UpdateUI();
        })
            .AddTo(gameObject);
    }

    public void UpdateUI()
    {
        // Re-runs the tab handler with the stored selection, so both the tab visuals and the rows
        // refresh.
        OnTabButton(selectMailListType);
    }

    public void UpdateButtons()
    {
        // 受け取るボタン.
        if (view.receiveBtn != null)
        {
            GameView.UpdateButtonAction(view.receiveBtn, () =>
            {
                // Checks all categories, not only the selected tab. With no mail at all, a warning
                // is shown and no request is made.
                var list = GetUserMailList(0);
                if (list.IsEmpty())
                {
                    WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_MailRecieveDetail_All"), Localization.Get("CLOSE"));
                    return;
                }
                // Called with -1 here, whereas the detail window passes the id of a single mail.
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().MailReceiveDelete(-1));
            });
        }

        // トップのタブ.
        if (TopButton1 != null)
        {
            // Tab objects map to categories as tab1 Unit, tab2 Item, tab3 Stone and tab4 Other;
            // UpdateTab and GetTopButtonCount rely on the same mapping.
            GameView.UpdateButtonAction(TopButton1, OnTabButton, MailListType.Unit);
        }
        if (TopButton2 != null)
        {
            GameView.UpdateButtonAction(TopButton2, OnTabButton, MailListType.Item);
        }
        if (TopButton3 != null)
        {
            GameView.UpdateButtonAction(TopButton3, OnTabButton, MailListType.Stone);
        }
        if (TopButton4 != null)
        {
            GameView.UpdateButtonAction(TopButton4, OnTabButton, MailListType.Other);
        }
    }

    /// <summary>
    /// トップタブのコールバック.
    /// </summary>
    private void OnTabButton(object param)
    {
        // The parameter is the boxed int registered in UpdateButtons or passed in from UpdateUI.
        selectMailListType = (int)param;

        UpdateTab(selectMailListType);
        UpdateUIList(selectMailListType);
    }

    /// <summary>
    /// トップタブ更新.
    /// </summary>
    private void UpdateTab(int select)
    {
        if (TopButton1 != null)
        {
            GameView.UpdateAllSprite(TopButton1, select == MailListType.Unit ? "btn_01_on" : "btn_01_off");
        }
        if (TopButton2 != null)
        {
            GameView.UpdateAllSprite(TopButton2, select == MailListType.Item ? "btn_01_on" : "btn_01_off");
        }
        if (TopButton3 != null)
        {
            GameView.UpdateAllSprite(TopButton3, select == MailListType.Stone ? "btn_01_on" : "btn_01_off");
        }
        if (TopButton4 != null)
        {
            GameView.UpdateAllSprite(TopButton4, select == MailListType.Other ? "btn_01_on" : "btn_01_off");
        }

        // Loops over the category values 1 to 4, so the badges reflect every category whichever
        // tab is selected. The badge objects are used without a null check, so all four must be
        // assigned.
        for (int i = 1; i <= 4; i++)
        {
            var list = GetUserMailList(i);
            var countObj = GetTopButtonCount(i);
            if (list.IsEmpty())
            {
                countObj.SetActive(false);
            }
            else
            {
                countObj.SetActive(true);
            }
        }
    }

    private void UpdateUIList(int select = 0)
    {
        // The child count of the row container sets the upper bound for hiding leftover rows.
        int showCount = Objects.transform.childCount;
        List<UserMailModel> list = GetUserMailList(select);

        for (int i = 0; i < list.Count; i++)
        {
            GameObject cobj = objList.GetAt(i);
            UserMailModel mail = list[i];
            // A null from objList.GetAt means no pooled row exists at this index yet, so a new row
            // is generated and appended.
            if (cobj != null)
            {
                cobj.GetComponent<MailButtonAction>().Setting(mail);
                cobj.GetComponent<MailButtonAction>().UpdateUI();
                cobj.SetActive(true);
            }
            else
            {
                cobj = MailButtonAction.Generate(Objects, mail);
                cobj.SetActive(true);
                objList.Add(cobj);
            }
        }
        // Hides pooled rows beyond the new list length. For example, with 5 children and 2 mails,
        // the rows at indexes 2 to 4 are hidden.
        for (int i = list.Count; i < showCount; i++)
        {
            GameObject cobjchild = this.objList.GetAt(i);
            if (cobjchild != null)
            {
                cobjchild.SetActive(false);
            }
        }

        // NOTE: グリッドからオブジェクトが移動したり非表示になったりすると位置合わせが消えるため位置合わせ.
        var grid = ScrollGrid;
        if (grid != null)
        {
            grid.Reposition();
        }

        SettingScroll();
    }

    public override string GetTitleName()
    {
        return Localization.Get("MailList_Header_Title");
    }
}
