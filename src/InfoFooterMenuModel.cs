/*
 * Holds a footer menu entry from JSON: a type, an optional atlas and sprite, and a Unix-time
 * window. IsOpen needs a type from 1 to 6 and an open window, and FooterType turns that type into
 * a zero-based index. Atlas and IsDisableData treat an empty name as nothing to show.
 */
using System.Text;


public class InfoFooterMenuModel : BaseModel
{
	private int _type;
	private string _atlasName;
	private string _spriteName;
	private int _startDateUnixTime;
	private int _endDateUnixTime;

	public InfoFooterMenuModel(object jsonString)
    {
        SetData(jsonString);
    }
	public InfoFooterMenuModel()
	{
		
	}

	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject (jsonString);
		_type = jsonObject.GetInt ("type");
		_atlasName = jsonObject.GetString ("atlas_name");
		_spriteName = jsonObject.GetString ("sprite_name");
		_startDateUnixTime = XDate.GetUnixTime (jsonObject.GetString ("start_date"));
		_endDateUnixTime = XDate.GetUnixTime (jsonObject.GetString ("end_date"));
	}

	public int type
	{
		get { return this._type; }
	}
	string atlasName
    {
		get { return this._atlasName; }
    }
	public string spriteName
	{
		get { return this._spriteName; }
	}
	public int startDateUnixTime
    {
		get { return this._startDateUnixTime; }
    }
	public int endDateUnixTime
    {
		get { return this._endDateUnixTime; }
    }

	private bool CheckType(){
		int type = this.type;
		// The range is inclusive, so types 1 through 6 pass while 0 or 7 fail.
		if (type >= 1 && type <= 6) {
			return true;
		}
		return false;
	}

	public bool IsOpen{
		get{
			if (!CheckType ()) {
				return false;
			}
			return XDate.IsOpen (startDateUnixTime,endDateUnixTime);
		}
	}
	public INGUIAtlas Atlas{
		get{
			string name = this.atlasName;
        	// An empty atlas name gives null instead of asking GameCore to build an atlas.
        	if( CustomString.IsNullOrEmpty(name) ){
				return null;
			}
			return GameCore.instance.CreateUIAtlas(name,true);
		}
	}

	public int FooterType{
		get{
			// Maps types 1 to 6 onto indices 0 to 5; for example, type 1 gives 0.
			return type - 1;
		}
	}

	/// <summary>
	/// 表示しないのがデフォルト状態か
	/// </summary>
	public bool IsDisableData{
		get{
			// Both the sprite and the atlas name are needed; missing either one marks the entry as
			// not shown.
			if (CustomString.IsNullOrEmpty (spriteName) || CustomString.IsNullOrEmpty (atlasName)) {
				return true;
			}
			return false;
		}
	}
}
