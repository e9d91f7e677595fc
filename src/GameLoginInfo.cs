/// <summary>
/// Holds login notices read by SetData. IsShowLoginInfo is true when friend points are above 0 or
/// the arena-reset value was positive.
/// </summary>
public class GameLoginInfo
{
	public GameLoginInfo()
	{}
	
	public void SetData(JsonObject json)
	{
		if (json == null) {
			return;
		}
		addFrindPoint = json.GetInt("helper_friend_point");
		friendCount = json.GetInt("helper_count");
		isResetArenaStatus = json.GetInt("is_reset_arena_status") > 0;
	}
	
	public int addFrindPoint = 0;
	
	public int friendCount = 0;
	
	public bool isResetArenaStatus = false;
	
	public bool IsShowLoginInfo()
	{
		return addFrindPoint > 0 || isResetArenaStatus;
	}
}
