/*
 * Holds the short public profile of another user (id, level, name and title ids) read from JSON.
 * The constructors that take JSON call SetData, which wraps the input in a JsonObject and calls
 * SetJson. The combined title name is resolved through the master title table.
 */
using UnityEngine;

/// <summary>
/// ユーザーの詳細.
/// </summary>
public class UserStatusNpcModel : BaseModel 
{
	private int _id = 0;
	private int _level = 0;
	private string _playerName = "無名";
	private int _frontTitleId = 0;
	private int _backTitleId = 0;
	
	/// <summary>
	/// デフォルトのコンストラクタ
	/// </summary>
	public UserStatusNpcModel() : base()
	{
	}

	
	/// <summary>
	/// JSON文字列.
	/// </summary>
	public UserStatusNpcModel(object jsonString) : base()
	{
		SetData(jsonString);
	}
	

	/// <summary>
	/// JSONオブジェクト.
	/// </summary>
	public UserStatusNpcModel(JsonObject json) : base()
	{
		// Goes through SetData, which builds a new JsonObject from the given object.
		SetData(json);
	}

	
	/// <summary>
	/// 初期化.
	/// </summary>
	public override void SetData( object jsonString )
	{
		var json = new JsonObject(jsonString);
		SetJson(json);
	}
	
	public void SetJson(JsonObject json)
	{
		// A null json keeps the field defaults, including the default name.
		if (json == null) 
		{
			return;
		}
		
		this._level = json.GetInt("level");
		// Passes the same default name as the field initializer.
		this._playerName = json.GetString("name", "無名");
		this._id = json.GetInt("user_id");
		this._frontTitleId = json.GetInt("front_master_title_id");
		this._backTitleId = json.GetInt("back_master_title_id");
	}

	//-----------------------------
	// プロパティ.
	//-----------------------------
	
	public override int id
	{
		get { return this._id; }
	}

	public int level { get { return this._level; } }

	public string playerName { get { return this._playerName; } }

	/// <summary>
	/// 前半の称号ID.
	/// </summary>
	private int frontTitleId
	{
		get { return _frontTitleId; }
	}
	
	/// <summary>
	/// 後半の称号ID.
	/// </summary>
	private int backTitleId
	{
		get { return _backTitleId; }
	}

	/// <summary>
	/// 称号名
	/// </summary>
	public string TitleName
	{
		get 
		{
			// Leaves it to FindTitleName to join the front and back title ids into one name.
			return MasterTitleModels.Instance.FindTitleName(this._frontTitleId, this.backTitleId); 
		}
	}
}
