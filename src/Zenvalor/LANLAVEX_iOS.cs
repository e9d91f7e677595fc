/*
 * Gives LANLAVEX_Base an implementation whose request and tracking overrides do nothing and whose
 * ticket is empty. Its only logic is in two private handlers that parse JSON result strings. Each
 * handler reads a "result" code and turns it into one LANLAVEX_Mgr static call, ignoring codes it
 * does not know. The login handler also pulls the account details it passes on.
 */
using UnityEngine;

namespace Zenvalor
{
    public class LANLAVEX_iOS : LANLAVEX_Base
    {
        /// <summary>
        /// GetSDKType returns this as the identifier of this implementation.
        /// </summary>
        public const string SDK_TYPE_NAME = "Ios_Np";

        public LANLAVEX_iOS()
            : base()
        { }

        public override string GetSDKType()
        {
            return SDK_TYPE_NAME;
        }

        /// <summary>
        /// Callers get an empty string, not null.
        /// </summary>
        public override string GetUserTicket()
        {
            return string.Empty;
        }

        /// <summary>
        /// This and the other overrides below have empty bodies, so calling them has no effect.
        /// </summary>
        public override void Logout()
        {
        }

        public override void ShowLogin()
        {
        }

        public override void HideFloatingWindow()
        {
        }

        public override void ShowPay(int unitPrice, string unitName, string productId, string currencyType, int count, string callBackInfo, string callBackUrl, string orderId = "", string productName = "")
        {
        }

        public override void ShowUserCenter()
        {
        }

        public override void TrackingPayment(string transactionId, string paymentType, string currencyType, float currencyAmount)
        {
        }

        public override void TrackingReg(string accountId)
        {
        }

        public override void TrackingLogin(string accountId)
        {
        }

        public override void TrackingEvent(int evId)
        {
        }

        public override void TrackingCreateOrder(string transactionId, string currencyType, float currencyAmount)
        {
        }

        #region 回调函数
        /// <summary>
        /// Result "0" reports a logout, "1" a login success and "2" a login failure; any other
        /// value, including a missing one, is only logged.
        /// </summary>
        private void Ios_Np_Login(string result)
        {
            Debug.Log("#Ios_Np_Login=" + result);
            NEJSONObject jsonObj = new NEJSONObject(result);
            string code = (string)jsonObj.get("result");
            if ("0" == code)
            {
                Debug.Log("#Ios_Np_Login Logout");
                LANLAVEX_Mgr.OnLogOut();
            }
            else if ("1" == code)
            {
                NEJSONObject userinfo = (NEJSONObject)jsonObj.get("userinfo");
                if (null != userinfo)
                {
                    // The id must be a numeric string: with
                    // {"result":"1","userinfo":{"id":"42",...}} accountId becomes 42, while a
                    // non-numeric id makes long.Parse throw before OnLoginSuccess runs.
                    long accountId = long.Parse((string)userinfo.get("id"));
                    string channelId = (string)userinfo.get("channelid");
                    string uid = (string)userinfo.get("channeluserid");
                    string username = (string)userinfo.get("username");
                    string authToken = (string)userinfo.get("token");
                    string productId = (string)userinfo.get("productcode");

                    Debug.Log("#Ios_Np_Login Success");
                    LANLAVEX_Mgr.OnLoginSuccess(accountId, channelId, uid, username, authToken, productId);
                }
                else
                {

                    // Code "1" without a userinfo object is only logged, and LANLAVEX_Mgr hears of
                    // neither success nor failure.
                    Debug.Log("#Ios_Np_Login Success but no userinfo");
                }
            }
            else if ("2" == code)
            {
                Debug.Log("#Ios_Np_Login Failed");
                LANLAVEX_Mgr.OnLoginFailed();
            }
        }
        /// <summary>
        /// Result "0" means success, "1" failure and "2" an order number taken from the data field.
        /// Other values are ignored, and nothing is logged here.
        /// </summary>
        private void Ios_Np_PayResult(string param)
        {
            NEJSONObject jsonObj = new NEJSONObject(param);
            string result = (string)jsonObj.get("result");
            string data = (string)jsonObj.get("data");
            if ("1" == result)
            {
                LANLAVEX_Mgr.OnPurchaseFailed();
            }
            else if ("2" == result)
            {
                // data is read for every result but passed on only in this branch.
                LANLAVEX_Mgr.OnPurchaseOrderNo(data);
            }
            else if ("0" == result)
            {
                LANLAVEX_Mgr.OnPurchaseSuccess();
            }
        }
        #endregion

    }
}
