/*
 * Keeps one lazily created instance that tracks a single in-app purchase flow. Callers start a
 * purchase, consume or restore, which sets an Execute status and sometimes stores a product id.
 * The event handlers below record the store's data and set a Success or Failed status, which
 * callers read through paymentStatus. Purchase details are stored in PlayerPrefs and saved on
 * every set, so they persist across sessions. Construction runs LoadProduct, and Reset and Begin
 * clear state between flows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using Zenvalor;

public class GamePay
{
    /// <summary>
    /// Created on the first read of Instance and never cleared by this class.
    /// </summary>
    protected static GamePay _instance;
    private const string ANDROID_KEY = "";
    /// <summary>
    /// True only between the start of LoadProduct and billingSupportedEvent.
    /// </summary>
    public bool isProductLoad;
    /// <summary>
    /// Once true, LoadProduct returns at once.
    /// </summary>
    public bool isProduct;
    /// <summary>
    /// Callers set the Execute values, and the event handlers set the Success and Failed values.
    /// </summary>
    public enum Status
    {
        None = 0,
        ExecuteForConsume,
        ExecuteForPurchase,
        ExecuteForRestore,
        SuccessForConsume,
        SuccessForPurchase,
        SuccessForRestore,
        FailedForConsume,
        FailedForPurchase,
        FailedForRestore
    }

    public GamePay()
    {
        LoadProduct();
    }

    public static GamePay Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GamePay();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Reads an empty string when the key was never set, as PlayerPrefs returns by default.
    /// </summary>
    public string purchaseSignature
    {
        get
        {
            return PlayerPrefs.GetString("purchase_signature");

        }
        set
        {
            PlayerPrefs.SetString("purchase_signature", value);
            PlayerPrefs.Save();
        }
    }

    public string purchaseReceipt
    {
        get
        {
            return PlayerPrefs.GetString("purchase_receipt");

        }
        set
        {
            PlayerPrefs.SetString("purchase_receipt", value);
            PlayerPrefs.Save();
        }
    }

    public string purchaseProductId
    {
        get
        {
            return PlayerPrefs.GetString("purchase_product_id");

        }
        set
        {
            PlayerPrefs.SetString("purchase_product_id", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Reads 0 when the key was never set.
    /// </summary>
    public int paymentType
    {
        get
        {
            return PlayerPrefs.GetInt("payment_type");
        }
        set
        {
            PlayerPrefs.SetInt("payment_type", value);
            PlayerPrefs.Save();
        }
    }

    public int paymentId
    {
        get
        {
            return PlayerPrefs.GetInt("payment_id");

        }
        set
        {
            PlayerPrefs.SetInt("payment_id", value);
            PlayerPrefs.Save();
        }
    }

    public string purchaseOrderId
    {
        get
        {
            return PlayerPrefs.GetString("purchase_order_id");

        }
        set
        {
            PlayerPrefs.SetString("purchase_order_id", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Clears only the status and response code and leaves every stored purchase field in place,
    /// unlike Reset.
    /// </summary>
    public void Begin() {
        _paymentStatus = Status.None;
        response = 0;
    }

    /// <summary>
    /// With resetAll false, purchaseOrderId survives while the other stored fields are cleared.
    /// Each cleared property triggers its own PlayerPrefs.Save.
    /// </summary>
    public void Reset(bool resetAll)
    {
        _paymentStatus = Status.None;
        purchaseProductId = string.Empty;
        purchaseReceipt = string.Empty;
        purchaseSignature = string.Empty;
        if (resetAll) purchaseOrderId = string.Empty;
        response = 0;
        paymentType = 0;
        paymentId = 0;
    }

    private Status _paymentStatus;
    public Status paymentStatus
    {
        get { return _paymentStatus; }
    }

    /// <summary>
    /// Holds the code passed to purchaseFailedEvent, and is zeroed by Begin and Reset.
    /// </summary>
    public int response = 0;

    public void LoadProduct()
    {
        if(isProduct)
        {
            return;
        }
        isProductLoad = true;
        billingSupportedEvent();
    }

    public void ExecutePurchase(string code)
    {
        purchaseProductId = code;
        _paymentStatus = Status.ExecuteForPurchase;
    }

    /// <summary>
    /// The status ends as SuccessForConsume within this call, because the Execute value is
    /// overwritten on the next line.
    /// </summary>
    public void ExecuteConsume()
    {
        _paymentStatus = Status.ExecuteForConsume;
        _paymentStatus = Status.SuccessForConsume;
    }

    public void ExecuteRestore(string code)
    {
        _paymentStatus = Status.ExecuteForRestore;
        purchaseProductId = code;
    }

    /// <summary>
    /// Only the status changes here, so purchaseProductId keeps whatever value it already held.
    /// </summary>
    public void ExecuteRestore(List<string> codes)
    {
        _paymentStatus = Status.ExecuteForRestore;
    }

    public int GetTransactionCount()
    {
        return 0;
    }

    #region Billing events (handling native events)
    private void billingSupportedEvent()
    {
        isProductLoad = false;
        isProduct = true;
    }

    private void billingNotSupportedEvent(string error)
    {
        isProductLoad = false;
        isProduct = false;
    }

    /// <summary>
    /// Copies the signature and receipt of each purchase whose productId matches the stored id. If
    /// several match, the last one wins, and if none match, the old values stay. The status becomes
    /// SuccessForRestore either way.
    /// </summary>
    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        foreach(var purchase in purchases)
        {
            if(purchase.productId == purchaseProductId)
            {
                purchaseSignature = purchase.signature;
                purchaseReceipt = purchase.originalJson;
            }
            
        }
        _paymentStatus = Status.SuccessForRestore;
    }

    private void queryInventoryFailedEvent(string error)
    {
        _paymentStatus = Status.FailedForRestore;
    }

    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
    }

    /// <summary>
    /// Replaces the stored product id with the one the purchase reports, so later lookups use that
    /// id.
    /// </summary>
    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        purchaseProductId = purchase.productId;
        purchaseSignature = purchase.signature;
        purchaseReceipt = purchase.originalJson;
        _paymentStatus = Status.SuccessForPurchase;
    }

    /// <summary>
    /// The parameter shares the field's name, so this.response is needed to reach the field.
    /// </summary>
    private void purchaseFailedEvent(string error, int response)
    {
        this.response = response;
        _paymentStatus = Status.FailedForPurchase;
    }

    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        _paymentStatus = Status.SuccessForConsume;
    }

    private void consumePurchaseFailedEvent(string error)
    {
        _paymentStatus = Status.FailedForConsume;
    }

    /// <summary>
    /// Looks up the product by the stored purchaseProductId and reports the stored order id, the
    /// payment type as a string, the currency and the price cast to float. Those fields must be set
    /// before this call.
    /// </summary>
    public void onSuccessPay() {
        _paymentStatus = Status.SuccessForPurchase;

        var product = LANLAVEX_Mgr.GetProductInfo(purchaseProductId);
        LANLAVEX_Mgr.TrackingPayment(purchaseOrderId, paymentType.ToString(), LANLAVEX_Mgr.GetCurrencyType(), (float)product.price);
    }

    public void onFailedPay() {
        _paymentStatus = Status.FailedForPurchase;
    }

    #endregion
}
