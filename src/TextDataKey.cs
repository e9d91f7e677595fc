/// <summary>
/// Keys of BaseGameBattle's text state (saved with the battle, so the numbers must stay as they
/// are).
/// </summary>
public enum TextDataKey
{
	BattleBg = 1,
	BattleToken = 2,
	EnemyDisplayName = 3,
	EnemyBattleName = 4,
	NowBattleState = 5,
}
