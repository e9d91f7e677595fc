/*
 * Builds the shared arena player ranking from a server JSON object. Set and SetToRank both feed
 * SetJsonData and differ only in the model type passed to each UserRankingModel. SetJsonData
 * parses ranking entries, player statuses, parties and units, sorts the entries by rank ascending,
 * then joins the four sources by user id into UserRankingDatas rows. The rows are held in one list
 * on the lazily created single instance. Each call replaces that list, which UserList returns
 * directly and FindUser searches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
 * アリーナランキングデータモデル処理
 */
public class ArenaRankingDataModel
{
	#region MEMBER
	
	/// <summary>
	/// One player's row: a ranking entry plus status, party and unit list; status or party is null
	/// when no matching record arrived, and the unit list is padded with null slots to the party
	/// size.
	/// </summary>
	public struct UserRankingDatas
	{
		private UserStatusNpcModel userStatus;		//!< プレイヤー情報モデル
		private UserPartyNpcModel userParty;		//!< パーティ情報モデル
		private List<GameUnitModel> userUnits;		//!< ユニット情報モデル
		public UserRankingModel userRanking;		//!< ランキングモデル

		/**
		 * コンストラクタ
		 * @param  status   プレイヤー情報
		 * @param  party    パーティ情報
		 * @param  units    ユニット情報
		 * @param  ranking  ランキング情報
		 */
		public UserRankingDatas(UserStatusNpcModel status, UserPartyNpcModel party, List<GameUnitModel> units, UserRankingModel ranking)
		{
			userStatus = status;
			userParty = party;
			userUnits = units;
			userRanking = ranking;
		}
		
		#region PROPERTY

		/** ユーザーID */
		public int UserId
		{
			get{ return userRanking.userId; }
		}

		/** イベントポイント */
		public int EventPoint
		{
			get{ return userRanking.value;	}
		}

		/** ランキング番号 */
		public int RankingNum
		{
			get{ return userRanking.rank; }
		}

		/** プレイヤー名 */
		public string GetUserName()
		{
			if (userStatus != null)
			{
				return userStatus.playerName;
			}
			return string.Empty;
		}

		/** ユニットリスト */
		public List<GameUnitModel> GetUnitList()
		{
			return userUnits;
		}

		/** アイテムリスト */
		public List<MasterItemModel> GetItemList()
		{
			if (userParty == null)
			{
				return null;
			}
			return userParty.masterItemList;
		}

		public string GetTitleName()
		{
			if (userStatus == null)
			{
				return string.Empty;
			}
			
			return userStatus.TitleName;
		}

		/** 詳細表示ボタンに表示するユニットを取得 */
		public GameUnitModel ButtonShowUnit()
		{
			// Picks the first non-null unit among the first four slots, e.g. slots [null, A, B,
			// null] yield A; it returns null when all four are empty and needs the list to hold at
			// least four slots.
			GameUnitModel unit = userUnits[0];
			if (unit == null)
			{
				unit = userUnits[1];
			}
			
			if (unit == null)
			{
				unit = userUnits[2];
			}
			if (unit == null)
			{
				unit = userUnits[3];
			}
			
			return unit;
		}

		/** 現在のアリーナランク名を取得取得 */
		public string NowArenaName
		{
			get
			{
				if (userRanking != null)
				{
					return userRanking.ArenaRankName;
				}
				return string.Empty;
			}
		}

		/** 現在のアリーナランク昇段率を取得取得 */
		public int NowArenaRate
		{
			get
			{
				if (userRanking == null)
				{
					return 0;
				}
				// The rate is scaled to a percentage and truncated, e.g. 0.456 becomes 45.
				return (int)(userRanking.ArenaRankRate * 100.0f);
			}
		}

