/*
 * Pops up a window that shows a list of rewards one at a time. Create builds the window. If the
 * list is empty, it destroys the window at once and returns null. Otherwise it defers Init and the
 * first UpdateUI to the window's start event and then plays the window. Each press of the NG
 * button moves to the next reward. After the last one it destroys the window and clears
 * GameValue.gachaExtra.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラ限定ガチャが取れた時に閉じ終わった時に出るウインドウ
/// </summary>
public class GachaExtraWindowAction : CommonWindowAction
{
    /// <summary>
    /// View
    /// </summary>
    [SerializeField]
    private View view = null;

    /// <summary>
    /// 表示中の報酬のインデックス
    /// </summary>
    protected int index = 0;

    // 報酬リスト
    private List<GameRewardModel> rewardList = new List<GameRewardModel>();

    /// <summary>
    /// 生成する
    /// </summary>
    public static GameObject Create(GameObject parent, int depth, List<GameRewardModel> rewardList)
    {
        var window = GameView.CreateObject("UI/Window/GachaExtraWindow", parent, depth);
        var act = window.AddComponentSafe<GachaExtraWindowAction>();
        // The panel is placed one depth above the window so its content draws on top.
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        // The list has to be assigned before isWindow is read just below.
        act.rewardList = rewardList;

        // 該当報酬がなければ何もせず終了
        if (!act.isWindow)
        {
            // DestroyImmediate removes the object before null is returned, so the caller gets
            // nothing back.
            DestroyImmediate(window);
            return null;
        }

        //ウインドウの中身を設定
        act.OnStartAct.AddListener(() =>
        {
            act.Init();
            act.UpdateUI();
        });

        act.PlayWindow();

        return window;
    }

    /// <summary>
    /// 表示すべきウインドウかどうか
    /// </summary>
    public bool isWindow
    {
        get { return this.rewardList.Count > 0; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The window runs with a single button, the NG one, which drives paging.
        SingleMode();
    }

    /// <summary>
    /// UI更新
    /// </summary>
    public void UpdateUI()
    {
        view.detail2.text = CustomString.Formats(Localization.Get("GachaExtraWindow_Window_Detail2"), rewardList[index].DisplayName);

        //アイコン
        UISprite iconNew = view.icon;
        rewardList[index].ChangeIconSprite2(iconNew);
        iconNew.MakePixelPerfect();

        // 最後の一件ならClose
        if (rewardList.Count > index + 1) ButtonNgLabel.text = Localization.Get("NEXT");   //次へ
        else ButtonNgLabel.text = Localization.Get("CLOSE");   //閉じる
    }

    /// <summary>
    /// Closeボタン押下時の挙動
    /// </summary>
    public override void ActionNG()
    {
        index++;
        // index is advanced first, so the last press makes it equal to Count and ends the window.
        if (rewardList.Count > index) UpdateUI();
        else
        {
            Destroy(gameObject);
            GameValue.gachaExtra.Clear();
        }
    }

    /// <summary>
    /// ウインドウの部品
    /// </summary>
    [Serializable]
    public class View
    {
        public UILabel detail2;

        public UISprite icon;
    }
}
