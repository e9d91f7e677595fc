/*
 * Menu entry button that either runs a named built-in action or calls a supplied callback when
 * tapped. The string overload of Create stores an action key and a badge flag. The callback
 * overload leaves the key empty, so Action falls through to its default branch and invokes the
 * callback. UpdateUI binds Action as the tap handler, and most actions start a controller
 * coroutine on GameCore rather than on the button itself.
 */
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// メニューボタン
/// </summary>
public class MenuButtonAction : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private GameObject countObj;

    /// <summary>
    /// アクション.
    /// </summary>
    private string action = string.Empty;
    /// <summary>
    /// Used only by the default branch of Action, so it runs only when the action key matches none
    /// of the known cases.
    /// </summary>
    private GameCore.Callback callback;

    public static GameObject Create(GameObject parent, string name, string action, bool isShowCount = false)
    {
        var obj = GameView.CreateObject("UI/Menu/MenuButton", parent);
        var act = obj.AddComponentSafe<MenuButtonAction>();
        act.Setting(name, action, isShowCount);
        act.UpdateUI();
        return obj;
    }

    /// <summary>
    /// Does not touch the count badge, which keeps whatever state the prefab has.
    /// </summary>
    public static GameObject Create(GameObject parent, string name, GameCore.Callback callback)
    {
        var obj = GameView.CreateObject("UI/Menu/MenuButton", parent);
        var act = obj.AddComponentSafe<MenuButtonAction>();
        act.Setting(name, callback);
        act.UpdateUI();
        return obj;
    }

    private void UpdateName(string name)
    {
        if (label != null)
        {
            label.text = name;
        }
    }

    /// <summary>
    /// Badge visibility is set only here; the callback overload leaves it unchanged.
    /// </summary>
    public void Setting(string name, string action, bool isShowCount = false)
    {
        UpdateName(name);
        this.action = action;
        SetShowCount(isShowCount);
    }

    public void Setting(string name, GameCore.Callback callback)
    {
        UpdateName(name);
        this.callback = callback;
    }

    public void SetShowCount(bool isShow)
    {
        if (countObj != null)
        {
            countObj.SetActive(isShow);
        }
    }

    public void UpdateUI()
    {
        GameView.UpdateButtonAction(gameObject, Action);
    }

    /// <summary>
    /// アクション.
    /// </summary>
    public void Action()
    {
        // Unknown keys, including the empty default, fall to the callback; if the callback is
        // null, the tap does nothing.
        switch (action)
        {
            case "title":
                WarningAction.CreateForTitleBack();
                break;
            case "friend":

                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<FriendController>().Top(0));

                break;
            case "coin":

                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList(0));
                break;
            case "coin_shop":

                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().LoadAndList(0));
                break;

            case "convert_info":
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ConvertController>().PasswordConfirm());
                break;
            case "code_info":
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CodeController>().Info());
                break;
            case "lobi":
                // Opens the community page directly instead of going through a controller
                // coroutine.
                LobiOffcialCommunity.Open();
                break;
            case "store_review":
                WarningAction.CreateForStoreReview(1);
                break;
            case "option":
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().OptionSettingMenu());
                break;
            // NOTE: 問い合わせフォームリンク.
            case "mail_form":
                var url = MasterDefineModel.GetMailFormURL();
                url += "&gameid=" + UserModel.myUser.gameId + "&playername=" + WWW.EscapeURL(UserModel.myUser.displayName);
                GameView.OpenLink(url);
                break;

            // NOTE: 攻略サイト.
            case "capture_site":
                var url2 = MasterDefineModel.GetCaptureSiteURL();
                Debug.Log("GameView.OpenLink : capture_site = {0}".Formats(url2));
                GameView.OpenLink(url2);
                break;

			// NOTE: FACEBOOK開く
			case "facebook_site":
				// The Facebook, Twitter and game_with entries all go through MenuOpenURL,
				// differing only in the integer passed.
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().MenuOpenURL(2));
				break;

			// NOTE: TWITTER開く
			case "twitter_site":
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().MenuOpenURL(1));
                break;

			// NOTE: game with
			case "game_with":
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MenuController>().MenuOpenURL(3));
				break;
			
            default:
                if (callback != null)
                {
                    callback();
                }
                break;
        }
    }
}
