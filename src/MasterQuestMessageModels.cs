/*
 * Looks up battle dialogue texts for a quest phase from a lazily created singleton list. Each
 * lookup first returns an empty list when the player's quest record is cleared and the
 * battle-message option is off. Otherwise it matches either phase-wide messages, where hp and
 * masterUnitId are both negative, or unit messages that fire as HP crosses a threshold. Analyze
 * swaps the %PLAYER_NAME% token for the player's display name with symbols stripped.
 */
using System.Collections.Generic;

public class MasterQuestMessageModels : BaseModels<MasterQuestMessageModel>
{
	protected static MasterQuestMessageModels instance = null;

	protected MasterQuestMessageModels(){}
	public static MasterQuestMessageModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterQuestMessageModels();
			}
			return instance;
		}
	}

	public void AllClear()
	{
		list.Clear();
	}

	public List<string> GetTexts(int masterQuestId, int phase)
	{
		UserQuestModel userQuest = UserQuestModels.Instance.Find(x => x.masterQuestId == masterQuestId);
		if (userQuest != null && userQuest.IsClear && ! UserModel.myUser.OptionBattleMessage)
		{
			return new List<string>();
		}
		MasterQuestMessageModel masterQuestMessage = Find(x => (x.masterQuestId == masterQuestId) && (x.phase == phase) && (x.hp < 0) && (x.masterUnitId < 0));
		return masterQuestMessage != null ? masterQuestMessage.texts : new List<string>();
	}

	public List<string> GetEndTexts(int masterQuestId, int phase)
	{
		UserQuestModel userQuest = UserQuestModels.Instance.Find(x => x.masterQuestId == masterQuestId);
		if (userQuest != null && userQuest.IsClear && ! UserModel.myUser.OptionBattleMessage)
		{
			return new List<string>();
		}
		List<MasterQuestMessageModel> masterQuestMessages = FindAll(x => (x.masterQuestId == masterQuestId) && (x.phase == phase) && (x.hp < 0) && (x.masterUnitId < 0));
		// Takes the entry at index 1, which is the second phase-wide match for this phase, rather
		// than the first match that GetTexts uses.
		MasterQuestMessageModel masterQuestMessage = CustomList.GetAt(masterQuestMessages, 1);
		return masterQuestMessage != null ? masterQuestMessage.texts : new List<string>();
	}

	public List<string> GetTexts(int masterQuestId, int phase, int prevHp, int nowHp, int masterUnitId)
	{
		UserQuestModel userQuest = UserQuestModels.Instance.Find(x => x.masterQuestId == masterQuestId);
		if (userQuest != null && userQuest.IsClear && ! UserModel.myUser.OptionBattleMessage)
		{
			return new List<string>();
		}
		// Fires when the threshold lies in the range (prevHp, nowHp]. With prevHp 30 and nowHp 50,
		// a message at hp 50 matches but one at hp 30 does not.
		MasterQuestMessageModel masterQuestMessage = Find(x => (x.masterQuestId == masterQuestId) && (x.phase == phase) && (prevHp < x.hp) && (x.hp <= nowHp) && (x.masterUnitId == masterUnitId));
		return masterQuestMessage != null ? masterQuestMessage.texts : new List<string>();
	}

	public string Analyze(string text)
	{
		if (CustomString.IsNullOrEmpty(text))
		{
			return text;
		}

		string userName = UserModel.myUser.displayName;
		userName = NGUIText.StripSymbols(userName);
		return text.Replace("%PLAYER_NAME%", userName);
	}
}
