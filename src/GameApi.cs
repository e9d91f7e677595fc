using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サーバ API の1回の呼び出し: AddParam で積んだ値をフォーム (application/x-www-form-urlencoded) で
/// GameDefine.ApiUrl に POST し, 応答の文字列を result に残す.
/// 応答の確認と復号は CommonController.CheckErrorForJson などが行う.
/// </summary>
public class GameApi
{
	/// <summary>
	/// 最後に確認した応答がエラーだったか (CommonController が立てる). 通常の呼び出しは始めに下ろす.
	/// </summary>
	public static bool isResultError = false;

	/// <summary>
	/// 既定の待ち時間 (秒).
	/// </summary>
	const float DEFAULT_TIMEOUT = 30f;

	readonly List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
	readonly bool isMain;

	/// <summary>
	/// 通信できなかった, 時間切れ, または HTTP のエラー.
	/// </summary>
	public bool isError { get; private set; }

	/// <summary>
	/// 応答の文字列 (暗号化, 圧縮されたまま).
	/// </summary>
	public string result { get; private set; }

	/// <summary>
	/// 圧縮した応答を頼んだ (is_compress が "1").
	/// </summary>
	public bool isCompressed { get; private set; }

	/// <summary>
	/// この呼び出しのエラーでウィンドウを出したか (呼び出し側が立てる).
	/// </summary>
	public bool IsShowWindow { get; set; }

	/// <param name="isMain">
	/// 画面の操作から呼ぶ通常の呼び出しは true: 始めに GameApi.isResultError を下ろす.
	/// ログ送信, 定期取得, バトル中の同期など裏で呼ぶものは false: 共有のエラー状態に触れない.
	/// </param>
	public GameApi(bool isMain = true)
	{
		this.isMain = isMain;
		result = string.Empty;
	}

	/// <summary>
	/// 送る値を積む (値は ToString, null は空文字).
	/// </summary>
	public void AddParam(string key, object value)
	{
		string text = value != null ? value.ToString() : string.Empty;
		param.Add(new KeyValuePair<string, string>(key, text));
		if (key == "is_compress") {
			isCompressed = text == "1";
		}
	}

	/// <summary>
	/// POST して応答を待つ (コルーチン). timeout 秒 (実時間) で打ち切ってエラーにする (0 以下なら打ち切らない).
	/// </summary>
	public IEnumerator Execute(float timeout = DEFAULT_TIMEOUT)
	{
		if (isMain) {
			isResultError = false;
		}
		isError = false;
		result = string.Empty;

		WWWForm form = new WWWForm();
		foreach (var pair in param) {
			form.AddField(pair.Key, pair.Value);
		}

		Debug.Log("GameApi : Execute " + GameDefine.ApiUrl + " " + ParamText());

		WWW www = new WWW(GameDefine.ApiUrl, form);
		float start = Time.realtimeSinceStartup;
		while (!www.isDone) {
			if (timeout > 0 && Time.realtimeSinceStartup - start > timeout) {
				isError = true;
				Debug.Log("GameApi : timeout");
				www.Dispose();
				yield break;
			}
			yield return null;
		}

		if (!string.IsNullOrEmpty(www.error)) {
			isError = true;
			Debug.Log("GameApi : error " + www.error);
		} else {
			result = www.text ?? string.Empty;
		}
		www.Dispose();
	}

	string ParamText()
	{
		var list = new List<string>();
		foreach (var pair in param) {
			list.Add(pair.Key + "=" + pair.Value);
		}
		return string.Join("&", list.ToArray());
	}
}
