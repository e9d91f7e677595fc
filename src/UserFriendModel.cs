using UnityEngine;
using System;

/// <summary>
/// ユーザのフレンドモデルクラス
/// </summary>
public class UserFriendModel : BaseModel
{
	
	//variable
	GameUnitModel		_unit;
	int					_id;				//user_friend.id
	int					_userId;			//user_friend.user_id
	int					_friendUserId;		//user_friend.friend_user_id
	int					_friendStatus;		//user_friend.friend_status
	string				_name = string.Empty;				//ユーザ名
	int					_rank;				//プレイヤーLv
	DateTime				_lastLoginDate;		//最終ログイン日時
	int					_frontTitleId;		//称号ID(表示向け)
	int					_backTitleId;		//称号ID(裏向け:エクストラ)

	/// <summary>
	/// JsonObjectで初期化
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public UserFriendModel( object jsonString )
	{
		SetData( jsonString );
	}
	
	public UserFriendModel(){}//Default

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public override void SetData( object jsonString )
	{
		JsonObject json = new JsonObject( jsonString );
		_id 				= json.GetInt("id");
		_userId 			= json.GetInt("user_id");
		_friendUserId		= json.GetInt("friend_user_id");
		_friendStatus		= json.GetInt("friend_status");
		_name 				= json.GetString("name");
		_rank 				= json.GetInt("rank");
		// The last login time is parsed from the "date" field, not from a field named after login.
		_lastLoginDate		= XDate.GetDate( json.GetString("date") );
		_frontTitleId		= json.GetInt("front_master_title_id");
		_backTitleId		= json.GetInt("back_master_title_id");
		
		// The unit is optional; when the JSON has no "unit", gameUnit stays null and callers must
		// check for that.
		object unitData 	= json.GetObject("unit");
		if(unitData != null)
		{
			_unit 			= new GameUnitModel( unitData );
		}
	}
	
	public GameUnitModel gameUnit			{ get{ return _unit; } }
	public override int id					{ get{ return _id; } }
	public int userId						{ get{ return _userId; } }
	public int friendUserId					{ get{ return _friendUserId;} }
	private int friendStatus 				{ get{ return _friendStatus; } }

	public string name						{ get{ return _name;} }
	public int rank							{ get{ return _rank; } }
	public DateTime lastLoginDate			{ get{ return _lastLoginDate; } }
	
	/// <summary>
	/// やり返し可能(お気に入りフレンド)確認
	/// </summary>
	/// <value><c>true</c> if this instance is loop back friend; otherwise, <c>false</c>.</value>
	public bool IsFriendFavorite
	{
		// Only friend_status 2 counts as a favorite; every other status, including unknown ones,
		// returns false.
		get{ return (friendStatus == 2); }
	}
	

	/// <summary>
	/// 称号名
	/// 表側になにも設定されていない場合 > 裏側称号
	/// 裏側になにもされていない          > 現在の称号は非表示です
	/// </summary>
	public string TitleName { get{ return MasterTitleModels.Instance.FindTitleName( _frontTitleId, _backTitleId ); } }

}
