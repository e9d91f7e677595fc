/*
 * Records the most recent quest the user took: its quest id, token and party number, plus
 * comma-separated strings of encountered enemies and rewards. SetJson replaces all of these fields
 * and clears the derived caches. The master quest and the split lists are then rebuilt lazily on
 * their next read.
 */
using System.Collections.Generic;

public class UserQuestActionModel : BaseModel
{
	//API関係
	private int	_masterQuestId = -1;		// 直近受けたクエストID
	private string	_token = string.Empty;	// 直近受けたクエストトークン
	private int		_partyNumber = -1;		// 直近受けたクエスト使用パーティ番号
	private string	_troops = string.Empty;	// 直近受けたクエスト遭遇敵リスト
	private string	_moneys = string.Empty;	// 直近受けたクエスト獲得リスト
	private string	_items = string.Empty;	// 直近受けたクエスト獲得アイテムリスト
	private string	_units = string.Empty;	// 直近受けたクエスト獲得ユニットリスト

	private MasterQuestModel _masterQuest = null;
	private List<string> _questTroopsList = null;
	private List<string> _questMoneyList = null;
	private List<string> _questUnitList = null;

	public UserQuestActionModel(){}

	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject (jsonString);
		this.SetJson(json);
	}
	public void SetJson(JsonObject json){
		// A null object leaves all earlier values and caches untouched.
		if(json == null) return;

		_masterQuestId = json.GetInt ("master_quest_id", -1);
		_token = json.GetString ("token");
		_partyNumber = json.GetInt ("party_number", -1);
		_troops = json.GetString ("troops");
		_moneys = json.GetString ("moneys");
		_items = json.GetString ("items");
		_units = json.GetString ("units");

		// The caches are cleared so the lazy getters rebuild from the new strings.
		_masterQuest = null;
		_questTroopsList = null;
		_questMoneyList = null;
		_questUnitList = null;
	}

	public bool IsQuest{
		get{
			return this.questNowId > 0;
		}
	}

	/// <summary>
	/// 直近の挑戦が異種ダンジョンならtrue
	/// </summary>
	/// <returns></returns>
	public bool IsMultiBattle{
		get {
			// Always false in this code, whatever the data holds.
			return false;
		}
	}
	
	public int questNowId{
		get{ return _masterQuestId; }
	}
	
	public string questToken{
		get{ return _token; }
	}
	
	public int questPartyNumber{
		get{ return _partyNumber; }
	}

	/// <summary>
	/// 直近受けたクエスト獲得アイテムリスト
	/// </summary>
	public string questItems{
		get{ return _items; }
	}

	public MasterQuestModel MasterQuest {
		get{ 
			// When no master quest matches, the cache stays null and the search runs again on
			// every read.
			if (_masterQuest == null) {
				_masterQuest = Singleton<BaseModels<MasterQuestModel>>.Instance.Find (x => x.id == _masterQuestId);
			}
			return _masterQuest; 
		}
	}
	
	public List<string> QuestTroopsSplit{
		get{
			if (_questTroopsList == null) {
				// Splitting an empty string gives a one-element list holding an empty string, not
				// an empty list.
				_questTroopsList = new List<string> (_troops.Split (','));
			}
			return _questTroopsList;
		}
	}
	
	public List<string> QuestMoneySplit{
		get{ 
			if (_questMoneyList == null) {
				_questMoneyList = new List<string> (_moneys.Split(','));
			}
			return _questMoneyList; 
		}
	}
	
	public List<string> QuestUnitSplit{
		get{ 
			if (_questUnitList == null) {
				_questUnitList = new List<string>(_units.Split (','));
			}
			return _questUnitList; 
		}
	}
}
