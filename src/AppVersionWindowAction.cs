/*
 * Shows a yes/no version warning built from the "UI/Window/Warning" prefab, with title and text
 * chosen by versionStatus. Create stores the status and url on the new component before Init and
 * PlayWindow run. OK opens the url and closes the window. NG with status 2 sets
 * GameLogin.versionStatus to 1 and restarts the game rule coroutine. With status 0 it only runs
 * the base NG handling.
 */
using UnityEngine;

public class AppVersionWindowAction : CommonWindowAction
{
    private string url;
    /// <summary>
    /// Only 0 and 2 are handled; any other value gives an empty title and detail and a plain NG.
    /// </summary>
    private int versionStatus = 0;

    public static GameObject Create(int depth, int versiontStatus, string url)
    {
        var obj = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
        AppVersionWindowAction act = obj.AddComponentSafe<AppVersionWindowAction>();
        // The main panel is drawn one depth above the depth the window object was created at.
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        act.versionStatus = versiontStatus;
        act.url = url;
        // The status and url fields are assigned before Init and PlayWindow, so the Title and
        // Detail getters see the final values.
        act.Init();
        act.PlayWindow();
        return obj;
    }

    protected override string Title
    {
        get
        {
            if (versionStatus == 0)
            {
                return Localization.Get("Warning_AppVersionTitle");
            }
            else if (versionStatus == 2)
            {
                return Localization.Get("CONFIRMATION");
            }
            return string.Empty;
        }
    }

    protected override string Detail
    {
        get
        {
            if (versionStatus == 0)
            {
                return Localization.Get("Warning_AppVersion_Detail");
            }
            else if (versionStatus == 2)
            {
                // Status 2 reuses the status 0 detail text and appends a second localized line
                // after it.
                return Localization.Get("Warning_AppVersion_Detail") + Localization.Get("Warning_AppVersion_Detail_Continue");
            }
            return string.Empty;
        }
    }

    protected override string ButtonTextOK { get { return Localization.Get("YES"); } }
    protected override string ButtonTextNG { get { return Localization.Get("NO"); } }

    public override void Init()
    {
        base.Init();
    }

    public override void ActionOK()
    {
        // The same url is opened whatever the status; the window is then closed through the base
        // close action.
        Application.OpenURL(url);
        base.ActionClose();
    }

    public override void ActionNG()
    {
        if (versionStatus == 0)
        {
            // Quit
        }
        else if (versionStatus == 2)
        {
            // Continue
            GameLogin.versionStatus = 1;
            // This coroutine is started on GameCore.instance, so it keeps running after this
            // window's object goes away.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().GameRule());
        }

        base.ActionNG();
    }

}
