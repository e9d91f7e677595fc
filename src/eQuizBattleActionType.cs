/// <summary>
/// GameBattleEvent.actionId of the quiz-side battle events (GameBattleEvent's Event... factories).
/// </summary>
public enum eQuizBattleActionType
{
	PanelElementChange = 101,		// EventPanelElementChange
	QuestionChange = 102,			// EventQuestionChange
	AnswerSub = 103,				// EventAnswerSub
	QuestionChangeElement = 104,	// EventQuestionChangeElement
	PanelBoostChange = 105,			// EventPanelBoostChange
}
