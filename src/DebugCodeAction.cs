/*
 * Opens a debug window that shows the current user's game key in a text field and, when its button
 * is pressed, writes the edited text back as the new game key and then runs the cancel action.
 * Create builds, wires and starts the window in one call.
 */
using UnityEngine;

/// <summary>
/// デバック用のコード入力
/// </summary>
public class DebugCodeAction : CommonWindowAction
{
    /// <summary>
    /// タイトル
    /// </summary>
    protected override string Title { get { return "ゲームキーの入力"; } }

    /// <summary>
    /// 説明
    /// </summary>
    protected override string Detail { get { return "変更するゲームキーを入力してください"; } }

    /// <summary>
    /// キャンセルボタンの文字列
    /// </summary>
    protected override string ButtonTextNG { get { return Localization.Get("CLOSE", true); } }

    /// <summary> ウィンドウを生成 </summary>
    public static GameObject Create(int depth)
    {
        GameObject ret = GameView.CreateObject("UI/Window/DebugCodeWindow", GameCore.instance.Main, depth);
        var action = ret.AddComponentSafe<DebugCodeAction>();

        // The panel sits one depth above the requested window depth, so a depth of 10 gives a
        // panel depth of 11.
        action.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        action.Init();
        action.UpdateUI();
        action.PlayWindow();
        return ret;
    }

    /// <summary>
    /// UIを更新
    /// </summary>
    public void UpdateUI()
    {
        SingleMode();

        Window.FindChild("Input1").GetComponent<UIInput>().value = UserModel.myUser.gameKey;

        GameView.UpdateButtonAction(Window.FindChild("Button"), ActionUpdate);
    }

    /// <summary>
    /// はいが押されたときのコールバック
    /// </summary>
    public void ActionUpdate()
    {
        string code = Window.FindChild("Input1").GetComponent<UIInput>().value;

        // The field's text is written to the user model before the cancel action runs.
        UserModel.myUser.gameKey = code;

        ActionNG();
    }
}
