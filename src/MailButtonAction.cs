/*
 * Renders one row of the mail list and opens the mail when tapped. Generate instantiates the
 * prefab, binds the mail with Setting and calls UpdateUI; MailListAction calls the same pair again
 * when it reuses a row for another mail. The row shows the name, short text, an optional deletion
 * countdown and the creation date. It shows a reward icon only while the mail's present can still
 * be received, and the icon object is created once and then shown, hidden or updated.
 */
using UnityEngine;
using System;
using UniRx;

/// <summary>
/// NOTE: メールボタン
/// </summary>
public class MailButtonAction : MonoBehaviour
{
    [SerializeField]
    private View view;

    [System.Serializable]
    public class View
    {
        public GameObject button;
        public UILabel deadLineLabel;
        public UILabel dateLabel;
        public UILabel nameLabel;
        public UILabel detailLabel;
        public GameObject iconPos;  // アイコンを表示したい位置(空のオブジェクト)
    }

    /// <summary>
    /// Must be set through Setting before UpdateUI, which reads it without a null check.
    /// </summary>
    private UserMailModel mail;

    private ItemIconAction itemIcon;

    public static GameObject Generate(GameObject parent, UserMailModel mail)
    {
        var cobj = GameView.CreateObject("UI/Mail/ButtonMail", parent);
        var act = cobj.AddComponentSafe<MailButtonAction>();
        act.Setting(mail);
        act.UpdateUI();

        return cobj;
    }

    public void Setting(UserMailModel mail)
    {
        this.mail = mail;
    }

    public void UpdateUI()
    {
        view.nameLabel.text = mail.DisplayName;
        view.detailLabel.text = mail.DisplayShortText;

        // 受け取っていないけど受け取れる場合はスプライト切り替え.
        bool isPresent;
        isPresent = !mail.IsPresentOpen && mail.IsPresent;

        // A present mail that has already been received gives false here, so any icon left from an
        // earlier mail on this reused row is hidden.
        if (isPresent)
        {
            SetPresentSprite(mail);
        }
        else if (itemIcon != null)
        {
            itemIcon.gameObject.SetActive(false);
        }

        // The handler reads the mail field when tapped, so a row rebound by Setting opens its
        // current mail.
        GameView.UpdateButtonAction(
            gameObject,
            () =>
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().OpenMail(mail));
            });

        if (view.deadLineLabel != null)
        {
            string deadLineText = string.Empty;

            // The countdown text is built only when the master define flag is on; otherwise the
            // label is cleared to empty.
            if (MasterDefineModel.GetDeleteMailTimeFlg())
            {
                DateTime dtLimit = mail.DeleteDateLeft();
                deadLineText = Localization.Get("TIME_AFTER") + XDate.GetTimeLeftTextHour(XDate.GetUnixTime(dtLimit));
            }

            view.deadLineLabel.text = deadLineText;
        }

        if (view.dateLabel != null)
        {
            var date = mail.CreateDate();
            view.dateLabel.text = date.ToString("yyyy/MM/dd");
        }
    }

    /// <summary>
    /// プレゼントのアイコンを表示.
    /// </summary>
    private void SetPresentSprite(UserMailModel mail)
    {
        if (view.iconPos == null || mail == null)
        {
            return;
        }

        // Any exception while reading the reward or building the icon is caught and dropped, so
        // UpdateUI still goes on to wire the button and fill the remaining labels.
        try
        {
            var gr = mail.GameReward;
            if (itemIcon == null)
            {
                itemIcon = ItemIconAction.Create(view.iconPos, gr, true);
            }
            else
            {
                itemIcon.gameObject.SetActive(true);
                itemIcon.UpdateUI(gr, true);
            }
        }
        catch { }
    }
}
