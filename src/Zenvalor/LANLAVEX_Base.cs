/*
 * Abstract contract for one platform's channel SDK: LANLAVEX_Mgr holds a single implementation and
 * forwards login, logout, payment, user center and tracking calls to it, with results coming back
 * through its own On methods.
 */
namespace Zenvalor
{
    /// <summary>
    /// チャネル SDK の各端末向けの口 (LANLAVEX_iOS などが実装する).
    /// 結果 (ログイン, 購入) は端末側から LANLAVEX_Mgr.On... に返る.
    /// </summary>
    public abstract class LANLAVEX_Base
    {
        public LANLAVEX_Base()
        { }

        public abstract string GetSDKType();

        public abstract string GetUserTicket();

        public abstract void Logout();

        public abstract void ShowLogin();

        public abstract void HideFloatingWindow();

        /// <summary>
        /// LANLAVEX_Mgr passes count 1 and the product's name as both unitName and productName;
        /// orderId and productName default to empty strings.
        /// </summary>
        public abstract void ShowPay(int unitPrice, string unitName, string productId, string currencyType, int count, string callBackInfo, string callBackUrl, string orderId = "", string productName = "");

        public abstract void ShowUserCenter();

        public abstract void TrackingPayment(string transactionId, string paymentType, string currencyType, float currencyAmount);

        public abstract void TrackingReg(string accountId);

        public abstract void TrackingLogin(string accountId);

        public abstract void TrackingEvent(int evId);

        public abstract void TrackingCreateOrder(string transactionId, string currencyType, float currencyAmount);
    }
}
