/*
 * Holds one title owned by the user: its row id, master title id and status. The matching master
 * title entry is looked up lazily.
 */
using UnityEngine;

public class UserTitleModel : BaseModel {

	private int _id;
	private int _masterTitleId;
	private int _status;
	private MasterTitleModel _masterDegree;


	public UserTitleModel(object jsonString) : base()
	{
		SetData(jsonString);
	}
	
	public UserTitleModel() : base()
	{
	}

	/// <summary>
	/// 初期化. jsonから初期化.
	/// </summary>
	public override void SetData( object jsonString )
	{
		var json			= new JsonObject(jsonString);
		this._id 			= json.GetInt("id");
		this._masterTitleId = json.GetInt("master_title_id");
		this._status		= json.GetInt("status");
	}

	public override int id
	{
		get
		{ 
			return this._id; 
		}
	}

	public override int status 
	{
		get
		{
			return _status;
		}
	}

	/// <summary>
	/// マスタ称号のIDを取得する.
	/// </summary>
	public int mastetTitleId
	{
		get
		{
			return _masterTitleId;
		}
	}

	/// <summary>
	/// 有効な称号か.
	/// </summary>
	/// <value><c>true</c> if this instance is enable; otherwise, <c>false</c>.</value>
	public bool IsEnable
	{
		get
		{
			// A title counts as enabled only when its status is positive.
			return this.status > 0;
		}
	}

	/// <summary>
	/// 称号情報を取得する.
	/// </summary>
	public MasterTitleModel MasterDegree
	{
		get
		{
			// The entry is looked up once and then reused. A null result is not stored, so the
			// lookup runs again on the next read.
			if (this._masterDegree == null) 
			{
				this._masterDegree = MasterTitleModels.Instance.FindId(this._masterTitleId);
			}
			return this._masterDegree;
		}
	}
}
