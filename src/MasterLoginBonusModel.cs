/*
 * Describes one login bonus campaign from master data and decides whether and how it is shown.
 * SetData fills the scalar fields and converts the start and end date strings to Unix time. The
 * reward rows are not parsed here; they are gathered lazily from MasterLoginBonusRewardModels by
 * matching this id. Visibility combines the reward count, the date window checked by XDate.IsOpen
 * and the player's record in UserLoginBonusModels, which is looked up by master id on each access.
 * The reward count also selects the window prefab.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスターデータ_ログインボーナスモデルクラス
/// </summary>
public class MasterLoginBonusModel : BaseModel
{
	//----------------------------
	#region フィールド

	private int _id;                                   // DBのマスタのID番号
	private string _name;                              // ログインボーナス名
	private int _startDateUnixTime;                    // 報酬開始日(UnixTime) 0は無制限
	private int _endDateUnixTime;                      // 報酬終了日(UnixTime) 0は無制限
	private string _spriteName;                        // ロビーに表示するスプライト名
	private string _atlasName;                         // ロビーに表示するアトラス名
	private string _voiceName;			// ボイス名

	/// <summary>
	/// Filled on the first read of RewardList and never rebuilt, so later changes to
	/// MasterLoginBonusRewardModels are not seen by this instance.
	/// </summary>
	private List<MasterLoginBonusRewardModel> rewardList;
	#endregion


	//----------------------------
	#region コンストラクタ
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MasterLoginBonusModel(object jsonString)
	{
		this.SetData(jsonString);
	}

	public MasterLoginBonusModel()
	{ }
	#endregion

	//----------------------------
	#region 基本メソッド
	/// <summary>
	/// レスポンスデータをモデルにセット
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject data = new JsonObject(jsonString);
		this._id = data.GetInt("id");
		this._name = data.GetString("name");
		this._startDateUnixTime = XDate.GetUnixTime(data.GetString("start_date"));
		this._endDateUnixTime = XDate.GetUnixTime(data.GetString("end_date"));
		this._atlasName = data.GetString("atlas_name");
		this._spriteName = data.GetString("sprite_name");
		// The voice name is read from the reception_voice_atlas_list key, and PlayVoice passes it
		// unchanged to the sound manager.
		this._voiceName = data.GetString("reception_voice_atlas_list");
	}

	#endregion

	//----------------------------
	#region パロメータ

	/// <summary>
	/// ログインボーナスマスタID
	/// </summary>
	public override int id
	{
		get { return _id; }
	}

	/// <summary>
	/// ログインボーナス名
	/// </summary>
	public string name
	{
		get { return _name; }
	}

	/// <summary>
	/// 報酬開始日(UnixTime)
	/// </summary>
	private int startDateUnixTime
	{
		get { return _startDateUnixTime; }
	}

	/// <summary>
	/// 報酬終了日(UnixTime)
	/// </summary>
	private int endDateUnixTime
	{
		get { return _endDateUnixTime; }
	}

	/// <summary>
	/// 帰宅時ボーナス時のキャラスプライト名
	/// </summary>
	public string spriteName
	{
		get { return _spriteName; }
	}

	/// <summary>
	/// 帰宅時ボーナス時のキャラスプライトアトラス
	/// </summary>
	public INGUIAtlas Atlas
	{
		// A new CreateUIAtlas call goes to CacheTextureManager on every read; nothing is stored on
		// this model.
		get { return SingletonMonoBehaviour<CacheTextureManager>.Instance.CreateUIAtlas(_atlasName, false); }
	}

	/// <summary>
	/// ボイスをならす
	/// </summary>
	public void PlayVoice()
	{
		if (!CustomString.IsNullOrEmpty(_voiceName))
		{
			SoundManager.Instance.PlayUnitBattleVoice(_voiceName);
		}
	}

	/// <summary>
	/// オープン中かどうか
	/// </summary>
	public bool IsOpen
	{
		get
		{
			return XDate.IsOpen(startDateUnixTime, endDateUnixTime);
		}
	}

	/// <summary>
	/// 同じボーナスを受け取ったかどうか
	/// </summary>
	public bool IsLoginBonusSync
	{
		get
		{
			var loginbonusModel = UserLoginBonusModels.Instance.Find(x => x.masterLoginBonusId == this.id);
			// With no player record for this campaign, the answer is false.
			if (loginbonusModel != null) return loginbonusModel.IsLoginBonusSync;
			return false;
		}
	}

	/// <summary>
	/// 全ての報酬情報
	/// </summary>
	public List<MasterLoginBonusRewardModel> RewardList
	{
		get
		{
			if (rewardList == null)
			{
				rewardList = MasterLoginBonusRewardModels.Instance.FindAll(x => x.masterLoginBonusId == this.id);
				// Sorted ascending by day number (no), so index 0 holds the first day's reward.
				rewardList.Sort(
					(x, y) => { return x.no - y.no; }
				);
			}
			return rewardList;
		}
	}

	/// <summary>
	/// 報酬数
	/// </summary>
	public int RewardCount
	{
		get { return RewardList.Count; }
	}

	public string UiPrefabName
	{
		get
		{
			// Counts 1 to 4 and 6 to 8 use the Row4 layout, and 0, 5 and anything from 9 up use
			// Row5; for example 7 rewards gives Row4, while 5 or 10 gives Row5.
			switch (RewardList.Count)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 6:
				case 7:
				case 8:
					return "UI/Window/LoginBonusWindowRow4";
				default:
					return "UI/Window/LoginBonusWindowRow5";
			}
		}
	}

	/// <summary>
	/// ログインボーナスを表示するかどうか
	/// </summary>
	public bool IsShowLoginBonus
	{
		get
		{
			//無かったら無理だよね
			if (RewardCount <= 0) return false;
			//開催中でなければ表示しない
			if (!IsOpen) return false;
			//報酬日数を超えていなければ表示する
			var loginbonusModel = UserLoginBonusModels.Instance.Find(x => x.masterLoginBonusId == this.id);
			// Shown when the player has no record yet or dayCount has not passed the number of
			// rewards: with 7 rewards, dayCount 7 shows, while dayCount 8 falls through to the log
			// and returns false.
			if (!(loginbonusModel != null && loginbonusModel.dayCount > RewardList.Count)) return true;

			UnityEngine.Debug.Log(CustomString.Formats("ログボの報酬が無い masterID:{0} dayCount:{1}", this.id, loginbonusModel.dayCount));
			return false;
		}
	}
	#endregion
}
