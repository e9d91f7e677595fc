using UnityEngine;

/// <summary>
/// A cost: what is paid (a gacha draw, a shop trade), in the same type/id/value terms as a reward.
/// </summary>
public class GameConsumeRewardModel : GameRewardModel
{
	public GameConsumeRewardModel(int type, int id, int value) : base(type, id, value, 0)
	{
	}

	/// <summary>The master item id whose icon shows what is paid.</summary>
	public int ConsumeItemId { get { return IconItemId; } }

	/// <summary>The amount paid, as shown on a button.</summary>
	public virtual string ValueText
	{
		get { return value.ToString(); }
	}

	/// <summary>What one press pays for, as shown under a gacha button.</summary>
	public virtual string GachaDetail
	{
		get { return DisplayName; }
	}

	public virtual bool IsFree { get { return false; } }

	public virtual bool IsPay { get { return false; } }

	/// <summary>True when the player holds enough to pay it.</summary>
	public virtual bool CheckConsume()
	{
		return NowHaveCount >= value;
	}

	/// <summary>The button stays pressable; a missing amount is told when it is pressed.</summary>
	public virtual bool IsBtnEnabled
	{
		get { return true; }
	}
}
