/// <summary>
/// Keys of BaseGameBattle.dataFlg, the battle's numeric state (saved and restored as a whole, so
/// the numbers must stay as they are).
/// </summary>
public enum DataFlgKey
{
	Turn = 1,
	ContinueCount = 2,
	TotalDamage = 3,
	MaxDamage = 4,
	TotalEnemyDamage = 5,
	MaxEnemyDamage = 6,
	Phase = 7,
	PhaseMax = 8,
	PlayerDeadCount = 9,
	TurnMax = 10,
	Bgm = 11,
	BossBgm = 12,
	BattleMode = 13,
	Score = 14,
	TotalTurn = 15,
	TurnKillNum = 16,
	UserId = 17,
	IsLastShowWarning = 18,
	IsGetReviewQuestion = 19,
}
