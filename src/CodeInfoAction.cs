/*
 * A window where the user types a gift code and redeems it over HTTP. Create defers Init and
 * UpdateUI until OnStartAct fires. UpdateUI binds the execute button to ExchangeGiftCode, which
 * blocks clicks, shows the loading indicator and sends a GET request built from the product code,
 * user id, code and SDK type. It then reads the JSON reply and shows either the granted rewards or
 * a warning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コード
/// </summary>
public class CodeInfoAction : CommonWindowAction
{
    [SerializeField]
    private UIInput inputCode;
    [SerializeField]
    private UIButton exeBtn;

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(int depth)
    {
        var obj = GameView.CreateObject("UI/Window/CodeWindow", GameCore.instance.Main, depth);
        CodeInfoAction act = obj.AddComponentSafe<CodeInfoAction>();
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        // Init and UpdateUI are not run here; they run later, when OnStartAct is raised.
        act.OnStartAct.AddListener(() =>
        {
            act.Init();
            act.UpdateUI();
        });
        act.PlayWindow();
        return obj;
    }

    protected override string ButtonTextOK { get { return string.Empty; } }
    protected override string ButtonTextNG { get { return string.Empty; } }

    public void UpdateUI()
    {
        SingleMode();
        if (exeBtn != null)
        {
            GameView.UpdateButtonAction(exeBtn.gameObject, () =>
            {
                if (inputCode != null)
                {
                    // An empty or null code returns without sending a request, and the window
                    // stays open.
                    if (CustomString.IsNullOrEmpty(inputCode.value))
                    {
                        return;
                    }
                    GameCore.instance.StartCoroutine(ExchangeGiftCode(inputCode.value));
                }
            });
        }
    }

    private IEnumerator ExchangeGiftCode(string giftCode)
    {
        // Clicks stay disabled for the whole request and are turned back on either in the network
        // error branch or after the reply has been handled.
        GameCore.instance.ActiveClick(false);
        GameCore.instance.ActiveNowLoad(true);

        string appId = Zenvalor.LANLAVEX_Mgr.GetProductCode();
        string channelTag = Zenvalor.LANLAVEX_Mgr.GetSDKType();
        string zoneTag = "default";
        string lang = "zh";
        // The values fill GiftCodeUrl's placeholders in this order: product code, user id, gift
        // code, SDK type, then the fixed zone "default" and language "zh".
        string url = CustomString.Formats(GameDefine.GiftCodeUrl, appId, UserModel.myUser.userId, giftCode, channelTag, zoneTag, lang);
        Debug.Log("ExchangeGiftCode Start : url = " + url);

        WWW www = new WWW(url);
        yield return www;

        GameCore.instance.ActiveNowLoad(false);

        // A transport error re-enables clicks, shows a network warning and ends the coroutine
        // without parsing any body.
        if (!string.IsNullOrEmpty(www.error))
        {
            GameCore.instance.ActiveClick(true);
            Debug.LogError("ExchangeGiftCode Fail : error = " + www.error);
            WarningAction.Create(Localization.Get("NET_ERROR"), Localization.Get("CodeInfo_LinkError"), 7000);
            yield break;
        }

        string json = www.text;
        Debug.Log("ExchangeGiftCode Result : json = " + json);

        JsonObject jo = new JsonObject(json);
        int retcode = jo.GetInt("code");
        string retmsg = jo.GetString("msg");

        // Code 0 means success; any other code shows the server's msg text as the error detail.
        if (retcode == 0)
        {
            List<GameRewardModel> rewards = new List<GameRewardModel>();
            var extra = jo.GetDictionary("extra");
            if (extra != null && extra.ContainsKey("add_reward_list"))
            {
                // Each entry of extra.add_reward_list becomes a GameRewardModel from its
                // reward_type, reward_id and reward_value, with 0 as the fourth argument.
                List<object> list = (List<object>)extra["add_reward_list"];
                if (list != null && list.Count > 0)
                {
                    foreach (object obj in list)
                    {
                        JsonObject reward_jo = new JsonObject(obj);
                        GameRewardModel reward = new GameRewardModel(reward_jo.GetInt("reward_type"), reward_jo.GetInt("reward_id"), reward_jo.GetInt("reward_value"), 0);
                        rewards.Add(reward);
                    }
                }
            }
            // A success reply with no reward entries shows an "empty" confirmation instead of the
            // reward window; the mail reload runs only when rewards were found.
            if (rewards.Count > 0)
            {
                ItemGetWindowAction.Create(1005, rewards, null);
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().ReloadOnly());
            }
            else
            {
                WarningAction.Create(Localization.Get("CONFIRMATION"), Localization.Get("CodeInfo_IsEmpty"), 7000);
            }
        }
        else
        {
            WarningAction.Create(Localization.Get("ERROR"), retmsg, 7000);
        }

        GameCore.instance.ActiveClick(true);
    }
}
