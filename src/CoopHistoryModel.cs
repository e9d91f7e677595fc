/// <summary>
/// 協力戦履歴モデル
/// </summary>
public class CoopHistoryModel : BaseModel
{
    // ========================================
    // private
    // ------------------------------
    private int _id = 0;
    /// <summary>
    /// Values parsed from the history JSON by SetData and exposed read-only, with coopMasterEventId
    /// and startDateUnixTime kept private.
    /// </summary>
    private int _userId = 0;
    private int _nowHp = 0;
    private int _maxHp = 0;
    private int _coopMasterEnvetId = 0;
    private int _entryCount = 0;
    private int _nowEnetryCount = 0;
    private int _entryStatus = 0;
    private string _helpTeamName = string.Empty;
    private string _roomKey = string.Empty;

    /// <summary>
    /// All three times stay -1 until SetData converts the start, end and valid dates.
    /// </summary>
    private int _startDateUnixTime = -1;
    private int _endDateUnixTime = -1;
    private int _validDateUnixTime = -1;

    private int _helpMode = 0;

    // ゲッター
    // ------------------------------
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
    private int coopMasterEventId
    {
        get { return _coopMasterEnvetId; }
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
        get { return _nowEnetryCount; }
    }

    /// <summary>
    /// エントリーステータス
    ///  0: 参加できなかった
    ///  1: 参加できた
    /// </summary>
    public int entryStatus
    {
        get { return _entryStatus; }
    }

    /// <summary>
    /// ヘルプチーム名
    /// </summary>
    public string helpTeamName
    {
        get { return _helpTeamName; }
    }

    /// <summary>
    /// ヘルプモード
    /// </summary>
    public int helpMode
    {
        get { return _helpMode; }
    }


    /// <summary>
    /// ルームキー
    /// </summary>
    public string roomKey
    {
        get { return _roomKey; }
    }

    /// <summary>
    /// 始まった時間
    /// </summary>
    private int startDateUnixTime
    { get { return _startDateUnixTime; } }

    /// <summary>
    /// 有効期限
    /// </summary>
    public int endDateUnixTime
    { get { return _endDateUnixTime; } }

    /// <summary>
    /// 有効期限
    /// </summary>
    public int validDateUnixTime
    { get { return _validDateUnixTime; } }

    /// <summary>
    /// クリアしているか
    /// </summary>
    public bool IsClear
    { get { return nowHp <= 0; } }

    /// <summary>
    /// クリアしてないか
    /// </summary>
    public bool IsFailure
    { get { return IsEnd && !IsClear; } }

    /// <summary>
    /// 期限切れかどうか
    /// </summary>
    public bool IsEnd
    { get { return XDate.GetRemainedTime(endDateUnixTime) <= 0; } }

    /// <summary>
    /// 有効期限切れかどうか
    /// </summary>
    public bool IsValid
    { get { return XDate.GetRemainedTime(validDateUnixTime) > 0; } }

    /// <summary>
    /// リザルト画面の表示モード
    /// </summary>
    public int ResultMode
    {
        get
        {
            // The result screen mode is 1 when nowHp is at or below zero and 2 otherwise,
            // including while the end date has not yet passed.
            if (IsClear)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }
    }

    /// <summary>
    /// 協力イベントモデル
    /// </summary>
    public CoopMasterEventModel Coop
    {
        get
        {
            // Found events are cached in _coop, and a failed lookup is retried on the next read.
            if (_coop == null) { _coop = CoopMasterEventModels.Instance.Find(x => x.id == coopMasterEventId); }
            return _coop;
        }
    }

    // ========================================
    // private
    // ------------------------------
    private CoopMasterEventModel _coop = null;

    //--------------------------------

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CoopHistoryModel(object jsonString)
    {
        // Parses the JSON at once; the parameterless constructor leaves ids and counts at 0, names
        // empty and all dates at -1.
        SetData(jsonString);
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CoopHistoryModel()
    { }

    /// <summary>
    /// JSONによるセット
    /// </summary>
    public override void SetData(object jsonString)
    {
        // Overwrites every field from the JSON; _coop is not reset, so an event cached earlier
        // remains.
        var json = new JsonObject(jsonString);

        _id = json.GetInt("id");
        _userId = json.GetInt("user_id");
        _nowHp = json.GetInt("now_hp");
        _maxHp = json.GetInt("max_hp");
        _coopMasterEnvetId = json.GetInt("coop_master_event_id");
        _entryCount = json.GetInt("entry_count");
        _nowEnetryCount = json.GetInt("now_entry_count");
        _entryStatus = json.GetInt("entry_status");

        // The three dates are converted with XDate.GetUnixTime. IsEnd uses the end date, so
        // IsFailure becomes true only after it passes with nowHp still above zero, while IsValid
        // stays true only until the valid date, independently of IsEnd.
        _startDateUnixTime = XDate.GetUnixTime(json.GetString("start_date"));
        _endDateUnixTime = XDate.GetUnixTime(json.GetString("end_date"));
        _validDateUnixTime = XDate.GetUnixTime(json.GetString("valid_date"));

        _helpTeamName = json.GetString("help_team_name");

        // help_mode is stored as a raw int, and nothing in this class interprets it.
        _helpMode = json.GetInt("help_mode");

        _roomKey = json.GetString("room_key");
    }
}
