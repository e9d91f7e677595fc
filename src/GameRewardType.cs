/// <summary>
/// Reward type numbers as the server and the master tables send them (reward_type, gift_type,
/// temp_type, consume_reward_type).
/// </summary>
public static class GameRewardType
{
	/// <summary>無償宝石</summary>
	public const int Stone = 3;
	/// <summary>有償宝石</summary>
	public const int PayStone = 4;
}
