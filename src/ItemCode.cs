/// <summary>
/// Master item ids whose icons stand for the currencies (gold, stones, friend points, crystals)
/// in the header counters and reward icons.
/// </summary>
public enum ItemCode
{
	Gold = 9001,
	Stone = 9002,
	FriendPoint = 9003,
	Crystal = 9004,
}
