/*
 * Window that sends a message to one user. Create instantiates the window at a given depth, stores
 * the target id, wires the send button and plays the window. Sending or closing destroys the
 * window.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// NOTE: メール送信ウィンドウ
/// </summary>
public class MailSendAction : CommonWindowAction
{
    public static GameObject Create(GameObject parent, int depth, int user_id)
    {
        var obj = GameView.CreateObject("UI/Mail/MailSendWindow", parent, depth);
        var act = obj.AddComponentSafe<MailSendAction>();
        // The main panel is placed one depth above the given depth, so NGUI draws it over anything
        // at that depth.
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        act.Init(user_id);
        act.UpdateUI();
        act.PlayWindow();
        return obj;
    }

    private int user_id;

    protected override string Title { get { return string.Empty; } }
    protected override string ButtonTextOK { get { return string.Empty; } }
    protected override string ButtonTextNG { get { return Localization.Get("CLOSE"); } }
    protected override string Detail { get { return string.Empty; } }

    public void Init(int id)
    {
        user_id = id;
        Init();
    }

    public void UpdateUI()
    {
        GameView.UpdateButtonAction(Window.FindChild("Input/Button"), ActionSend);
    }

    public void ActionSend()
    {
        // Sends whatever GameValue.tempString holds at tap time. The coroutine runs on GameCore,
        // so destroying this window right afterwards does not stop the send.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Send(user_id, GameValue.tempString));
        Destroy(gameObject);
    }

    public override void ActionNG()
    {
        Destroy(gameObject);
    }
}
