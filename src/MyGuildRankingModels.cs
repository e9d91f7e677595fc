/// <summary>
/// Keeps the current user's guild ranking records as one lazily created shared instance, and
/// returns the active record for the current or previous guild ranking, or a new record for the
/// user when none is active.
/// </summary>
public class MyGuildRankingModels : BaseModels<GuildRankingModel>
{
	/// <summary>
	/// Protected, so callers outside subclasses obtain the object through Instance.
	/// </summary>
	protected MyGuildRankingModels()
	{
	}

	public static MyGuildRankingModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MyGuildRankingModels();
			}
			return instance;
		}
	}

	public GuildRankingModel GetNowRankingData
	{
		get
		{
			var model = Find(x => x.type == global::Constant.RankingType.GUILD && x.isActive);
			if (model == null)
				model = new GuildRankingModel(UserModel.myUser.userId, global::Constant.RankingType.GUILD);

			return model;
		}
	}
	public GuildRankingModel GetPrevRankingData
	{
		get
		{
			// Same lookup as GetNowRankingData, but for the previous-period ranking type.
			var model = Find(x => x.type == global::Constant.RankingType.GUILD_OLD && x.isActive);
			if (model == null)
				model = new GuildRankingModel(UserModel.myUser.userId, global::Constant.RankingType.GUILD_OLD);

			return model;
		}
	}

	#region FIELDS
	protected static MyGuildRankingModels instance = null;
	#endregion
}
