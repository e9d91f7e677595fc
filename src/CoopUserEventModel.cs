/// <summary>
/// Records a player's progress on one co-op event: its ids, plus clear and MVP-clear flags that are
/// true when their JSON count is 1 or more. The matching master event is searched again in
/// CoopMasterEventModels on every read.
/// </summary>
public class CoopUserEventModel : BaseModel
{
	int _id;
	int _coopMasterEventId;
	bool _isClear;
	bool _isMvpClear;
	
	public CoopUserEventModel(object jsonString)
	{
		SetData(jsonString);
	}
	
	public CoopUserEventModel()
	{	
	}
	
	public override void SetData (object jsonString)
	{
		JsonObject jo = new JsonObject(jsonString);
		
		this._id = jo.GetInt("id");
		this._coopMasterEventId = jo.GetInt("coop_master_event_id");
		this._isClear = jo.GetInt("clear") >= 1;
		this._isMvpClear = jo.GetInt("mvp_clear") >= 1;
	}
	
	public override int id
	{
		get {
			return this._id;
		}
	}
	
	public int coopMasterEventId {
		get {
			return this._coopMasterEventId;
		}
	}
	
	public bool isClear {
		get {
			return this._isClear;
		}
	}
	
	public bool isMvpClear {
		get {
			return this._isMvpClear;
		}
	}
	
	public CoopMasterEventModel CoopMasterEvent {
		get {
			return CoopMasterEventModels.Instance.Find(x => x.id == this.coopMasterEventId);
		}
	}
}
