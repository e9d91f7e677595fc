/*
 * Runs the ticket gacha screen, with one form per TopTicketList gacha laid out in a scrolling
 * grid. StartInit saves TICKET as the last gacha screen type and clears the saved gacha id.
 * UpdateUI then reuses or creates a form per gacha, hides spare forms and binds single, multi and
 * detail actions. Back from the header reopens the TOP gacha screen.
 */
using UnityEngine;
using System.Collections.Generic;


public class GachaUITopTicketAction : CommonUIAction {
    #region ViewClass

    [System.Serializable]
	public class View {
		public UIGrid grid;
		public UIScrollView scrollView;
	}

	#endregion ViewClass
    [SerializeField] View view;

    /// <summary>
    /// Forms placed in the inspector. UpdateList reuses them by position before it creates new
    /// ones.
    /// </summary>
    [SerializeField] List<GachaUIFormTicketAction> ticketList = new List<GachaUIFormTicketAction>();

    GameObject TopPanel
    {
        get
        {
            return TopAnchor.FindChild("TopPanel");
        }
    }

    /// <summary>
    /// Looks up the header as a child of TopPanel, which is itself found under TopAnchor.
    /// </summary>
    protected override GameObject Header
    {
        get
        {
            return TopPanel.FindChild("Header");
        }
    }

    /// <summary>
    /// Fetched from InfoGachaModels on first access and reused after that.
    /// </summary>
    List<InfoGachaModel> _infoGachaList;
    List<InfoGachaModel> infoGacha
    {
        get
        {
            if (_infoGachaList == null)
            {
                _infoGachaList = InfoGachaModels.Instance.TopTicketList;
            }
            return _infoGachaList;
        }
    }

    protected override void Awake()
    {
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
        initEndShowMissionClear = true;
    }
    protected override void StartInit()
    {
        UserModel.myUser.SetSaveDataTable(SaveDataTable.GachaTopType.PREV_GACHA_UI_TYPE.ToString(), GachaUITopAction.TopType.TICKET);
        UserModel.myUser.SetSaveDataTable(SaveDataTable.GachaTopType.PREV_GACHA_UI_ID.ToString(), -1);
        UpdateUI();
        base.StartInit();
    }

    protected override void StartTrasitionEnd()
    {
        // Back from the header opens the gacha top with type TOP.
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaTopUI(GachaUITopAction.TopType.TOP));
        };
        base.StartTrasitionEnd();
    }

    public void UpdateUI()
    {
        UpdateBg();
        UpdateList();
        CheckShowGachaExtra();
    }

    /// <summary>
    /// Example: with 2 gachas and 4 inspector forms, forms 0 and 1 are updated and shown, and 2 and
    /// 3 are hidden. With 3 gachas and 1 form, gachas 1 and 2 get newly created forms that are not
    /// added to ticketList.
    /// </summary>
    void UpdateList()
    {
        UIGrid grid = view.grid;
        int num = 0;
        for (; num<infoGacha.Count; num++)
        {
            InfoGachaModel gacha = infoGacha[num];
            GachaUIFormTicketAction form = ticketList.GetAt(num);
            if (form != null) {
                form.UpdateUI(gacha);
            } else {
                form = GachaUIFormTicketAction.Create(grid.gameObject, gacha);
            }
            if (!form.gameObject.activeSelf) { form.gameObject.SetActive(true); }
            // Single and multi start the controller's confirm coroutines directly, with no
            // CheckConsume call here. Each closure captures its own gacha, because gacha is
            // declared inside the loop.
            form.SetAction(() =>
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmSingle(gacha, gacha.ConsumeSingle));
            },
            () =>
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmMulti(gacha, gacha.ConsumeMulti));
            },
            () =>
            {
                WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("Warning_GachaDetail"), string.Format(MasterDefineModel.GetValueToString("GACHA_DETAIL_URL"), gacha.id.ToString()));
            }
            );
        }
        // num continues from the gacha count, so every inspector form beyond that count is hidden.
        for (; num<ticketList.Count; num++) {
            var form = ticketList.GetAt(num);
            if (form != null) { form.gameObject.SetActive(false); }
        }
        // The scroll position is reset and the grid relaid out after the forms change.
        if (view.scrollView != null) {
            view.scrollView.ResetPosition();
        }
        if (grid != null) {
            grid.Reposition();
        }
    }
    void UpdateBg()
	{
        if (BgSprite != null)
		{
            UIAtlas atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGachaAtlasKey);
            BgSprite.atlas = atlas;
			BgSprite.spriteName = GameUIDefine.BgSpriteKey();
		}
    }

    /// <summary>
    /// Shows GachaExtraWindowAction on Main when GameValue.gachaExtra has entries. A null or empty
    /// list does nothing.
    /// </summary>
    void CheckShowGachaExtra()
    {
        var _list = GameValue.gachaExtra;
        if (_list == null || _list.IsEmpty()) { return; }
        GachaExtraWindowAction.Create(GameCore.instance.Main, 2000, _list);
    }


    public override string GetTitleName()
    {
        return Localization.Get("GachaTopTicket_GachaHeader_Title");
    }

     public override int GetFooterType()
    { return FooterType.Gacha;}
}
