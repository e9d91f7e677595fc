/*
 * Keeps one WebSocket connection across scene loads and moves message and close handling onto the
 * frame loop. The socket's message handler queues text under a lock, and Update hands at most one
 * message per frame to the message callback. The close callback is stored and run once from
 * Update. Connect must run before Send, which refuses to send until the open event has fired.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WebSocketSharp;
using MiniJSON;
using System.Net.Security;

/// <summary>
/// WebSocketManager側の制御を行う.
/// </summary>
public class WSManager : SingletonMonoBehaviour<WSManager>
{
	private WebSocket _WS;
	private Action<string> _OnMessage;

    private System.Action _OnClose;

	private List<string> _MessageBuf = new List<string>();
    private bool IsAlive = false;



    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
    
    /// <summary>
    /// フレーム毎の処理
    /// </summary>
    private void Update()
    {
        // 受診データ処理
		lock (_MessageBuf) {
			if (_MessageBuf.Count > 0) {
				// Only the oldest message is handled each frame, so a burst of 5 messages takes 5
				// frames to deliver.
				String recv = _MessageBuf [0];
				_MessageBuf.RemoveAt (0);
				_OnMessage (recv);
			}
		}

        // クローズの処理
        if (_OnClose != null)
        {
            _OnClose();
            // Cleared after one call so each close event runs its handler only once.
            _OnClose = null;
        }
    }

	/// <summary>
	/// 接続処理
	/// </summary>
	/// <param name="OnOpen">オープン時処理</param>
	/// <param name="OnMessage">受診時処理</param>
	/// <param name="OnError">エラー時処理</param>
	/// <param name="OnClose">クローズ時処理</param>
	public void Connect(Action OnOpen, Action<string> OnMessage, Action<string> OnError, Action<int,string> OnClose)
	{
		// 既にある場合はコネクションを切る
		if (_WS != null) {
			// Drops any previous socket so that only one connection exists at a time.
			_WS.Close ();
			_WS = null;
		}
       
        _WS = new WebSocket(GameDefine.WSUrl);
        _WS.SslConfiguration.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls12
            | System.Security.Authentication.SslProtocols.Tls11
            | System.Security.Authentication.SslProtocols.Tls;
        // Accepts a certificate that has no policy errors, or any certificate while
        // GameDefine.is_develop is set; otherwise the handshake is refused.
        _WS.SslConfiguration.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }
            if (GameDefine.is_develop)
            {
                return true;
            }
            return false;
        };
        _WS.OnOpen += (sender, e) =>
        {
            this.IsAlive = true;
            // OnOpen and OnError are invoked directly from the socket's events, not through
            // Update.
            OnOpen();
        };
        _WS.OnMessage += (sender, e) =>
        {
            lock (_MessageBuf)
            {
                Debug.Log("WSRecv " + e.Data);
                _MessageBuf.Add(e.Data);
            }
        };
        _WS.OnError += (sender, e) => {
			OnError(e.Message);
		};
		_WS.OnClose += (sender, e) => {
			Debug.Log(e.Reason);
            IsAlive = false;
			// closeは呼び出し方に注意が必要
			this._OnClose = () => {
				OnClose((int)(e.Code), e.Reason);
			};
		};

		this._OnMessage = OnMessage;
		// Returns at once; IsAlive only turns true when the open event fires.
		_WS.ConnectAsync ();	// 接続処理
	}

	/// <summary>
	/// 接続先に送信処理
	/// </summary>
	/// <param name="Json">Json形式</param>
	public bool Send(string Json)
	{
        if (!IsAlive)
        {
            return false;
        }
		Debug.Log ("WSSend " + Json);
		_WS.Send (Json);
        return true;
    }

    /// <summary>
    /// コネクションのUnlink;
    /// </summary>
    public void Close()
    {
        if (_WS != null)
        {
            _WS.CloseAsync();
            _WS = null;
        }
    }


    void OnDestroy()
    {
        this.Close();
    }
}
