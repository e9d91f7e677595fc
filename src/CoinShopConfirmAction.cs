/*
 * Asks the user to confirm an item-shop purchase before running it. Create opens the warning
 * window under GameCore's main object, raises its main panel above the given depth and stores the
 * shop entry. Detail joins the entry's text with the cost name in yellow and, for paid stones, the
 * current paid stone balance. ActionOK starts the purchase on CoinShopController and closes the
 * dialog.
 */
using UnityEngine;
using System;

/// <summary>
/// ショップ購入確認ダイアログ
/// </summary>
public class CoinShopConfirmAction : CommonWindowAction {

    /// <summary>アイテムマスターデータ</summary>
    private MasterItemShopModel masterShop;

    /// <summary>
    /// 画面表示
    /// </summary>
    /// <param name="depth">画面の深度</param>
    public static GameObject Create(int depth, MasterItemShopModel masterShop)
	{
		var obj = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
		var act = CustomGameObject.AddComponentSafe<CoinShopConfirmAction>(obj);

		// The main panel sits one level above the window's given depth.
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        act.Init(masterShop);
		act.UpdateUI();
		act.PlayWindow();
		return obj;
    }

    protected override string Title
    {
        get
        {
            return Localization.Get("Warning_CoinShopTitle_Confirm");
        }
    }

    protected override string Detail
    {
        get
        {
            var details = masterShop.detail + "\n\n" +
                              String.Format(Localization.Get("Warning_CoinShopConfirmDetail"),
                                            masterShop.consumeReward.DisplayName.ToYellow());

            // The balance line is added only when the cost is paid stones.
            if (masterShop.consumeReward.IsPayStone)
            {
                details += CustomString.Formats(Localization.Get("Warning_CoinShopConfirmDetail_PayStone"),
                                               UserModel.myUser.payStone);

            }
            return details;
        }   
    }

    protected override string ButtonTextOK
    {
        get { return Localization.Get("YES"); }
    }

    protected override string ButtonTextNG
    {
        get { return Localization.Get("NO"); }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(MasterItemShopModel masterShop)
    {
        this.masterShop = masterShop;
        Init();
    }

    public void UpdateUI()
    {
    }

    public override void ActionOK()
    {
        // The purchase runs on GameCore, so it keeps going after this window is destroyed on the
        // next line.
        GameCore.instance.StartCoroutine(
            GameCore.instance.LoadC<CoinShopController>().Execute(masterShop));

        Destroy(this.gameObject);
    }

    public override void ActionNG()
    {
        base.ActionNG();
    }
}
