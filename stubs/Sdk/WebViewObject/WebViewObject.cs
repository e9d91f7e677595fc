// Stand-in for the unity-webview plug-in (WebViewObject): a web view with no browser behind it. It
// keeps what it is told (visibility, margins, the URLs to open in the browser) and "loads" a URL
// by reporting it to the loaded callback, as a page that loaded; it fetches nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> onLoaded;
    string url;
    bool visible;
    int marginLeft, marginTop, marginRight, marginBottom;
    string[] browserUrls;

    /// <summary>Sets the callbacks: messages from the page, errors and page loads.</summary>
    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
    {
        onLoaded = ld;
    }

    public void LoadURL(string url)
    {
        this.url = url;
        onLoaded?.Invoke(url);
    }

    public void SetVisibility(bool visible)
    {
        this.visible = visible;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        marginLeft = left;
        marginTop = top;
        marginRight = right;
        marginBottom = bottom;
    }

    /// <summary>URLs that open in the device's browser rather than in the view.</summary>
    public void SetBrowserURL(string[] urls)
    {
        browserUrls = urls;
    }
}
