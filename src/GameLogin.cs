using System;
using System.Collections.Generic;

/// <summary>
/// ログインで受け取る情報: アプリのバージョン確認, 審査中か, お知らせの版, その日のログインボーナス,
/// ログイン時のお知らせ (フレンドポイント, アリーナのリセット), ログインした日.
/// </summary>
public static class GameLogin
{
	/// <summary>
	/// ログイン時のお知らせ (login_info).
	/// </summary>
	public class GameLoginInfo
	{
		public int addFrindPoint;
		public int friendCount;
		public bool isResetArenaStatus;

		public GameLoginInfo(JsonObject json)
		{
			addFrindPoint = json.GetInt("add_friend_point");
			friendCount = json.GetInt("friend_count");
			isResetArenaStatus = json.GetBool("is_reset_arena_status");
		}
	}

	/// <summary>
	/// アプリのバージョン: 0 は更新が必要, 1 は最新, 2 は更新があるが続けられる.
	/// </summary>
	public static int versionStatus = 1;

	/// <summary>
	/// ストアの審査中 (一部のメニューを出さない).
	/// </summary>
	public static bool IsReview = false;

	/// <summary>
	/// お知らせの版 (変わったらお知らせを出す).
	/// </summary>
	public static int nowNewVersion = 0;

	public static GameLoginInfo gameLoginInfo = null;

	/// <summary>
	/// 今日のログインボーナス (HomeController が入れる).
	/// </summary>
	public static GameRewardModel reward = null;

	/// <summary>
	/// ログインボーナスの一覧 (受け取った日まで).
	/// </summary>
	public static List<InfoLoginBonus> bonusRewardList = new List<InfoLoginBonus>();

	static DateTime loginDate = default(DateTime);

	/// <summary>
	/// game/data の応答から: version_status (無ければ最新), is_review, news_version.
	/// </summary>
	public static void SettingInfo(JsonObject result)
	{
		versionStatus = result.ContainsKey("version_status") ? result.GetInt("version_status") : 1;
		IsReview = result.GetBool("is_review");
		nowNewVersion = result.GetInt("news_version");
	}

	/// <summary>
	/// user/check_total_login の応答から: login_info, login_bonus (reward_type, reward_id,
	/// reward_value, is_focus の並び), news_version, now_date (ログインした日).
	/// </summary>
	public static void SettingLoginInfo(JsonObject result)
	{
		object info = result.GetObject("login_info");
		gameLoginInfo = info != null ? new GameLoginInfo(new JsonObject(info)) : null;

		bonusRewardList = new List<InfoLoginBonus>();
		foreach (object o in result.GetList("login_bonus")) {
			var json = new JsonObject(o);
			bonusRewardList.Add(new InfoLoginBonus(new GameRewardModel(json), json.GetBool("is_focus")));
		}

		if (result.ContainsKey("news_version")) {
			nowNewVersion = result.GetInt("news_version");
		}

		string nowDate = result.GetString("now_date");
		loginDate = (CustomString.IsNullOrEmpty(nowDate) ? XDate.NowDate : XDate.GetDate(nowDate)).Date;
	}

	/// <summary>
	/// 更新のお願いを出すか (最新でない).
	/// </summary>
	public static bool IsNewVersion
	{
		get { return versionStatus != 1; }
	}

	/// <summary>
	/// 更新先 (app_url).
	/// </summary>
	public static string AppUrl(JsonObject result)
	{
		return result.GetString("app_url");
	}

	public static bool IsLoginBonus
	{
		get { return !bonusRewardList.IsEmpty(); }
	}

	/// <summary>
	/// ログインした日から日付が変わったか.
	/// </summary>
	public static bool IsNextDay
	{
		get { return loginDate != default(DateTime) && XDate.NowDate.Date > loginDate; }
	}

	/// <summary>
	/// ログイン時のお知らせを出すか. フレンド申請はログインボーナスを出した (その日初めての) ときだけ知らせる.
	/// </summary>
	public static bool IsCheckLoginInfo(bool isShowBonus)
	{
		if (gameLoginInfo == null) return false;
		if (gameLoginInfo.addFrindPoint > 0 || gameLoginInfo.isResetArenaStatus) return true;
		var request = UserMailModels.Instance.GetRequest();
		return isShowBonus && request != null && request.Count > 0;
	}
}
