/*
 * Runs a guild chat screen: it builds one row per message from GuildChatModel into a grid, scrolls
 * to the newest row, and wires the text and stamp send buttons. A 10-second interval asks the
 * guild controller for messages after the last known id, skipping one tick after the user sends.
 * The static instance lets callers of Add append rows from GuildChatModel.newList. UpdateList then
 * trims the oldest row past 90 and keeps the view at the bottom if the user was already there.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class GuildChatAction : CommonUIAction
{
  private const float CHAT_INTERVAL_TIME = 10f;
  [SerializeField]
  private UILabel LabelInputChat;
  [SerializeField]
  private GameObject BtnSendChat;
  [SerializeField]
  private UIGrid Grid;
  [SerializeField]
  private UIScrollView Scroll;
  [SerializeField]
  private UIPanel ScrollDiv;
  [SerializeField]
  private UIInput InputChat;
  [SerializeField]
  private GameObject BtnSendStamp;
  /// <summary>
  /// Set by either send method so the next poll tick is skipped once, then cleared by that tick.
  /// </summary>
  private bool isSendChat;
  /// <summary>
  /// Assigned in Awake; Add does nothing while it is null.
  /// </summary>
  public static GuildChatAction instance;

  public GuildChatAction()
  {
  }

  protected override void Awake()
  {
    base.Awake();
    GuildChatAction.instance = this;
  }

  protected override void StartInit()
  {
    this.UpdateUI();
    base.StartInit();
    // Backing out of the header starts the guild top coroutine instead of closing this screen.
    this.onHeaderBacked = (GameCore.Callback) (() => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop()));
  }

  protected override void StartTrasitionEnd()
  {
    base.StartTrasitionEnd();
    if (!this.gameObject.activeInHierarchy)
      return;
    // Shows the scroll panel that UpdateUI hid, but only while this object is active.
    this.ScrollPanel.GetComponent<UIPanel>().alpha = 1f;
  }

  public override void Close()
  {
  }

  public static void Add(int dir)
  {
    if (!(GuildChatAction.instance != null))
      return;
    GuildChatAction.instance.UpdateList(true, dir);
  }

  public void UpdateUI()
  {
    // Stays hidden while rows are built and positioned; SetScrollBottom or the transition end sets
    // it back to 1.
    this.ScrollPanel.GetComponent<UIPanel>().alpha = 0.0f;
    GameView.UpdateButtonAction(this.BtnSendChat, (GameCore.Callback) (() => this.OnSendChat()), 1);
    this.BtnSendStamp.SetActive(true);
    GameView.UpdateButtonAction(this.BtnSendStamp, (GameCore.Callback) (() => this.OnShowStampWindow()), 1);
    this.Grid.onCustomSort = new Comparison<Transform>(GuildChatAction.SortProc);
    this.UpdateList(false, 0);
    this.UpdateBg();
    this.SetScrollBottom();
    // AddTo ties the subscription to this component, so polling stops when it is destroyed.
    Observable.Interval(TimeSpan.FromSeconds(10.0)).Subscribe<long>(_ =>
    {
      if (!this.gameObject.activeInHierarchy)
        return;
      if (this.isSendChat)
        this.isSendChat = false;
      else
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GetGuildChat(GuildChatModel.GetLastMessageId(), 1));
    }).AddTo((Component) this);
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildChat(false, GuildChatModel.GetLastMessageId(), 1));
  }

  public void SetScrollBottom()
  {
    this.Grid.Reposition();
    // Waits two frames so the grid's reposition has settled before centring on the last row.
    Observable.TimerFrame(2).Subscribe<long>(x =>
    {
      GameObject gameObject = null;
      List<Transform> childList = this.Grid.GetChildList();
      if (!CustomList.IsEmpty<Transform>(childList))
        gameObject = CustomList.GetLast<Transform>(childList).gameObject;
      if (gameObject != null)
        UIScrollViewCustom.SetCenterTarget(this.Scroll, gameObject.transform, 0.5f);
      if (!this.gameObject.activeInHierarchy)
        return;
      this.ScrollPanel.GetComponent<UIPanel>().alpha = 1f;
    }).AddTo(this.gameObject);
  }

  /// <summary>
  /// An empty grid is first filled from GuildChatModel.list; newList rows are always appended after
  /// it, each chained to the previous row. SetEnd runs last.
  /// </summary>
  public void UpdateList(bool IsAdd, int dir)
  {
    bool flag = false;
    int num1 = 0;
    GameObject prevObject = null;
    List<Transform> childList = this.Grid.GetChildList();
    if (!CustomList.IsEmpty<Transform>(childList))
    {
      prevObject = CustomList.GetLast<Transform>(childList).gameObject;
    }
    else
    {
      foreach (GuildChatModel lis in GuildChatModel.list)
      {
        prevObject = GuildChatButtonAction.Create(this.Objects, lis, prevObject);
        ++num1;
        flag = true;
      }
    }
    foreach (GuildChatModel guildChatModel in GuildChatModel.newList)
    {
      prevObject = GuildChatButtonAction.Create(this.Objects, guildChatModel, prevObject);
      ++num1;
    }
    // Only after the first full fill, scroll once the layout has had six frames.
    if (flag)
      Observable.TimerFrame(6).Subscribe<long>(x => this.Scroll.Scroll(2f)).AddTo(this.gameObject);
    if (IsAdd && 0 < num1)
    {
      List<Transform> transformList = this.Grid.GetChildList();
      // With 91 rows, row 0, which has the lowest numeric name, is destroyed. Destroy is deferred,
      // so the last entry read below is still the newest row.
      if (90 < transformList.Count)
      {
        Transform child = CustomList.GetAt<Transform>(transformList, 0);
        if (child != null)
          UnityEngine.Object.Destroy(child.gameObject);
      }
      prevObject = CustomList.GetLast<Transform>(transformList).gameObject;
      if (this.Scroll.verticalScrollBar != null)
      {
        // A value of 0.98 or more counts as being at the bottom, so the view follows the new row
        // after three frames; otherwise it only nudges slightly.
        if ((double) this.Scroll.verticalScrollBar.value >= 0.980000019073486)
          Observable.TimerFrame(3).Subscribe<long>(x => UIScrollViewCustom.SetCenterTarget(this.Scroll, prevObject.transform, 0.5f)).AddTo(this.gameObject);
        else
          this.Scroll.Scroll(0.01f);
      }
      UIScrollViewHelper component = this.Grid.gameObject.GetComponent<UIScrollViewHelper>();
      if (component != null)
        component.SortBasedOnScrollMovement();
    }
    GuildChatModel.SetEnd();
  }

  public void OnSendChat()
  {
    string ipt = this.InputChat.value;
    if (CustomString.IsNullOrEmpty(ipt))
      return;
    // Suppresses the next interval poll, since the send itself is expected to refresh the chat.
    this.isSendChat = true;
    this.LabelInputChat.text = string.Empty;
    this.InputChat.value = string.Empty;
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().SendChat(ipt, 0));
  }

  public void OnSendChatStamp(GuildStampIconAction act)
  {
    this.isSendChat = true;
    // The stamp id is sent as text with type 2, while typed messages use 0.
    string ipt = act.id.ToString();
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().SendChat(ipt, 2));
  }

  private void OnShowStampWindow()
  {
    GuildChatStampSelectWindowAction.Create(GameCore.instance.Main, this);
  }

  private void UpdateBg()
  {
    this.BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGuildAtlasKey, false);
    this.BgSprite.spriteName = GameUIDefine.BgSpriteKey();
  }

  public override string GetTitleName()
  {
    return string.Empty;
  }

  public static int SortProc(Transform a, Transform b)
  {
    // Row names must parse as integers, and int.Parse throws otherwise. For "12" against "9" the
    // result is 3, so "9" sorts first.
    return int.Parse(a.name) - int.Parse(b.name);
  }
}
