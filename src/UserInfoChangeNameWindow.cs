/*
 * A rename window that fills in the current display name and validates the entered name on button
 * press. It asks for confirmation and then starts UserController.ExecuteRename. The window does
 * not close itself on confirm; it closes when UserController.OnRename emits. That subscription
 * ends with the window's object.
 */
using System;
using UnityEngine;
using UniRx;

public class UserInfoChangeNameWindow : CommonWindowAction
{
    [SerializeField]
    private UIInput inputName;
    [SerializeField]
    private UIButton changeNameBtn;
    static GameCore.Callback btg;

    public static GameObject Create(int depth)
    {
        var obj = GameView.CreateObject("UI/UserInfo/UserInfoChangeNameWindow", GameCore.instance.Main, depth);
        UserInfoChangeNameWindow act = obj.AddComponentSafe<UserInfoChangeNameWindow>();
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        act.OnStartAct.AddListener(() =>
        {
            act.Init();
            act.UpdateUI();
        });
        act.PlayWindow();
        return obj;
    }

    public void UpdateUI()
    {
        if (inputName != null)
        {
            inputName.value = UserModel.myUser.displayName;
        }
        if (changeNameBtn != null)
        {
            GameView.UpdateButtonAction(changeNameBtn.gameObject, ActionRename);
        }
        // AddTo ties the subscription to this gameObject, so it is disposed when the window is
        // destroyed; each UpdateUI call adds one more subscription.
        GameCore.instance.LoadC<UserController>().OnRename
            .AsObservable()
            .Subscribe(_ =>
            {
                ActionClose();
            })
            .AddTo(this.gameObject);
    }

    public void ActionRename()
    {
        string name = string.Empty;
        if (inputName != null)
        {
            name = inputName.value;
        }
        // Empty, unchanged or whitespace-only names are rejected silently; for example, "  "
        // passes the first two checks and is stopped by the third.
        if (CustomString.IsNullOrEmpty(name)) return;
        if (name == UserModel.myUser.displayName) return;
        if (CustomString.IsNullOrWhiteSpece(name)) return;

        // The entered name is inserted into the confirmation text; NG does nothing, so the rename
        // window stays open.
        WarningAction.CreateOkAndNg(Localization.Get("CONFIRMATION"), CustomString.Formats(Localization.Get("Warning_PlayerNameChangeDetail"), name), () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().ExecuteRename(name));
        }, () => { }, 3000);
    }

    protected override string ButtonTextNG { get { return string.Empty; } }
}
