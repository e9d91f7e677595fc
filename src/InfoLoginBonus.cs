/// <summary>
/// Pairs a login-bonus reward with a flag set at construction; both remain settable.
/// </summary>
public class InfoLoginBonus {
	
	public InfoLoginBonus(GameRewardModel reward, bool isFocus) {
		this.Reward = reward;
		this.IsForcus = isFocus;
	}
	
	public GameRewardModel Reward {
		get; set;
	}
	
	public bool IsForcus {
		get; set;
	}
}
