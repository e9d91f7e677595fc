/// <summary>
/// Integer mission category codes 1 through 6, with MAX one past the last.
/// </summary>
public static class MissionCategory
{
	public const int Normal = 1;
	public const int Special = 2;
	public const int Daily = 3;
	public const int Event = 4;
	public const int Beginer = 5;
	public const int Title = 6;

	public const int MAX = 7;
}
