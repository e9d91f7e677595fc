/*
 * Holds the guild arena ranking as one shared list. Set passes a JSON object to the single, lazily
 * created instance. SetJsonData parses the guild ranking entries and the guild records, sorts the
 * entries by rank ascending, and pairs each entry with its guild by guildId into GuildRankingDatas
 * values that GuildList exposes. Each Set call replaces the previous list, and Clear empties it.
 */
using System;
using System.Collections.Generic;

public class ArenaGuildRankingDataModel
{
	#region MEMBER
	
	/// <summary>
	/// Pairs one ranking entry with its guild record; the record is null when no guild with that id
	/// was sent, and the accessors then fall back to dissolved-guild values.
	/// </summary>
	public struct GuildRankingDatas
	{
		public GuildRankingModel guildRanking;		//!< 全体ランキングモデル
		public GuildDataModel guildData;			//!< ギルド情報モデル

		/**
		 * コンストラクタ
		 * @param  ranking  ランキング情報
		 * @param  guild    ギルド情報
		 */
		public GuildRankingDatas(GuildRankingModel ranking,GuildDataModel guild)
		{
			guildRanking = ranking;
			guildData = guild;
		}
		
		#region PROPERTY
		
		public string GetGuildName()
		{
			// nullならそのメッセージを
			if (guildData != null)
			{
				return guildData.guildName;
			}
			else
			{
				// A ranked guild whose record is absent is shown with the localized
				// dissolved-guild text.
				return Localization.Get("GUILD_DISSOLVED", true);//解散済み
			}
		}

		/** ランキング番号 */
		public int RankingNum { get { return guildRanking.rank; } }

		/** イベントポイント */
		public int EventPoint { get { return guildRanking.value; } }

		public int GetEmblemId()
		{
			if (guildData != null)
			{
				return guildData.emblemId;
			}
			else
			{
				// -1 marks that no emblem is known for a guild without a record.
				return -1;
			}
			
		}

		#endregion
	}

	protected static ArenaGuildRankingDataModel instance = null;

	private List<GuildRankingDatas> guildList = new List<GuildRankingDatas>();		//!< ユーザーリスト

	#endregion

	#region PROPERTY

	// データモデルインスタンス取得

	public static ArenaGuildRankingDataModel Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ArenaGuildRankingDataModel();	// 生成
			}
			return instance;
		}
	}

	#endregion

	#region METHOD

	/** コンストラクタ */
	protected ArenaGuildRankingDataModel()
	{
	}

	/*
	 * 初期化処理
	 */

	// データのクリア

	public void Clear()
	{
		guildList.Clear();
	}

	/** セット処理 */
	public static void Set(JsonObject jsonObject)
	{
		if (jsonObject == null)
		{
			return;
		}

		Instance.SetJsonData(jsonObject);
	}

	//JSON取得

	private void SetJsonData(JsonObject json)
	{
		if (json == null)
		{
			return;
		}

		//全体順位データ
		List<GuildRankingModel> rankingList = new List<GuildRankingModel>();
		{
			// The list arrives wrapped, so it is read through JsonObject.GetList; a missing key
			// leaves the ranking list empty.
			object guildtList = json.GetObject("ranking_cache_guild_ranking");
			if (guildtList != null)
			{
				JsonObject listJson = new JsonObject(guildtList);
				List<object> list = listJson.GetList();
				for (int i = 0; i < list.Count; i++)
				{
					GuildRankingModel guildRanking = new GuildRankingModel(list[i]);
					rankingList.Add(guildRanking);
				}
			}
			//ギルドを上位からのSort
			rankingList.Sort(delegate (GuildRankingModel x, GuildRankingModel y){
				// Ascending by rank, e.g. ranks 3, 1, 2 become 1, 2, 3, so index 0 holds the top
				// guild.
				return x.rank - y.rank;		
			});
		}

		//DBから取得
		//ギルド一覧
		List<GuildDataModel> guildDataList = new List<GuildDataModel>();
		{
			object guildtList = json.GetObject("ranking_guild");
			if (guildtList != null)
			{
				JsonObject listJson = new JsonObject(guildtList);
				List<object> list = listJson.GetList();
				for (int i = 0; i < list.Count; i++)
				{
					guildDataList.Add(new GuildDataModel(list[i]));
				}
			}
		}

		//現在のリストデータのクリア
		guildList.Clear();

		//モデルのリスト作成
		foreach (GuildRankingModel ranking in rankingList)
		{
			// The old list is cleared only after both sources are parsed, and it is rebuilt in
			// sorted order; guildRanking is never null here because each id comes from rankingList
			// itself, but a guild id repeated in the ranking makes every copy use the first
			// matching entry and record.
			GuildRankingDatas datas = CreateRankingDatas(ranking.guildId, rankingList, guildDataList);
			guildList.Add(datas);
		}
			
	}

	//モデル一覧の取得
	public List<GuildRankingDatas> GuildList
	{
		get { return this.guildList; }
	}

	// 個別モデルの作成

	private GuildRankingDatas CreateRankingDatas(int guildId,
		List<GuildRankingModel> rankingList,
		List<GuildDataModel> guildDataList)
	{	
		//ギルド全体順位モデルの取得
		GuildRankingModel ranking = rankingList.Find(x => x.guildId == guildId);
		//ギルド情報一覧より、該当IDのみを取得
		GuildDataModel guild = guildDataList.Find(x => x.guildId == guildId);
		//モデルのリスト作成
		GuildRankingDatas datas = new GuildRankingDatas(ranking, guild);

		return datas;
	}
	#endregion
}
