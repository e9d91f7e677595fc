/*
 * Wraps one mail's JSON object and reads most fields straight from it on each access, so the
 * mailStatus and tempStatus setters and ExecuteOpen write into that JSON. The dates and the
 * attached reward are parsed once and then cached. The deletion deadline is the creation time plus
 * GetDeleteMailTime seconds, and IsShow compares it with XDate.NowDate. The display properties
 * pick between the reward name, a localized operation title and the raw name or text.
 */
using UnityEngine;
using System;

/// <summary>
/// メール情報
/// </summary>
public class UserMailModel : BaseJsonModel
{
	/// <summary>
	/// These caches are filled on first use and not refreshed afterwards, so later changes to the
	/// create or date fields do not reach them.
	/// </summary>
	DateTime? _createDate;
	DateTime? _deleteDateLeft;
	DateTime? _date;

	//constructor
	public UserMailModel( object jsonString ){	SetData( jsonString );	}
	public UserMailModel() {}

	//accessor
	public override int id{get{return jsonObject.GetInt("id");}}
	public string name{get{return jsonObject.GetString("name");}}
	public int type{get{return jsonObject.GetInt("type");}}
	public string text{get{return jsonObject.GetString("text");}}
	public int mailStatus{get{return jsonObject.GetInt("mail_status");}set{jsonObject.SetInt("mail_status", value);}}
	public int tempStatus{get{return jsonObject.GetInt("temp_status");}set{jsonObject.SetInt("temp_status", value);}}
	public int tempType{get{return jsonObject.GetInt("temp_type");}}
	public int tempValue{get{return jsonObject.GetInt("temp_value");}}
	public int tempId{get{return jsonObject.GetInt("temp_id");}}
	public string create{get{return jsonObject.GetString("create");}}

	/// <summary>
	/// IsNew and IsOpen split mail_status: 0 or below is new, and 1 or above is opened.
	/// </summary>
	public bool IsNew{get{return mailStatus < 1;}}
	public bool IsPresent {get{return tempType > 0;}}
	public bool IsOpen{get{return mailStatus > 0;}}
	public bool IsPresentOpen{get{return tempStatus > 0;}}
	
	/// <summary>
	/// 削除予定時間を過ぎていないか
	/// </summary>
	public bool IsShow { get{return XDate.NowDate > DeleteDateLeft() ? false : true;} }
	public string DisplayName {
		get {
			// The reward name wins whenever temp_type is positive. The GameReward getter always
			// returns an instance, so the null check passes once reached.
			if(IsPresent && GameReward != null) {
				return GameReward.DisplayName;
			}
			if( type == (int)MasterMailModel.MailType.OPERATION ) {
				return Localization.Get("MailDetail_Window_Title_Operation");
			}

			return name;
		}
	}
	
	public string DisplayText{
		get {
			// Non-operation mails, and operation mails without a present, return the text
			// unchanged. Otherwise a localized line is appended, chosen by whether temp_status
			// marks the present as received and formatted with the reward name.
			if( type != (int)MasterMailModel.MailType.OPERATION ) {
				return text;
			}else{
				if( IsPresent == false ) {
					return text;
				}else{
					if( IsPresentOpen == false ){
                        return text + CustomString.Formats(Localization.Get("MailDetail_Window_Detail_1"), GameReward.DisplayName);
					}else{
                        return text + CustomString.Formats(Localization.Get("MailDetail_Window_Detail_2"), GameReward.DisplayName);
					}
				}
			}
		}
	}
	
	//プレゼントの内部状態
	GameRewardModel _gameReward;
	public GameRewardModel GameReward {
		get {
			if( _gameReward == null ) {
				// Built from the temp fields on first access and kept, so later changes to them do
				// not alter the cached reward.
				_gameReward = new GameRewardModel( tempType, tempId, tempValue, 0 );
			}
			return _gameReward;
		}
	}
	
	public string DisplayShortText {
		get {
			// For example, a 100-character text becomes its first 79 characters plus "…", 80 in
			// all. A text of exactly 80 characters is returned whole.
			if( text.Length > 80 ) {
				return text.Substring( 0, 79 ) + "…";
			}else{
				return text;
			}
		}
	}
	

	public DateTime CreateDate()
	{
		if( _createDate.HasValue == false ) {
			_createDate = XDate.GetDate( create );
		}
		return _createDate.Value;
	}


    /**
     * 削除予定の時間
     */
	public DateTime DeleteDateLeft()
	{
		if( _deleteDateLeft == null ) {
			DateTime date = CreateDate();
			// For example, a define value of 86400 places the deadline one day after creation.
			date = date.AddSeconds( (double)MasterDefineModel.GetDeleteMailTime() );
			_deleteDateLeft = date;
		}

		return _deleteDateLeft.Value;
	}
	
	public void ExecuteOpen()
	{
		// Has the same effect as setting mailStatus to 1, after which IsNew is false and IsOpen is
		// true.
		jsonObject.SetInt( "mail_status",1);
	}

	/// <summary>
	/// メールの値を取得する
	/// </summary>
	/// <returns></returns>
	/// <param name="key">Key.</param>
	public int GetInt( string key )
	{
		JsonObject json = jsonObject;
		return json.GetInt( key );
	}

	/// <summary>
	/// メールからデイトを読み込む
	/// </summary>
	/// <returns>The date.</returns>
	public DateTime GetDate()
	{
		// Reads the separate "date" key, not "create", and caches it like CreateDate.
		if( _date == null ) {
			JsonObject json = jsonObject;
			_date = XDate.GetDate( json.GetString( "date" ));
		}

		return _date.Value;
	}

}
