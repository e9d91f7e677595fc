using UnityEngine;

/// <summary>
/// ユーザー情報のログインインフォメーション
/// </summary>
public class UserLoginModel : BaseModel
{
    int _loginTotalCount;
    int _readCount;
    bool _isDayFirst;
    //constructor

    public UserLoginModel() { }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="jsonString">Json string.</param>
    public override void SetData(object jsonString)
    {
        JsonObject json = new JsonObject(jsonString);
        SetJson(json);
    }

    void SetJson(JsonObject json) {
        _loginTotalCount = json.GetInt("total_count");
        _readCount = json.GetInt("read_count");
        string date = json.GetString("dayfirst_date");
        string lastDay = json.GetString("last_login_date");
        // The day is treated as first only when both date strings match exactly; the flag is
        // recomputed on every SetData call.
        _isDayFirst = ( date == lastDay );
    }

    public bool IsLoginReadSync {
        get {
            // True while the total login count is ahead of the read count.
            return loginTotalCount > loginReadCount;
        }
    }
    

    public int loginTotalCount { get { return _loginTotalCount; } }
    public int loginReadCount { get { return _readCount; } }
    public bool isDayFirst { get { return _isDayFirst; } }
}
