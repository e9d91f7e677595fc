/// <summary>
/// Sound effect ids (SoundManager.PlaySE, GameBattleEvent.AddPlaySE), named where the code plays a
/// fixed effect.
/// </summary>
public static class SoundSE
{
	/// <summary>A critical hit.</summary>
	public const int Damage3 = 3;
	/// <summary>A co-op boost taken.</summary>
	public const int Boost = 7;
	/// <summary>A unit's skill used from its battle button.</summary>
	public const int Enforcement = 6;
	/// <summary>An item or unit dropped.</summary>
	public const int Drop = 204;
	/// <summary>Gold dropped.</summary>
	public const int DropGold = 205;
}
