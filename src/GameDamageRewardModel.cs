/// <summary>
/// A co-op reward given for a damage rank.
/// </summary>
public class GameDamageRewardModel : GameRewardModel
{
	int _rank;

	public GameDamageRewardModel(int type, int id, int value, int count, int rank) : base(type, id, value, count)
	{
		this._rank = rank;
	}

	/// <summary>順位</summary>
	public int rank { get { return _rank; } }
}
