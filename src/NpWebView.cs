/*
 * Opens an Android in-app web view on a portal address and then hides the floating window. The
 * address carries the user ticket, the channel user id and a fixed app id and name as query
 * parameters.
 */
using UnityEngine;
using Zenvalor;

/// <summary>
/// npweb open 시리즈는 해당 클래스로 옮긴다.
/// </summary>
public class NpWebView : MonoBehaviour
{
    public NpWebView()
    {
    }

    public static void Open()
    {
        Open(false);
    }

    /// <summary>
    /// Placeholders 0 to 3 in either template are filled, in that order, with token, otId, appId
    /// and appName; the public Open always passes false.
    /// </summary>
    static void Open(bool isDebug)
    {
        string url;

        if (isDebug == true)
            url = "http://203.0.113.10:3000/?token={0}&otId={1}&appId={2}&appName={3}";
        else
            url = "https://webportal.example?token={0}&otId={1}&appId={2}&appName={3}";

        string token = LANLAVEX_Mgr.GetUserTicket();
        string otId = LANLAVEX_Mgr.GetChannelUserId();
        int appId = 129;
        string appName = "Quiz";

        url = CustomString.Formats(url, token, otId, appId, appName);

        Debug.Log("NpWebView.Open : appId = " + appId + ", appName = " + appName);


        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // The builder is constructed with the current activity, create returns the web view
        // object, and show loads the formatted address.
        AndroidJavaObject throwObject = new AndroidJavaObject("com.zentero.tool.ZenteroTool$BuilderWebView", jo);
        AndroidJavaObject webView = throwObject.Call<AndroidJavaObject>("create");
        webView.Call("show", url);

        LANLAVEX_Mgr.HideFloatingWindow();

        Debug.Log("NpWebView.Open End");
    }
}
