/*
 * A read-only window showing the user's game ID and a password given to Create, with a button that
 * copies that password to the clipboard and confirms the copy. The password is stored on the
 * component before PlayWindow, and Init and UpdateUI run when OnStartAct fires.
 */
using UnityEngine;

/// <summary>
/// コード
/// </summary>
public class ConvertInfoAction : CommonWindowAction
{
    [SerializeField]
    private GameObject copyBtn;
    [SerializeField]
    private UIInput idInput;
    [SerializeField]
    private UIInput passInput;

    string password = string.Empty;
    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(int depth, string password)
    {
        var obj = GameView.CreateObject("UI/Window/ConvertInfoWindow", GameCore.instance.Main, depth);
        ConvertInfoAction act = obj.AddComponentSafe<ConvertInfoAction>();
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        act.password = password;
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

        // Both inputs are disabled so the user cannot edit them; their text is written directly
        // from code below.
        idInput.enabled = false;
        passInput.enabled = false;

        idInput.value = UserModel.myUser.gameId;
        // Both the input value and its label text are set, so the ID is shown even though the
        // input is disabled.
        idInput.label.text = UserModel.myUser.gameId;

        UpdateInfo();
        
        GameView.UpdateButtonAction(copyBtn, () =>
        {
            // The stored password field is copied, not the input's current text.
            UniClipboard.SetText(password);
            WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_CopyDetail_End"), Localization.Get("CLOSE"), 2000);
        });
    }

    public void UpdateInfo()
    {
        // The password is written only when the shown value differs from the stored one.
        if (passInput.value != password)
        {
            passInput.value = password;
            passInput.label.text = password;
        }
    }
}
