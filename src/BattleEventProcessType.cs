/*
 * Integer codes for the kinds of battle event processing steps, each class constant naming one
 * step. None is -1, outside every other code. Battle codes run from 1 to 39 with gaps. The
 * learning-panel codes start at 101 so they stay apart from the battle range.
 */
using UnityEngine;

public static class BattleEventProcessType
{
	public const int None = -1;
	public const int WaitForClick = 1;
	public const int WaitSecond = 2;  // 指定秒数待機
	public const int PlayEffect = 3;
	public const int UpdateRightNowUnit = 4;
	public const int PlaySE = 5;  // SE再生
	public const int UpdateRightNowUnitDead = 6;
	public const int UpdateUnitDamageBlink = 7;
	public const int UpdateUnitDamageShake = 8;  // 被ダメージ時の揺れ(rb.force使用)
	/// <summary>
	/// Values jump from 8 to 11, from 15 to 20 and from 20 to 24, so the numbers in those gaps are
	/// unused here.
	/// </summary>
	public const int PlayDamageEffect = 11;
	public const int RemoveUnitStEffect = 12;
	public const int PlayUnitStEffect = 13;
	public const int PlayStEffect = 14;
	public const int ResetDamageEffect = 15;
	public const int AllShakeEffect = 20;
	public const int TurnEnd = 24;  // 現在ターンが敵・味方を終了した直後(非表示Buffの再計算など)
	public const int PlayActionForDamage = 25;
	public const int PlayActionForHeal = 26;
	public const int PlayActionForHealMp = 27;
	public const int PlayActionForRevive = 28;
	public const int PlayActionForDead = 29;
	public const int PlayActionForExcuteEffect = 30;
	public const int PlayEventEnd = 31;
    public const int UpdateRightNowUnitMp = 32;
    public const int PlayActionForGuts = 33;
    public const int PlayActionForHealGuts = 34;
    public const int PlayEventStart = 35;
	public const int WaitSecondRealTime = 36;  // 指定秒数待機
	public const int PlayVoice = 37;
	public const int PlayActionForExcuteEffectOnce = 38;
	public const int PlayActionDelayTurn = 39; //PlayActionForExcuteEffectOnceのターン１バージョン。消さない。

	/// <summary>
	/// 学習パネル関連
	/// </summary>
	public const int PanelElementChange = 101;
	public const int QuestionChange = 102;
	public const int AnswerSub = 103;
	public const int QuestionChangeElement = 104;
	public const int PanelBoostChange = 105;
}
