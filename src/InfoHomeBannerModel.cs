/// <summary>
/// ホームに表示されるバナー情報
/// </summary>
public class InfoHomeBannerModel : BaseModel
{
	/// <summary>
	/// mark chooses the banner asset key used by Atlas; the other fields come straight from the
	/// JSON in SetData.
	/// </summary>
	private int _mark;
	private int _placeType;
	private int _priority;
	private int _type;
	private string _bannerName;
	private string _param;
	private string _method;
	private int _startDateUnixTime;
	private int _endDateUnixTime;

	public InfoHomeBannerModel(object jsonString)
    {
        SetData(jsonString);
    }

	public InfoHomeBannerModel()
	{
		
	}

	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);
		_mark = jsonObject.GetInt("mark");
		_placeType = jsonObject.GetInt ("place_type");
		_priority = jsonObject.GetInt ("priority");
		_type = jsonObject.GetInt ("type");
		_bannerName = jsonObject.GetString ("banner_name");
		_param = jsonObject.GetString ("param");
		_method = jsonObject.GetString ("method");
		_startDateUnixTime = XDate.GetUnixTime(jsonObject.GetString ("start_date"));
		_endDateUnixTime = XDate.GetUnixTime(jsonObject.GetString ("end_date"));
	}

	int mark
    {
        get { return this._mark; }
    }
	public int placeType
	{
		get { return this._placeType; }
	}
	public int priority
	{
		get { return this._priority; }
	}
	public int type
	{
		get { return this._type; }
	}
	public string method
	{
		get { return this._method; }
	}
	public string param
	{
		get { return this._param; }
	}
	public int startDateUnixTime
	{
		get { return this._startDateUnixTime; }
	}
	public int endDateUnixTime
	{
		get { return this._endDateUnixTime; }
	}

	/// <summary>
	/// Gets the atlas.
	/// </summary>
	public INGUIAtlas Atlas{
		get{
			// The atlas name is derived from mark through GameUIDefine.BannerAssetKey, while the
			// sprite inside that atlas is banner_name.
			return GameCore.instance.CreateUIAtlas(GameUIDefine.BannerAssetKey(mark), true);
		}
	}

	public string spriteName{
		get{
			return this._bannerName;
		}
	}

	public bool IsOpen{
		get{

			// Banners with the None place type are never shown, whatever their platform or dates.
			if( this.placeType == InfoHomeBannerPlaceType.None ){
				return false;
			}

			// type works as a platform filter: OSIdOther matches everywhere, while the Android and
			// iPhone ids only match when GameDefine.mode is exactly "Android" or "iOS". The time
			// window must also be open.
			bool bTypeOk = (type == GameDefine.OSIdOther)
				|| (GameDefine.mode == "Android" && type == GameDefine.OSIdAndroid)
				|| (GameDefine.mode == "iOS" && type == GameDefine.OSIdIphone ) ;
			bool bOpenTimeOk = XDate.IsOpen (startDateUnixTime,endDateUnixTime);
			return ( bTypeOk && bOpenTimeOk );
		}
	}

	public bool IsDungeon{
		get{
			bool check = false;
			// This is an exact, case-sensitive match, so only the methods "Event" and "World"
			// count as dungeon banners.
			if (method == "Event" ||
			    method == "World") {
				check = true;
			}

			return check;

		}
	}
}