		/** 所持している敵のビットを取得 */
		public int PartyTaragetBit
		{
			get
			{
				// Starts from 0 and accumulates each present unit's TargetBit through
				// CustomInt.OnBit, skipping empty slots.
				int targetBit = 0;
				foreach (GameUnitModel unit in userUnits)
				{
					if (unit == null)
					{
						continue;
					}
					targetBit = CustomInt.OnBit(targetBit, unit.TargetBit);
				}
			
				return targetBit;
			}
		}

		/** パーティ全体の戦力を取得 */
		public int GetAllTotalPower()
		{
			// A missing party yields 0 even when units exist, because its item list is needed for
			// every unit's power.
			if (userParty == null)
			{
				return 0;
			}
			
			int allPower = 0;
			// The party-wide bits are computed once and passed to every unit's power calculation,
			// so each unit is valued against the whole team's targets.
			int allTargetBit = PartyTaragetBit;
			foreach (GameUnitModel unit in userUnits)
			{
				if (unit == null)
				{
					continue;
				}
				allPower += GameCalc.UnitTotalPower2(unit, userParty.masterItemList, allTargetBit);
			}
			
			return allPower;
		}
		#endregion
	}

	/// <summary>
	/// Only the initial capacity for the parsing lists and dictionary; it does not limit how many
	/// entries are read.
	/// </summary>
	private const int MAX_USER = 100;

	protected static ArenaRankingDataModel instance = null;

	private List<UserRankingDatas> userList = new List<UserRankingDatas>();		//!< ユーザーリスト

	#endregion

	#region PROPERTY

	// データモデルインスタンス取得

