/*
 * Detail window for one mail. It shows the mail's title and body and arranges the receive and
 * close buttons according to the mail's type and state. Create assigns userMail and defers Init
 * and UpdateUI to the start event, then plays the window. Receiving runs MailReceiveDelete for
 * this mail's id, and the window destroys itself when the controller reports a deletion.
 */
using UnityEngine;
using System.Collections;
using UniRx;

/// <summary>
/// NOTE: メールの詳細ウィンドウ
/// </summary>
public class MailWindowAction : CommonWindowAction
{
    /// <summary>
    /// 表示するメール
    /// </summary>
    public UserMailModel userMail;

    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _detail;

    [SerializeField]
    private GameObject btnNg;

    [SerializeField]
    private UIButton btnOther;

    [SerializeField]
    private UILabel btnOtherLabel;

    protected override string ButtonTextOK { get { return string.Empty; } }
    protected override string ButtonTextNG { get { return string.Empty; } }

    public static GameObject Create(GameObject parent, int depth, UserMailModel userMail)
    {
        var obj = GameView.CreateObject("UI/Mail/MailDetail", parent);
        var act = obj.AddComponentSafe<MailWindowAction>();
        GameView.SetUIPanelDepthAll(obj, depth);
        act.userMail = userMail;

        // Init and UpdateUI run only once the start event fires, after userMail has been assigned.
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
        if (_title != null)
        {
            _title.text = userMail.DisplayName;
        }

        if (_detail != null)
        {
            _detail.text = userMail.DisplayText;
        }

        // メッセージ表示タイプ.
        if (userMail.type == (int)MasterMailModel.MailType.OPERATION)
        {
            // 未開封なら2つのボタンを表示.
            if (!userMail.IsOpen)
            {
                // Unopened mail: the receive button is hidden and the close button moves to x 120.
                btnOther.gameObject.SetActive(false);
                CustomGameObject.SetPositionX(btnNg, 120f);
            }
            // 受け取った状態ならプレゼントボタンを使用不能にする.
            else if (userMail.IsPresentOpen)
            {
                // Already received: the receive button stays visible but disabled, with the
                // localized end label.
                btnOther.isEnabled = false;
                btnOtherLabel.text = Localization.Get("MailDetail_ButtonOther_Label_End");
            }
            // 開封済み未取得ならボタンを移動.
            else
            {
                // Opened but not received: receive moves to x 120 and close moves to x -120, so
                // the two sit side by side.
                CustomGameObject.SetPositionX(btnOther.gameObject, 120f);
                CustomGameObject.SetPositionX(btnNg, -120f);
            }

            // プレゼント受け取りボタン押下時コールバック.
            GameView.UpdateButtonAction(btnOther.gameObject,
                () =>
                {
                    // 処理中に押さないように.
                    if (userMail.IsPresentOpen) return;

                    // Started on GameCore, so the request is not tied to this window, which the
                    // delete subscription below may destroy.
                    GameCore.instance.StartCoroutine(PresentProcess());
                });
        }
        else if (userMail.type == 1)
        {
            // Type 1 mails show only the close button, at x 120.
            CustomGameObject.SetPositionX(btnNg, 120f);
            btnOther.gameObject.SetActive(false);
        }

        // メール削除.
        GameCore.instance.LoadC<MailController>().onMailDelete.AsObservable()
            .Subscribe(_ =>
        {
            // Each UpdateUI call adds one such subscription, and AddTo disposes all of them when
            // the window is destroyed.
            Destroy(gameObject);
        })
            .AddTo(gameObject);
    }

    private System.Collections.IEnumerator PresentProcess()
    {
        // Receives and deletes only this mail by its id, whereas the list's bulk receive passes
        // -1.
        yield return GameCore.instance.LoadC<MailController>().MailReceiveDelete(userMail.id);
    }

    #region 継承

    public override void ActionOK()
    {
        // OK triggers the same receive as the present button, but without its IsPresentOpen check.
        GameCore.instance.StartCoroutine(PresentProcess());
    }

    #endregion
}
