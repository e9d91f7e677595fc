/*
 * Shows the code entry window and sends a campaign code to the server. Execute escapes the code,
 * sends it and checks the reply flags in a fixed order; the first failing check shows its message
 * and ends the coroutine. Only when every check passes is the reply applied to the user data and a
 * success message shown.
 */
using UnityEngine;
using System.Collections;

public class CodeController : CommonController
{
    #region 基本
    //コード入力ボタン
    public IEnumerator Info()
    {
        GameCore.instance.ActiveClick(false);
        CodeInfoAction.Create(1000);
        yield return null;

        GameCore.instance.ActiveClick(true);
    }

    //コード入力
    public IEnumerator Execute(string code)
    {
        GameCore.instance.ActiveClick(false);

        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "campaign/recieve_code");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
        gameApi.AddParam("code", WWW.EscapeURL(code));
        yield return ExecuteAndNowLoad(gameApi);

        JsonObject result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.None);
        if (result == null) yield break;

        // The checks run in order: campaign ended, code invalid, already used, not received. For
        // example, a reply with campaign_end true shows Failed1 even if already is also true.
        if (result.GetBool("campaign_end"))
        {
            WarningAction.CreateSingle(
                Localization.Get("CONFIRMATION"),
                Localization.Get("Warning_CodeDetail_Failed1"),
                Localization.Get("CLOSE"), 6000);
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        if (!result.GetBool("check_code"))
        {
            WarningAction.CreateSingle(
                Localization.Get("CONFIRMATION"),
                Localization.Get("Warning_CodeDetail_Failed2"),
                Localization.Get("CLOSE"), 6000);
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        if (result.GetBool("already"))
        {
            WarningAction.CreateSingle(
                Localization.Get("CONFIRMATION"),
                Localization.Get("Warning_CodeDetail_Failed3"),
                Localization.Get("CLOSE"), 6000);
            GameCore.instance.ActiveClick(true);
            yield break;
        }
        if (!result.GetBool("recieved"))
        {
            WarningAction.CreateSingle(
                Localization.Get("CONFIRMATION"),
                Localization.Get("Warning_CodeDetail_Failed4"),
                Localization.Get("CLOSE"), 6000);
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        //成功
        GameDataModel.SetDataForUser(result);
        yield return null; 
        WarningAction.CreateSingle(
            Localization.Get("CONFIRMATION"),
            Localization.Get("Warning_CodeDetail_End"),
            Localization.Get("CLOSE"), 6000);

        GameCore.instance.ActiveClick(true);
    }
    #endregion
}
