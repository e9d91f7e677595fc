using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GameBattleのクエストクラス
/// </summary>
public class GameBattleQuestManager {
	/// <summary>
	/// Gets the master quest.
	/// </summary>
	/// <value>The master quest.</value>
	public MasterQuestModel MasterQuest{ 
		get {
			return UserModel.myUser.UserQuestAction.MasterQuest;
		}
	}
	/// <summary>
	/// Gets the master dungeon.
	/// </summary>
	/// <value>The master dungeon.</value>
	public MasterDungeonModel MasterDungeon{ 
		get {
			return UserModel.myUser.UserDungeonAction.MasterDungeon;
		}
	}
	/// <summary>
	/// Bosses the message.
	/// </summary>
	/// <value>The boss message.</value>
	public List<string> BossMessage{ 
		get{
			return MasterQuestMessageModels.Instance.GetTexts (MasterQuest.id, BaseGameBattle.phase);
		}

	}
	/// <summary>
	///	エンド時
	/// </summary>
	public List<string> BossMessageEnd{ 
		get{
			return MasterQuestMessageModels.Instance.GetEndTexts (MasterQuest.id, BaseGameBattle.phase);
		}

	}

	/// <summary>
	/// 全クエセット
	/// </summary>
	public List<MasterQuestModel> Opens {
		get {
			return MasterDungeon.GetOpenQuest ();
		}
	}
	/// <summary>
	/// 現在のバトル番号
	/// </summary>
	public int NowSection {
		get {
			return UserModel.myUser.UserDungeonAction.nowSection;
		}
	}
	/// <summary>
	/// 全体のバトル数
	/// </summary>
	public int SectionCount {
		get {
			return Opens.Count;
		}
	}
	/// <summary>
	/// 利用したコンテニュー数
	/// </summary>
	/// <value>The continue count.</value>
	public int ContinueCount{ 
		get {
			var dungeon = UserModel.myUser.UserDungeonAction;
			if (dungeon != null)
				return dungeon.continueCount;
			return 0;
		}
	}
	/// <summary>
	/// 最大コンテニュー数
	/// </summary>
	/// <value>The continue max count.</value>
	public int ContinueMaxCount{ 
		get {
			if(MasterDungeon != null)
				return MasterDungeon.continueMode;
			// -1 means no continue limit, which IsContinue treats as always allowed.
			return -1;
		}
	}
	/// <summary>
	/// コンテニューが使えるか
	/// </summary>
	/// <value><c>true</c> if this instance is continue; otherwise, <c>false</c>.</value>
	public bool IsContinue{ 
		get {
			return ContinueMaxCount < 0 || ContinueMaxCount > ContinueCount;
		}
	}
	/// <summary>
	/// スコアを使うクエストか
	/// </summary>
	public bool IsScore {
		get {
			if(MasterDungeon != null)
				return MasterDungeon.isScore;
			return false;
		}
	}
	/// <summary>
	/// ターン数を表示
	/// </summary>
	public string DisplayTurn {
		get {
			var max = BaseGameBattle.turnMax;
			var nowTurn = BaseGameBattle.totalTurn;
			if (max > 0) {
				// The shown turn is capped at the maximum, so going past it still displays as
				// max/max.
				if(max < nowTurn)
					nowTurn = max;
				return CustomString.Formats ("{0}/{1}",nowTurn, max);
			}
			return CustomString.Formats ("{0}",nowTurn);
		}
	}
}
