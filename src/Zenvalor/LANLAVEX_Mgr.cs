// The channel SDK's native side is absent in this build: after asking the SDK object
// (LANLAVEX_iOS) to show its login or payment screen, LANLAVEX_Mgr answers in its place, as a plain
// stand-in for the device: sign-in succeeds with a local account kept in PlayerPrefs, and a
// payment always comes back unpaid (OnPurchaseFailed).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenvalor
{
    /// <summary>
    /// チャネル SDK の窓口: ログイン状態, 商品情報, 購入の結果をゲームに渡す.
    /// </summary>
    public static class LANLAVEX_Mgr
    {
        /// <summary>
        /// PlayerPrefs key holding the local account id as a string; it must parse as a long.
        /// </summary>
        const string LOCAL_ACCOUNT_KEY = "LANLAVEX_LocalAccountId";
        const string CHANNEL_ID_LOCAL = "local";
        const string PRODUCT_CODE = "129";
        const string CURRENCY_TYPE = "CNY";

        /// <summary>
        /// Every call goes through this one instance, created when LANLAVEX_Mgr is first used.
        /// </summary>
        static readonly LANLAVEX_Base sdk = new LANLAVEX_iOS();

        static bool isLogin = false;
        static long accountId = 0;
        static string channelId = string.Empty;
        static string channelUserId = string.Empty;
        static string userName = string.Empty;
        static string loginToken = string.Empty;
        /// <summary>
        /// Starts at PRODUCT_CODE and is replaced on each login; OnLogOut leaves it as it is.
        /// </summary>
        static string productCode = PRODUCT_CODE;

        /// <summary>
        /// Only one pending callback of each kind is held; a second ShowLogin or ShowPurchase
        /// before the result replaces the first, which is then never called.
        /// </summary>
        static Action<bool> loginCallback;
        static Action<int> purchaseCallback;
        static bool isSandBox = false;
        static string lastOrderNo = string.Empty;

        static readonly Dictionary<string, SDKProductInfo> products = new Dictionary<string, SDKProductInfo>();

        //--- ログイン ---

        public static bool IsLogin()
        {
            return isLogin;
        }

        /// <summary>
        /// ログイン画面を出す. 結果 (ログインしたか) は callback に返る.
        /// </summary>
        public static void ShowLogin(Action<bool> callback)
        {
            loginCallback = callback;
            sdk.ShowLogin();
            // LocalLogin answers right away, so the callback receives true before ShowLogin
            // returns.
            LocalLogin();
        }

        /// <summary>
        /// ログアウトして別のアカウントでログインし直す.
        /// </summary>
        public static void SwitchAccount(Action<bool> callback)
        {
            sdk.Logout();
            // The fields are cleared before the new login, so a failed login leaves no earlier
            // account visible.
            OnLogOut();
            ShowLogin(callback);
        }

        public static long GetId() { return accountId; }

        public static string GetUserName() { return userName; }

        public static string GetChannelUserId() { return channelUserId; }

        public static string GetChannelId() { return channelId; }

        public static string GetProductCode() { return productCode; }

        public static string GetLoginToken() { return loginToken; }

        public static string GetUserTicket() { return sdk.GetUserTicket(); }

        public static string GetSDKType() { return sdk.GetSDKType(); }

        public static void HideFloatingWindow() { sdk.HideFloatingWindow(); }

        public static void ShowUserCenter() { sdk.ShowUserCenter(); }

        /// <summary>
        /// ログインできた (端末側から).
        /// </summary>
        public static void OnLoginSuccess(long id, string channel, string uid, string name, string token, string product)
        {
            isLogin = true;
            accountId = id;
            channelId = channel;
            channelUserId = uid;
            userName = name;
            loginToken = token;
            productCode = product;
            PlayerPrefs.SetInt("QuizSdkNotFirstLogin", 1);
            PlayerPrefs.Save();
            // Runs after every field is set, so the callback already sees the new account through
            // the getters.
            CallLogin(true);
        }

        public static void OnLoginFailed()
        {
            isLogin = false;
            CallLogin(false);
        }

        public static void OnLogOut()
        {
            isLogin = false;
            accountId = 0;
            channelId = string.Empty;
            channelUserId = string.Empty;
            userName = string.Empty;
            loginToken = string.Empty;
        }

        static void CallLogin(bool result)
        {
            // The callback is cleared before it runs, so each one fires at most once, and a
            // callback that starts a new login keeps the new callback it sets.
            var callback = loginCallback;
            loginCallback = null;
            if (callback != null) callback(result);
        }

        //--- 購入 ---

        public static void SetSandBox(bool sandBox)
        {
            isSandBox = sandBox;
        }

        /// <summary>
        /// 売る商品 (productId ごとの名前と値段).
        /// </summary>
        public static void InitProductsInfo(List<SDKProductInfo> list)
        {
            // Replaces the whole table; a productId listed twice keeps its last entry.
            products.Clear();
            foreach (SDKProductInfo info in list) {
                products[info.productId] = info;
            }
        }

        /// <summary>
        /// 商品の情報. 無ければ valid が false.
        /// </summary>
        public static SDKProductInfo GetProductInfo(string productId)
        {
            SDKProductInfo info;
            // A null productId is looked up as an empty string, since Dictionary keys cannot be
            // null; an unknown id leaves info at its default.
            products.TryGetValue(productId ?? string.Empty, out info);
            return info;
        }

        public static string GetCurrencyType()
        {
            return CURRENCY_TYPE;
        }

        /// <summary>
        /// 購入画面を出す. 結果は callback に 0 (支払われた) かそれ以外 (失敗) で返る.
        /// </summary>
        public static void ShowPurchase(Action<int> callback, string productId, string callBackInfo, string callBackUrl, string orderId)
        {
            purchaseCallback = callback;
            SDKProductInfo info = GetProductInfo(productId);
            // Tracking gets the price as a float while ShowPay gets it as an int, so a price of
            // 6.5 would be shown as 6.
            sdk.TrackingCreateOrder(orderId, CURRENCY_TYPE, (float)info.price);
            sdk.ShowPay((int)info.price, info.name, productId, CURRENCY_TYPE, 1, callBackInfo, callBackUrl, orderId, info.name);
            // LocalPay answers at once, so the callback receives 1 before ShowPurchase returns.
            LocalPay();
        }

        public static void OnPurchaseSuccess()
        {
            // Result codes: 0 means paid, 1 means not paid.
            CallPurchase(0);
        }

        public static void OnPurchaseFailed()
        {
            CallPurchase(1);
        }

        /// <summary>
        /// 注文番号が決まった (結果はまだ).
        /// </summary>
        public static void OnPurchaseOrderNo(string orderNo)
        {
            // Only recorded; no result is sent to the purchase callback here.
            lastOrderNo = orderNo;
        }

        static void CallPurchase(int result)
        {
            var callback = purchaseCallback;
            purchaseCallback = null;
            if (callback != null) callback(result);
        }

        //--- 記録 ---

        public static void TrackingReg(string account) { sdk.TrackingReg(account); }

        public static void TrackingLogin(string account) { sdk.TrackingLogin(account); }

        public static void TrackingPayment(string transactionId, string paymentType, string currencyType, float currencyAmount)
        {
            sdk.TrackingPayment(transactionId, paymentType, currencyType, currencyAmount);
        }

        //--- 端末側の代わり (stand-in) ---

        /// <summary>
        /// 端末のアカウント (番号 1, PlayerPrefs に残す) でログインする.
        /// </summary>
        static void LocalLogin()
        {
            string id = PlayerPrefs.GetString(LOCAL_ACCOUNT_KEY, string.Empty);
            // On the first run there is no stored id, so "1" is saved and reused on every later
            // run.
            if (CustomString.IsNullOrEmpty(id)) {
                id = "1";
                PlayerPrefs.SetString(LOCAL_ACCOUNT_KEY, id);
                PlayerPrefs.Save();
            }
            // With id "1" this gives account 1, channel "local", user id "local_1", name "player1"
            // and token "local_token_1".
            OnLoginSuccess(long.Parse(id), CHANNEL_ID_LOCAL, "local_" + id, "player" + id, "local_token_" + id, PRODUCT_CODE);
        }

        /// <summary>
        /// 支払いは行われない.
        /// </summary>
        static void LocalPay()
        {
            // Goes through CallPurchase(1), so every purchase made through ShowPurchase reports
            // failure.
            OnPurchaseFailed();
        }
    }
}
