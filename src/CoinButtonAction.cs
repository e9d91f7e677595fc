/*
 * Renders one coin-shop entry as a button and starts the purchase when it is tapped. Create picks
 * the sale prefab when the stone has a reward list and the plain prefab otherwise. It stores the
 * sale data and calls UpdateUI, which fills the labels, balloon, end date and icon, greys out
 * entries that cannot be sold and binds Action. Action asks the coin controller for an order and,
 * in its callback, runs payment confirmation for a quantity of 1.
 */
using UnityEngine;
using System;

public class CoinButtonAction : MonoBehaviour {

    /// <summary>表示</summary>
    [SerializeField] View view = new View();

    [Serializable]
    public class View
    {
        public GameObject balloonObj = null;
        public UILabel balloonLabel = null;
        public UILabel nameLabel = null;
        public UILabel detailLabel = null;
        public UILabel subLabel = null;
        public GameObject button = null;
        public GameObject endInfo = null;
        public UILabel endInfoLalbel = null;
        public GameObject iconPos = null;
    }

    //--------------------------------

    /// <summary>販売データ</summary>
    private MasterStoneModel masterStone;

    //--------------------------------

    public static GameObject Create(GameObject parent, MasterStoneModel masterStone)
    {
        GameObject obj = null;
        
        // The same reward-list check in UpdateUI chooses the matching icon type.
        if (masterStone.GetRewardList().IsEmpty())
        {
            obj = GameView.CreateObject("UI/CoinShop/ButtonCoinShop", parent);
        }
        else
        {
            obj = GameView.CreateObject("UI/CoinShop/ButtonCoinShopSale", parent);
        }

        var act = CustomGameObject.AddComponentSafe<CoinButtonAction>(obj);

        act.masterStone = masterStone;
        act.UpdateUI();

        return obj;
    }


    //--------------------------------

    GameObject BalloonObj
    {
        get{ return view.balloonObj; }
    }

    UILabel BalloonLabel
    {
        get{ return view.balloonLabel; }
    }

    UILabel NameLabel
    {
        get{ return view.nameLabel; }
    }

    UILabel DetailLabel
    {
        get{ return view.detailLabel; }
    }

    UILabel SubLabel
    {
        get{ return view.subLabel; }
    }

    GameObject ButtonObj
    {
        get{ return view.button; }
    }

    GameObject EndInfoObj
    {
        get{ return view.endInfo;}
    }

    UILabel EndInfoLabel
    {
        get{ return view.endInfoLalbel;}
    }

    //--------------------------------

    public void UpdateUI()
    {
        var name = masterStone.name;
        if(CustomString.IsNullOrEmpty(name))
        {
            // Without a name, the label is the localized template filled with totalNum.
            NameLabel.text = CustomString.Formats(Localization.Get("ButtonCoinShop_Name"), masterStone.totalNum);
        }
        else
        {
            NameLabel.text = name;
        }

        SubLabel.text = masterStone.SellDetailLabel;

        DetailLabel.text = CustomString.Formats(Localization.Get("ButtonCoinShop_Detail"), masterStone.sell);

        var buyLimitLabel = masterStone.SellDetailBuyLimitLabel;
        // The balloon appears only when a buy-limit text exists.
        if(CustomString.IsNullOrEmpty(buyLimitLabel))
        {
            BalloonObj.SetActive(false);
        }
        else
        {
            BalloonObj.SetActive(true);
            BalloonLabel.text = buyLimitLabel;
        }

        string endDateText = masterStone.GetEndDateText();
        // End info is hidden only when the text equals the empty string.
        if (endDateText != string.Empty) {
            EndInfoObj.SetActive(true);
            EndInfoLabel.text = endDateText;
        } else {
            EndInfoObj.SetActive(false);
        }

        // アイコン
        if (view.iconPos != null) {
            if (masterStone.GetRewardList ().IsEmpty ()) {
                ItemIconAction.Create (view.iconPos, masterStone);
            } else {
                CoinShopSaleIconAction.Create (view.iconPos, masterStone);
            }
        }

        // 購入不可ならグレー表示
        if (masterStone.CheckEnableSell)
        {
            GameView.UpdateAllColor(gameObject, Color.white, false);
        }
        else
        {
            // Unsellable entries stay tappable but grey; Action checks CheckEnableSell again and
            // returns early for them.
            GameView.UpdateAllColor(gameObject, Color.gray, false);
        }

        GameView.UpdateButtonAction (this.gameObject, Action);
    }

    //------------------------------------------------
    // アクション
    //------------------------------------------------

    public void Action()
    {
        if (!masterStone.CheckEnableSell) {
            return;
        }
        int num = 1;

        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().GetOrderStone(
            masterStone,
            num,
            () => {
                // Payment confirmation starts only from the order callback, with the same
                // quantity.
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecuteStonePaymentConfirm(masterStone, num));
            }));
    }
}
