/*
 * Parses one arena event: texts, atlas and sprite names, a date range, a priority, an event flag
 * and two comma-separated ranking lists. Its rank tiers are fetched lazily from
 * MasterArenaRankModels by this event's id and sorted by rank. Those tiers map a point total to a
 * rank and supply the template for a synthetic final tier. Open state, time-left text and season
 * text are derived through XDate.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class MasterArenaEventModel : BaseModel
{
    int _id;
    string _name = string.Empty;
    string _detail = string.Empty;
    string _atlasName = string.Empty;
    string _spriteName = string.Empty;
    int _priority;
    bool _isEvent;
    DateTime _startDate;
    DateTime _endDate;
    List<int> _showRankingList = new List<int>();
    List<int> _showGuildRankingList = new List<int>();


    List<MasterArenaRankModel> _masterArenaRankList;

    MasterArenaRankModel _lastAranaRank;

    public MasterArenaEventModel(object jsonString)
    {
        SetData(jsonString);
    }

    public MasterArenaEventModel()
    {
    }

    public override void SetData(object jsonString)
    {
        JsonObject json = new JsonObject(jsonString);
        _id = json.GetInt("id");
        _name = json.GetString("name");
        _detail = json.GetString("detail");
        _atlasName = json.GetString("atlas_name"); ;
        _spriteName = json.GetString("sprite_name"); ;

        _startDate = XDate.GetDate(json.GetString("start_date"));
        _endDate = XDate.GetDate(json.GetString("end_date"));

        _priority = json.GetInt("priority");
        // Only exactly 1 sets the flag; any other value, including 2, leaves it false.
        _isEvent = json.GetInt("is_event") == 1 ? true : false;

        string showRankingString = json.GetString("show_ranking_data");
        // Each list is cleared only when new data exists, so an empty string keeps the previous
        // entries. "1,2,3" gives [1, 2, 3], and int.Parse throws on a non-numeric part.
        if (!CustomString.IsNullOrEmpty(showRankingString))
        {
            _showRankingList.Clear();
            string[] splitShowRankingString = showRankingString.Split(',');
            foreach (string showRanking in splitShowRankingString)
            {
                _showRankingList.Add(int.Parse(showRanking));
            }
        }
        showRankingString = json.GetString("show_guild_ranking_data");
        if (!CustomString.IsNullOrEmpty(showRankingString))
        {
            _showGuildRankingList.Clear();
            string[] splitShowRankingString = showRankingString.Split(',');
            foreach (string showRanking in splitShowRankingString)
            {
                _showGuildRankingList.Add(int.Parse(showRanking));
            }
        }
    }

    public override int id { get { return _id; } }

    public string name { get { return _name; } }
    public string detail { get { return _detail; } }
    public string spriteName { get { return _spriteName; } }
    public int priority { get { return _priority; } }
    public List<int> showRankingList { get { return _showRankingList; } }
    public List<int> showGuildRankingList { get { return _showGuildRankingList; } }
    public DateTime endDate { get { return _endDate; } }
    public bool IsOepn { get { return XDate.IsOpen(_startDate, _endDate); } }
    public bool IsPrevOpen { get { return XDate.IsPast(_endDate); } }

    public INGUIAtlas Atlas { get { return GameCore.instance.CreateUIAtlas(_atlasName, false); } }

    public List<MasterArenaRankModel> MasterArenRankList
    {
        get
        {
            // The lookup reruns whenever the cached list is empty, so an event with no matching
            // ranks queries the collection on every access. The comparer subtracts ranks, which
            // gives ascending order.
            if (CustomList.IsEmpty<MasterArenaRankModel>(_masterArenaRankList))
            {
                _masterArenaRankList = MasterArenaRankModels.Instance.FindAll(x => x.masterArenaEventId == id);
                _masterArenaRankList.Sort((x, y) => { return x.rank - y.rank; });
            }
            return _masterArenaRankList;
        }
    }
    // アリーナ順位取得
    public int GetMasterArenaRankForPoint(int arenaPoint)
    {
        // Scans from the last list entry down and takes the first entry whose needRankPoint is at
        // most arenaPoint. With ranks 1, 2 and 3 needing 0, 100 and 300 points, 150 gives rank 2.
        // With no match, or no ranks at all, the result is 1.
        int rank = 1;
        int end = MasterArenRankList.Count;
        for (int i = end - 1; 0 <= i; --i)
        {
            if (MasterArenRankList[i].needRankPoint <= arenaPoint)
            {
                rank = MasterArenRankList[i].rank;
                break;
            }
        }
        return rank;
    }

    public MasterArenaRankModel GetMasterArenaRank(int rank)
    {
        // Returns null when no tier has that rank.
        return MasterArenRankList.Find(x => x.rank == rank);
    }

    public MasterArenaRankModel GetStartArenaRank()
    {
        return GetMasterArenaRank(1);
    }

    public MasterArenaRankModel GetLastArenaRank()
    {
        // The last tier is copied so that the margin does not change the shared master entry.
        // Because the copy is cached, the margin is added only once: 1000 points plus a margin of
        // 200 gives 1200.
        if (_lastAranaRank == null)
        {
            var lastRank = MasterArenRankList.GetLast();
            _lastAranaRank = lastRank.Clone();
            _lastAranaRank.needRankPoint += MasterDefineModel.GetArenaRankPointMargin();
        }

        return _lastAranaRank;
    }

    public string TimeLeftText
    {
        get
        {
            // The target is not _endDate but the Monday-based date that XDate computes from one
            // day after now.
            DateTime arenaEndTime = XDate.CalcNextBeginingWeekDate(XDate.NowDate.AddDays(1), DayOfWeek.Monday);
            return Localization.Get("TIME_AFTER", true) + XDate.GetTimeLeftText(arenaEndTime);
        }
    }

    public bool IsEvent
    {
        get
        {
            return _isEvent;
        }
    }

    public string SeasonDateText
    {
        get
        {
            string strDate = _startDate.ToString("yyyy/MM/dd") + " ~ " + _endDate.ToString("yyyy/MM/dd");
            return strDate;
        }
    }
}
