/*
 * Holds one user quest record read from server JSON; IsClear reports a clear when the clear value
 * is above 0, so 0 and negative values both count as not cleared.
 */
using UnityEngine;

public class UserQuestModel : BaseModel {

	private int _id;
	private int _status;
	private int _masterQuestId;
	private int _clear;

	public UserQuestModel (object jsonString) {
		SetData (jsonString);
	}
	public UserQuestModel () {
	}

	public override void SetData (object jsonString) {
		JsonObject json = new JsonObject (jsonString);

		_id = json.GetInt("id");
		_status = json.GetInt("status");
		_masterQuestId = json.GetInt("master_quest_id");
		_clear = json.GetInt("clear");
	}

	public bool IsClear{
		get{ return _clear > 0; }
	}

	public override int id{
		get{ return _id; }
	}
	
	public override int status {
		get { return _status; }
	}

	public int masterQuestId{
		get{ return _masterQuestId; }
	}

}
