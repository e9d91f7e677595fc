/*
 * Main screen for a guild member. StartInit fills the info panel from GuildModel.selfGuild, binds
 * the chat and info tabs, and reopens the tab stored in the static prevWindowType. UpdateInfo also
 * binds the action buttons, each of which starts a GuildController coroutine. It reads the
 * player's jobId from GuildSelfModel.list[0] to disable the management buttons when jobId is 0,
 * and to swap leave for destroy when jobId is 2. After the transition, a non-zero jobId triggers a
 * quiet apply-list fetch that shows ApplyBatch when applicants exist. The tabs switch between the
 * GuildChatAction singleton and MainPanel.
 */
using UnityEngine;
using System.Linq;
using UniRx;

public class GuildTopAction : CommonUIAction
{
    [SerializeField]
    private GameObject BtnGuildMember;
    [SerializeField]
    private GameObject BtnSearchInvite;
    [SerializeField]
    private GameObject BtnChat;
    [SerializeField]
    private GameObject BtnOption;
    [SerializeField]
    private GameObject BtnDestroy;
    [SerializeField]
    private GameObject BtnLeave;
    [SerializeField]
    private GameObject BtnApplyList;
    [SerializeField]
    private GameObject BtnInviteList;
    [SerializeField]
    private UILabel GuildName;
    [SerializeField]
    private UILabel GuildMessage;
    [SerializeField]
    private UILabel MasterName;
    [SerializeField]
    private UILabel MemberCount;
    [SerializeField]
    private UILabel MemberCountExt;
    [SerializeField]
    private UILabel IsJoinFree;
    [SerializeField]
    private UILabel ActiveType;
    [SerializeField]
    private UILabel MoodType;
    [SerializeField]
    private UILabel CoreTimeType;
	[SerializeField]
	private UISprite Emblem;
    [SerializeField]
    private GameObject ApplyBatch;
    [SerializeField]
    private GameObject TabBtnChat;
    [SerializeField]
    private GameObject TabBtnInfo;

    /// <summary>
    /// Static, so the chosen tab survives leaving and re-entering this screen. It starts at 0, the
    /// value the chat tab passes.
    /// </summary>
    public static int prevWindowType = 0;
    /// <summary>
    /// -1 matches no tab, so the first ChangeWindow call always applies. It also tells ChangeWindow
    /// that no tab has been shown yet.
    /// </summary>
    private int windowType = -1;
    private bool isInitChatWindow = false;

