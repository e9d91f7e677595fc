/*
 * Builds the scrolling list of menu buttons. Each button is created through MenuButtonAction and
 * named List0, List1 and so on, in creation order, from a running counter. StartInit fills the
 * list, then either starts the tutorial's convert-page coroutine or re-enables clicks. The index
 * returned for the convert button is stored on TutorialController. Some entries are conditional:
 * the code entry is left out while GameLogin.IsReview is true, and the capture-site and credit
 * entries appear only when their master-defined URLs are non-empty. A button takes either an
 * action string or a callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuListAction : CommonUIAction
{
    /// <summary>
    /// Next index used for both the button name and the return value of CreateButton. It is not
    /// reset in this class, so a second UpdateUI call continues numbering from where the first
    /// stopped.
    /// </summary>
    int buttonNumber = 0;

    protected override void StartInit()
    {
        enabled = true;
        UpdateUI();

        base.StartInit();
        // UpdateUI has already run at this point, so ConvertButtonNumber is set before the
        // tutorial coroutine starts. ActiveClick(true) is only called outside the tutorial.
        if (UserModel.myUser.IsTutorial)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialConvertPage());
        }
        else
        {
            GameCore.instance.ActiveClick(true);
        }
    }

    public void UpdateUI()
    {
    	UpdateListUI();
    }

    void UpdateListUI()
    {
        var dataList = UserMailModels.Instance.GetRequest();
        // The friend button shows its count badge only when there are pending mail requests.
        // IsShowCount repeats the same test for callers that have no instance.
        var isShowCount = !CustomList.IsEmpty(dataList);

    	CreateButton(Localization.Get("FRIEND"), "friend", isShowCount);

    	CreateButton(Localization.Get("UserInfoWindow_Window_Title"), delegate () 
    	{
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().PlayerInfo());
        });

        CreateButton(Localization.Get("OtherMenuList_Objects_UserCenter"), delegate () 
    	{
    	    Zenvalor.LANLAVEX_Mgr.ShowUserCenter();
    	});

        // This index is always 3, because the friend, user info and user center buttons above are
        // created unconditionally and take 0 to 2. It is stored so the tutorial can refer to this
        // button.
        GameCore.instance.LoadC<TutorialController>().ConvertButtonNumber = CreateButton(Localization.Get("OtherMenuList_Objects_Convert"), "convert_info");

        if (!GameLogin.IsReview)
        {
            CreateButton(Localization.Get("OtherMenuList_Objects_Code"), "code_info");
        }

        CreateButton(Localization.Get("OtherMenuList_Objects_Option"), "option");

        CreateButton(Localization.Get("OtherMenuList_Objects_Community"), delegate() 
        {
            NpWebView.Open ();
        });

        Debug.Log(CustomString.Formats("capture_site = {0}", MasterDefineModel.GetCaptureSiteURL()));
        // An empty URL string leaves the capture-site entry out entirely.
        if (MasterDefineModel.GetCaptureSiteURL() != string.Empty)
        {
            CreateButton(Localization.Get("OtherMenuList_Objects_CaptureSite"), "capture_site");
        }

        if (MasterDefineModel.GetInfoSpecialThanksURL() != string.Empty)
        {
            CreateButton(Localization.Get("OtherMenuList_Objects_Credit"), delegate ()
            {
                WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("OtherMenuList_Objects_Credit"), MasterDefineModel.GetInfoSpecialThanksURL(), 30000);
            });
        }

        CreateButton(Localization.Get("OtherMenuList_Objects_Title"), "title");

    	// Layout is recomputed only after every button exists, and then the scroll is set up.
    	var grid = ScrollGrid;
        if (grid != null)
        {
            grid.Reposition();
        }
        SettingScroll();
    } 

    /// <summary>
    /// Returns the index the button was given, then advances the counter. For example, the fifth
    /// call names its object List4 and returns 4.
    /// </summary>
    public int CreateButton(string name, string action, bool isShowCount = false)
    {
        var buttonObject = MenuButtonAction.Create(Objects, name, action, isShowCount);
        buttonObject.name = "List" + buttonNumber;
        var number = buttonNumber;
        buttonNumber++;
        return number;
    }

    public int CreateButton(string name, GameCore.Callback callback)
    {
        var buttonObject = MenuButtonAction.Create(Objects, name, callback);
        buttonObject.name = "List" + buttonNumber;
        var number = buttonNumber;
        buttonNumber++;
        return number;
    }

    public override string GetTitleName()
    {
    	return Localization.Get("OtherMenuList_Header_Title");
    }

    /// <summary>
    /// Same mail-request test as UpdateListUI, available without a menu instance.
    /// </summary>
    public static bool IsShowCount()
    {
        var Count = false;

        var dataList = UserMailModels.Instance.GetRequest();
        Count = !CustomList.IsEmpty(dataList);

        return Count;
    }
}
