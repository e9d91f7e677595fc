/*
 * A debug warning window from the DebugWarningFit prefab that shows a given text and refits its
 * frame to that text through FitSpriteLabel. Create runs Init, SetDetail and PlayWindow in that
 * order and returns the component.
 */
using UnityEngine;

public class DebugWarningWindowAction : CommonWindowAction
{
    [SerializeField]
    private FitSpriteLabel fitSpriteLabel;

    /// <summary>
	/// 生成
	/// </summary>
	public static DebugWarningWindowAction Create(int depth, string detail)
    {
        GameObject go = GameView.CreateObject("UI/Window/DebugWarningFit", GameCore.instance.Main, depth);
        DebugWarningWindowAction act = go.AddComponentSafe<DebugWarningWindowAction>();
        GameView.SetUIPanelDepthAll(go, depth);
        act.Init();
        act.SetDetail(detail);
        act.PlayWindow();
        return act;
    }

    public override void Init()
    {
        base.Init();

        if (fitSpriteLabel != null)
        {
            // The fit is applied here once for the initial text and again in SetDetail after the
            // real text is set.
            fitSpriteLabel.SetFit();
        }
    }

    public void SetDetail(string detail)
    {
        if (DetailLabel != null)
        {
            DetailLabel.text = detail;
            if (fitSpriteLabel != null)
            {
                // Refits only when the detail label exists, so the frame matches the final text.
                fitSpriteLabel.SetFit();
            }
        }
    }

    /// <summary>
    /// The NG button shows a plain "×" rather than a localized label.
    /// </summary>
    protected override string ButtonTextNG { get { return "×"; } }
}