	public static ArenaRankingDataModel Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ArenaRankingDataModel();					// 生成
			}
			return instance;
		}
	}

	#endregion

	#region METHOD

	//! コンストラクタ

	protected ArenaRankingDataModel()
	{
	}

	/*
	 * 初期化処理
	 */
	// データのクリア
	public void Clear()
	{
		userList.Clear();
	}

	/** セット処理 */
	public void Set(JsonObject jsonObject)
	{
		if (jsonObject == null)
		{
			return;
		}

		// 全体の情報
		SetJsonData(jsonObject);
	}
	/** 別セットです */
	public void SetToRank(JsonObject jsonObject)
	{
		// Same path as Set, except each ranking entry is built with model type 1 instead of 0.
		if (jsonObject == null)
		{
			return;
		}

		// 全体の情報
		SetJsonData(jsonObject, 1);
	}

	//JSON取得

	private void SetJsonData(JsonObject json, int modelType = 0)
	{
		if (json == null)
		{
			return;
		}

		// 全体ランキングデータのモデルデータリストの作成
		List<UserRankingModel> userRankingList = new List<UserRankingModel>(MAX_USER);
		
		object userRanklist = json.GetObject("ranking_cache_user_ranking");
		if (userRanklist != null)
		{
			// This value is cast straight to List<object>, unlike the guild data, which is read
			// through a JsonObject wrapper.
			List<object> list = userRanklist as List<object>;
			for (int i = 0; i < list.Count; i++)
			{
				UserRankingModel userRanking = new UserRankingModel(list[i], modelType);
				userRankingList.Add(userRanking);
			}
		}
		
		//ユーザを上位からのSort
		userRankingList.Sort(delegate (UserRankingModel x, UserRankingModel y){
			// Ascending by rank, so the first row is the top player.
			return x.rank - y.rank;		
		});

		// ユーザー情報データのモデルデータリストの作成
		List<UserStatusNpcModel> userStatusList = new List<UserStatusNpcModel>(MAX_USER);
		userRanklist = json.GetObject("ranking_user_status");
		if (userRanklist != null)
		{
			List<object> list = userRanklist as List<object>;
			for (int i = 0; i < list.Count; i++)
			{
				userStatusList.Add(new UserStatusNpcModel(list[i]));
			}
		}

		// ユーザーパーティ情報データのモデルデータリストの作成
		List<UserPartyNpcModel> userPartyList = new List<UserPartyNpcModel>(MAX_USER);
		userRanklist = json.GetObject("ranking_user_party_npc");
		if (userRanklist != null)
		{
			List<object> list = userRanklist as List<object>;
			for (int i = 0; i < list.Count; i++)
			{
				userPartyList.Add(new UserPartyNpcModel(list[i]));
			}
		}

		// ユニットのみ特有の処理があるので
		// ユーザーユニット情報データのモデルデータリストの作成
		Dictionary<int, List<GameUnitModel>> userUnitDic = new Dictionary<int, List<GameUnitModel>>(MAX_USER);
		userRanklist = json.GetObject("ranking_user_unit_npc");
		if (userRanklist != null)
		{
			List<object> list = userRanklist as List<object>;
			for (int i = 0; i < list.Count; i++)
			{
				GameUnitModel userUnit = new GameUnitModel(list[i]);
				// Units with no master id or marked inactive are dropped, so a player's list holds
				// only active units.
				if (userUnit == null || userUnit.masterUnitId <= 0 || userUnit.isActive == false)
				{
					continue;
				}

				// Units are grouped per userId; a player's first unit creates the list (capacity
				// 4), and that player's later units join it.
				List<GameUnitModel> unitList = userUnitDic.GetValueOrDefault(userUnit.userId);

				if (unitList == null)
				{
					unitList = new List<GameUnitModel>(4);
					userUnitDic.AddOrReplase(userUnit.userId, unitList);
				}

				unitList.Add(userUnit);
			}
		}

		//現在のリストデータのクリア
		userList.Clear();

		//モデルのリスト作成
		foreach (UserRankingModel ranking in userRankingList)
		{
			// Each sorted entry is looked up again by its userId, so a userId appearing twice
			// yields two rows that both use the first matching entry.
			UserRankingDatas datas = CreateUserRankingDatas(ranking.userId, userRankingList, userStatusList, userPartyList, userUnitDic);
			userList.Add(datas);
		}
			
	}

	//モデル一覧の取得
	public List<UserRankingDatas> UserList
	{
		get { return this.userList; }
	}

	//プレイヤIDより指定IDのプレイヤデータを取得
	public UserRankingDatas FindUser(int userId)
	{
		// When no row matches, Find returns the default struct, whose userRanking is null, so
		// reading UserId or RankingNum on it throws; check userRanking first.
		return userList.Find(x => x.UserId == userId);
	}

	// 個別モデルの作成

	private UserRankingDatas CreateUserRankingDatas(int userId,
		List<UserRankingModel> userRankingList,
		List<UserStatusNpcModel> userStatusList,
		List<UserPartyNpcModel> userPartyList,
		Dictionary<int, List<GameUnitModel>> userUnitDic)
	{
		//プレイヤステートの取得
		UserStatusNpcModel status = userStatusList.Find(x => x.id == userId);
		//プレイヤパーティの取得
		UserPartyNpcModel party = userPartyList.Find(x => x.userId == userId);
		//ユーザ全体順位モデルの取得
		UserRankingModel ranking = userRankingList.Find(x => x.userId == userId);
		//ユーザのユニット一覧より、該当IDのみを取得
		List<GameUnitModel> userUnits = userUnitDic.GetValueOrDefault(userId);
		// NULLユニットを足してパーティの最大人数にする
		if (userUnits == null)
		{
			// A player with no usable units gets a fresh list, so no row holds a null unit list.
			userUnits = new List<GameUnitModel>(); 
		}
		int curCount = userUnits.Count;
		// Pads in place up to UserPartyModel.MaxMember, e.g. 2 units are followed by null slots;
		// since the dictionary's list is modified, a repeated userId finds it already full and
		// adds nothing.
		for (int i = curCount; i < UserPartyModel.MaxMember; ++i)
		{
			userUnits.Add(null);
		}

		//モデルのリスト作成
		UserRankingDatas datas = new UserRankingDatas(status, party, userUnits, ranking);

		return datas;
	}
	#endregion
}
