/// <summary>
/// 協力ラヴォックスモデル
/// </summary>
public class CoopHelpModel : BaseModel
{
    private int _id = 0;
    private int _userId = 0;
    private int _nowHp = 0;
    private int _maxHp = 0;
    private int _coopMasterEventId = 0;
    private string _helpTeamName = string.Empty;
    private int _entryCount = 0;
    private int _nowEntryCount = 0;
    private string _roomKey = string.Empty;
    private bool _isFriend = false;
    private bool _isGuildMamber = false;

    /// <summary>
    /// Stays -1 until SetData converts end_date; the parameterless constructor leaves every field
    /// at its initial value.
    /// </summary>
    private int _endDateUnixTime = -1;

    /// <summary>
    /// Cache for Coop, filled on the first successful lookup.
    /// </summary>
    private CoopMasterEventModel _coop = null;

    public CoopHelpModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CoopHelpModel()
    { }

    /// <summary>
    /// JSONによるセット
    /// </summary>
    public override void SetData(object jsonString)
    {
        // Each call overwrites every parsed field but leaves _coop alone, so once an event has
        // been cached it is kept even if coop_master_event_id changes.
        var json = new JsonObject(jsonString);

        _id = json.GetInt("id");
        _userId = json.GetInt("user_id");
        // IsClear treats nowHp at or below zero as cleared, while IsFailure needs the end date to
        // have passed with HP still above zero.
        _nowHp = json.GetInt("now_hp");
        _maxHp = json.GetInt("max_hp");
        _coopMasterEventId = json.GetInt("coop_master_event_id");
        _entryCount = json.GetInt("entry_count");
        _nowEntryCount = json.GetInt("now_entry_count");
        // Both flags are true only for values above zero, so 0 or negative values read as false.
        _isFriend = json.GetInt("is_friend") > 0;
        _isGuildMamber = json.GetInt("is_guild_member") > 0;

        _helpTeamName = json.GetString("help_team_name");
        _roomKey = json.GetString("room_key");
        // end_date is converted once here; IsEnd and IsFailure compare it with the current time on
        // every read.
        _endDateUnixTime = XDate.GetUnixTime(json.GetString("end_date"));
    }

    /// <summary>
    /// ID
    /// </summary>
    public override int id
    {
        get { return _id; }
    }

    /// <summary>
    /// ユーザーID
    /// </summary>
    public int userId
    {
        get { return _userId; }
    }

    /// <summary>
    /// 今のHP
    /// </summary>
    public int nowHp
    {
        get { return _nowHp; }
    }

    /// <summary>
    /// 最大HP
    /// </summary>
    public int maxHp
    {
        get { return _maxHp; }
    }

    /// <summary>
    /// 協力イベントID
    /// </summary>
    public int coopMasterEventId
    {
        get { return _coopMasterEventId; }
    }

    /// <summary>
    /// エントリーカウント
    /// </summary>
    public int entryCount
    {
        get { return _entryCount; }
    }

    /// <summary>
    /// 今のエントリーカウント
    /// </summary>
    public int nowEntryCount
    {
        get { return _nowEntryCount; }
    }

    /// <summary>
    /// ヘルプチーム名
    /// </summary>
    public string helpTeamName
    {
        get { return _helpTeamName; }
    }

    /// <summary>
    /// ルームキー
    /// </summary>
    public string roomKey
    {
        get { return _roomKey; }
    }

    /// <summary>
    /// 友達か
    /// </summary>
    public bool isFriend
    {
        get { return _isFriend; }
    }

    /// <summary>
    /// ギルドメンバーか
    /// </summary>
    public bool isGuildMember
    {
        get { return _isGuildMamber; }
    }

    /// <summary>
    /// 有効期限
    /// </summary>
    public int endDateUnixTime
    { get { return _endDateUnixTime; } }

    /// <summary>
    /// クリアしているか
    /// </summary>
    public bool IsClear
    { get { return nowHp <= 0; } }

    /// <summary>
    /// クリアしてないか
    /// </summary>
    public bool IsFailure
    { get { return IsEnd && nowHp > 0; } }

    /// <summary>
    /// 期限切れかどうか
    /// </summary>
    public bool IsEnd
    { get { return XDate.GetRemainedTime(endDateUnixTime) <= 0; } }

    /// <summary>
    /// 参加できる討伐状態か
    /// </summary>
    public bool IsCondition
    { get { return Coop.IsChallenge; } }

    /// <summary>
    /// 参加上限数か
    /// </summary>
    public bool IsJoinMax
    { get { return entryCount >= Coop.maxEntries; } }

    /// <summary>
    /// 協力イベントモデル
    /// </summary>
    public CoopMasterEventModel Coop
    {
        get
        {
            // Looks up the event by coopMasterEventId on first access and reuses it; if nothing is
            // found the field stays null and the search runs again next time. IsCondition and
            // IsJoinMax read through this, and IsJoinMax compares entryCount, not nowEntryCount,
            // against maxEntries.
            if (_coop == null) { _coop = CoopMasterEventModels.Instance.Find(x => x.id == coopMasterEventId); }
            return _coop;
        }
    }
}
