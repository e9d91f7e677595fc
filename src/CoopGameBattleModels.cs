/*
 * Holds the client-side state of a cooperative battle, updated each time SetJson receives a server
 * response. On a true status it refreshes the shared coop user action and replaces the participant
 * list. It then merges new room actions into per-user damage and stamp lists, recomputes the
 * damage multiplier from recently active participants, and adds or replaces enemy HP entries.
 * MaxSyncUserRoomActionId persists between calls, so the first response only sets a baseline.
 */
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 協力戦のバトルモデル
/// </summary>
public class CoopGameBattleModels
{
    private bool _isStatus;
    private List<CoopUserInfoModel> coopUserInfoList = new List<CoopUserInfoModel>();
    private List<CoopUserRoomActionModel> showLogUserRoomActionList = new List<CoopUserRoomActionModel>();
    private List<CoopUserRoomActionModel> showStampUserRoomActionList = new List<CoopUserRoomActionModel>();
    private float damageRate = 1.0f;
    private int battleUserCount;

    private Dictionary<int, Tuple<int, int>> enemyDic = new Dictionary<int, Tuple<int, int>>();

    /// <summary>
    /// Highest room action id seen; zero or less means no response has set a baseline yet.
    /// </summary>
    private int maxSyncUserRoomActionId;


    private const int ACTIVE_USER_TIME = 60;

    /// <summary>
    /// Json設定
    /// </summary>
    public void SetJson(JsonObject json)
    {
        _isStatus = json.GetBool("status");
        // With a false status nothing else is updated, so the earlier lists, rate and enemy data
        // stay as they were.
        if (!_isStatus) { return; }

        UserModel.myUser.CoopUserAction.SetData(json.GetObject("coop_user_action"));
        var coop = UserModel.myUser.CoopUserAction.CoopMasterEvent;

        coopUserInfoList.Clear();
        foreach (var info in json.GetList("coop_user_info"))
        {
            var model = new CoopUserInfoModel(info);
            coopUserInfoList.Add(model);
        }

        var actionList = new List<CoopUserRoomActionModel>();
        foreach (var action in json.GetList("coop_user_room_action"))
        {
            actionList.Add(new CoopUserRoomActionModel(action));
        }

        //最後の行動のIDまで含めて同期処理
        bool isSync = true;
        // The first call only records a baseline: the max id becomes 1, or the last action's id if
        // that is larger, and that response's actions are discarded. Later calls process the list
        // only when its last id is above the stored maximum; stored 7 with a last id of 9
        // processes every action in the list and stores 9, while a last id of 7 discards them.
        if(MaxSyncUserRoomActionId <= 0)
        {
            MaxSyncUserRoomActionId = 1;
            isSync = false;
        }

        if (!CustomList.IsEmpty(actionList))
        {
            var id = CustomList.GetLast(actionList).id;
            if (id > MaxSyncUserRoomActionId)
            {
                MaxSyncUserRoomActionId = id;
            }
            else
            {
                isSync = false;
            }
        }

        if (!isSync) { actionList.Clear(); }
        else
        {
            foreach (var roomAct in actionList)
            {
                //ActionTypeに応じた処理
                if (roomAct.actionType == CoopUserRoomActionModel.TYPE_DAMAGE)
                {
                    //ダメージ情報
                    roomAct.damage = roomAct.value1;

                    var userInfo = coopUserInfoList.Find(x => { return x.userId == roomAct.userId; });
                    if (userInfo != null) { roomAct.userName = userInfo.userName; }

                    //ユーザーごとのアクションがまだ無かったら追加する
                    var addRoomAct = showLogUserRoomActionList.Find(x => { return x.userId == roomAct.userId; });
                    // The first damage action seen for a user becomes that user's log entry, and
                    // its damage field then holds the running total; neither display list is
                    // cleared in SetJson, so entries accumulate over calls.
                    if (addRoomAct == null) { showLogUserRoomActionList.Add(roomAct); }
                    else
                    {
                        //ダメージを加算
                        addRoomAct.damage += roomAct.damage;
                    }
                }
                else if (roomAct.actionType == CoopUserRoomActionModel.TYPE_STAMP)
                {
                    //スタンプ情報
                    var userInfo = coopUserInfoList.Find(x => { return x.userId == roomAct.userId; });
                    if (userInfo != null) { roomAct.userName = userInfo.userName; }

                    showStampUserRoomActionList.Add(roomAct);
                }
            }
        }
        var count = ActiveCoopUserInfoList.Count;
        // One active user gives 1.0; otherwise the rate is 1 + count × upRate capped at upRateMax,
        // so 3 users with upRate 0.1 give 1.3, cut to 1.2 if that is the maximum; zero active
        // users also give 1.0.
        damageRate = count == 1 ? 1.0f : 1.0f +  (count * coop.upRate);
        if (damageRate > coop.upRateMax) { damageRate = coop.upRateMax; }

        battleUserCount = count;

        foreach (var enemy in json.GetList("enemies_status"))
        {
            var json2 = new JsonObject(enemy);
            var id = json2.GetInt("id");
            var nowHp = json2.GetInt("now_hp");
            var maxHp = json2.GetInt("max_hp");

            Tuple<int, int> t = new Tuple<int, int>(nowHp, maxHp);
            // Enemy entries are keyed by id and hold (nowHp, maxHp); ids absent from a response
            // keep their previous tuple.
            CustomDictionary.AddOrReplase(enemyDic, id, t);
        }
    }

    public Dictionary<int,Tuple<int,int>> EnemyDic
    { get { return enemyDic; } }

    public int MaxSyncUserRoomActionId
    {
        get { return maxSyncUserRoomActionId; }
        set { maxSyncUserRoomActionId = value; }
    }

    private List<CoopUserInfoModel> ActiveCoopUserInfoList
    {
        get
        {
            int myUserId = UserModel.myUser.userId;
            int nowTime = XDate.NowUnixTime;
            // A user is active if lastAccessTime + 60 is strictly after now, or if it is the local
            // user; with a last access of 1000, now 1059 counts and now 1060 does not.
            return coopUserInfoList.FindAll(x => { return x.lastAccessTime + ACTIVE_USER_TIME > nowTime || x.userId == myUserId; });
        }
    }

    /// <summary>
    /// ダメージ倍率
    /// </summary>
    public float GetDamageRate
    {
        get
        {
            if (!BaseGameBattle.isCoopBattle) { return 1.0f; }

            return damageRate;
        }
    }

    /// <summary>
    /// バトルユーザーの人数
    /// </summary>
    public int GetNowBattleUserCount
    {
        get
        {
            // Reports at least 1, including before any successful SetJson.
            if (battleUserCount <= 0) { return 1; }

            return battleUserCount;
        }
    }

    /// <summary>
    /// バトルユーザーの人数
    /// </summary>
    public int GetBattleUserCount
    {
        get { return coopUserInfoList.Count; }
    }

    /// <summary>
    /// ログ表示用 ユーザーアクションリスト
    /// </summary>
    public List<CoopUserRoomActionModel> ShowLogUserRoomActionList
    { get { return showLogUserRoomActionList; } }

    /// <summary>
    /// スタンプ表示用 ユーザーアクションリスト
    /// </summary>
    public List<CoopUserRoomActionModel> ShowStampUserRoomActionList
    { get { return showStampUserRoomActionList; } }
}