    protected override void StartInit()
    {
        UpdateBg();
        UpdateInfo();
        GameView.UpdateButtonAction(TabBtnChat, () =>
        {
            ChangeWindow(0);
        });
        GameView.UpdateButtonAction(TabBtnInfo, () =>
        {
            ChangeWindow(1);
        });
        // Reopens whichever tab was last shown, or tab 0 on the first visit.
        ChangeWindow(prevWindowType);
        base.StartInit();
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        };
    }

    protected override void StartTrasitionEnd()
    {
        base.StartTrasitionEnd();

        // list[0] is read as the player's own membership record, and indexing throws if the list
        // is empty.
        if(ApplyBatch != null && GuildSelfModel.list[0].jobId != 0)
        {
            // The fetch passes false for both flags, where the apply-list button passes true for
            // both. Only a SUCCESS result goes on, and the badge is only ever turned on here,
            // never off.
            Observable.FromCoroutineValue<int>(x => GameCore.instance.LoadC<GuildController>().ApplyList(false, false), true).Where(x => x == (int)GameDefine.iCONST.SUCCESS).Subscribe(x =>
            {
                if (!CustomList.IsEmpty(GuildUserListModel.list))
                {
                    SetShowApplyBatch(true);
                }
            }).AddTo(gameObject);
        }
    }

    public void UpdateInfo() {

        // Reads selfGuild directly rather than a copy, so calling UpdateInfo again after the model
        // changes refreshes the labels.
        GuildName.text = GuildModel.selfGuild.GuildName;
        GuildMessage.text = GuildModel.selfGuild.GuildMessage;
        MasterName.text = GuildModel.selfGuild.masterUserName;
        MemberCount.text = GuildModel.selfGuild.memberCount.ToString();
        if (MemberCountExt != null)
        {
            MemberCountExt.text = "/ {0}".Formats(20);
        }
        if (IsJoinFree != null)     IsJoinFree.text = GuildDefine.GetOptionJoinMap(GuildModel.selfGuild.isJoinFree);
        if (ActiveType != null)     ActiveType.text = GuildDefine.GetOptionActiveTypeMap(GuildModel.selfGuild.activeType);
        if (MoodType != null)       MoodType.text = GuildDefine.GetOptionMoodTypeMap(GuildModel.selfGuild.moodType);
        if (CoreTimeType != null)   CoreTimeType.text = GuildDefine.GetOptionCoreTimeTypeMap(GuildModel.selfGuild.coreTimeType);
		if (Emblem != null) {
			INGUIAtlas atlas = MasterEmblemModel.EmblemAtlas (GuildModel.selfGuild.EmblemId);
			if (atlas != null) {
				Emblem.atlas = atlas;
				Emblem.spriteName = GuildModel.selfGuild.EmblemId.ToString ();
			}
		}

        GameView.UpdateButtonAction(BtnGuildMember, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildMemberList(true));
        }
        );
        GameView.UpdateButtonAction(BtnSearchInvite, () =>
        {
            var controller = GameCore.instance.LoadC<GuildController>();
            // Two requests are chained: SearchInvite, then on success GuildMemberList(false), then
            // on success CreateSearchInvite. A non-success result at either step quietly ends the
            // chain.
            Observable.FromCoroutineValue<int>(() => controller.SearchInvite(), true).Where(x => x == (int)GameDefine.iCONST.SUCCESS).Subscribe(x =>
            {
                Observable.FromCoroutineValue<int>(() => controller.GuildMemberList(false), true).Where(y => y == (int)GameDefine.iCONST.SUCCESS).Subscribe(y =>
                {
                    GameCore.instance.StartCoroutine(controller.CreateSearchInvite());
                }).AddTo(gameObject);
            }).AddTo(gameObject);
        }
        );
        GameView.UpdateButtonAction(BtnInviteList, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().InviteList(true));
        }
        );
        GameView.UpdateButtonAction(BtnApplyList, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().ApplyList(true, true));
        }
        );
        GameView.UpdateButtonAction(BtnChat, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildChat(true, -1, (int)GuildDefine.REQ_CHATLIST_DIRECTION.FORWARD_IF_CONTINUUM));
        }
        );
        GameView.UpdateButtonAction(BtnOption, () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GetGuildSetting(GuildModel.selfGuild));
        }
        );
        // With jobId 0, the four management buttons are disabled through UIButton.isEnabled; each
        // button object must carry a UIButton or GetComponent returns null and this throws. The
        // member, chat and leave buttons stay usable.
        if (GuildSelfModel.list[0].jobId == 0)
        {
            UIButton btnCollider = BtnSearchInvite.GetComponent<UIButton>();
            btnCollider.isEnabled = false;
            btnCollider = BtnInviteList.GetComponent<UIButton>();
            btnCollider.isEnabled = false;
            btnCollider = BtnApplyList.GetComponent<UIButton>();
            btnCollider.isEnabled = false;
            btnCollider = BtnOption.GetComponent<UIButton>();
            btnCollider.isEnabled = false;
        }
        // Only jobId 2 gets destroy instead of leave; every other value, including 0, gets leave.
        // Either action starts its coroutine only when the dialog's OK is pressed.
        if(GuildSelfModel.list[0].jobId == 2)
        {
            BtnDestroy.SetActive(true);
            BtnLeave.SetActive(false);

            GameView.UpdateButtonAction(BtnDestroy, () =>
            {
                WarningAction.CreateOkAndNg(
                    Localization.Get("CONFIRMATION"),
                    Localization.Get("Warning_GuildDestroyDetail"),
                    () => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().DestroyGuild()); },
                    () => { },
                    1000
                );
            }
            
            );
        }
        else
        {
            BtnLeave.SetActive(true);
            BtnDestroy.SetActive(false);

            GameView.UpdateButtonAction(BtnLeave, () =>
            {
                WarningAction.CreateOkAndNg(
                    Localization.Get("CONFIRMATION"),
                    Localization.Get("Warning_GuildLeaveDetail"),
                    () => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().LeaveGuild()); },
                    () => { },
                    1000
                );
            }
            );
        }
    }

    private void ChangeWindow(int type)
    {
        // Choosing the current tab again does nothing, so sprites and panels change only on a real
        // switch.
        if (windowType != type)
        {
            // TABの入れ替え.
            if (type == (int)GuildDefine.TAB_TYPE.CHAT)
            {
                GameView.UpdateAllSprite(TabBtnChat, "btn_01_on");
                GameView.UpdateAllSprite(TabBtnInfo, "btn_01_off");
                GuildChatAction.instance.gameObject.SetActive(true);
                MainPanel.SetActive(false);
                // The scroll runs only the first time chat opens after the screen started on info.
                // windowType >= 0 excludes the initial call from StartInit, and isInitChatWindow
                // blocks repeats. For example, starting on info sets windowType from -1 to 1;
                // tapping chat then passes both tests and scrolls. Starting directly on chat sets
                // the flag without scrolling.
                if(windowType >= 0 && !isInitChatWindow)
                {
                    GuildChatAction.instance.SetScrollBottom();
                }
                isInitChatWindow = true;
            }
            else if (type == (int)GuildDefine.TAB_TYPE.INFO)
            {
                GameView.UpdateAllSprite(TabBtnChat, "btn_01_off");
                GameView.UpdateAllSprite(TabBtnInfo, "btn_01_on");
                GuildChatAction.instance.gameObject.SetActive(false);
                MainPanel.SetActive(true);
            }
            windowType = type;
            // prevWindowType is updated together with windowType, so the next visit opens this
            // same tab.
            prevWindowType = type;
        }
    }

    public void SetShowApplyBatch(bool show)
    {
        if(ApplyBatch != null)
        {
            ApplyBatch.SetActive(show);
        }
    }

    /// <summary>
    /// BgSprite comes from the base class and is skipped when null.
    /// </summary>
    private void UpdateBg()
    {
        if (BgSprite != null)
        {
            BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey);
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }

    public override string GetTitleName()
    {
        return Localization.Get("GuildTop_Header_Title");
    }
}
