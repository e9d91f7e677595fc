/*
 * Describes one rank tier of an arena event: the points it needs, its win and lose rewards, and
 * the tuning of the NPC opponent in the quiz battle. SetData converts millisecond values to
 * seconds and percentages to factors. The element and panel-skill rate strings are parsed only on
 * first request. Random helpers use these values to pick an NPC answer time, a push count and
 * attack elements. The owning event, the next tier and the season reward are looked up lazily in
 * their global collections and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MasterArenaRankModel : BaseModel, IQuizQuestionData
{
    int _id;
    int _masterArenaEventId;
    int _rank = 1;
    string _name = string.Empty;
    int _needRankPoint;
    List<GameRewardModel> _winRewardList = new List<GameRewardModel>();
    List<GameRewardModel> _loseRewardList = new List<GameRewardModel>();
    /// <summary>回答時間 最小</summary>
    float _minNpcAnswerTime;
    float _anserTime;
    /// <summary>答え時間</summary>
    float _anserSkillTime;
    string _elementRateData;
    string _panelSkillRateData;
    float _difficultyRate = 1f;
    int _damageRate = 100;
    int _npcRightRate = 100;
    int _safeWrongCount;
    int _npcAttackElement = 1;
    /// <summary>回答時間 最大</summary>
    float _maxNpcAnswerTime = 1f;

    List<int> elementRateList;
    List<int> panelSkillRateList;

    MasterArenaEventModel _masterArenaEvent;
    /// <summary>
    /// Cached links, filled on first access by the properties below.
    /// </summary>
    MasterArenaRankModel _nextArenaRank;
    MasterArenaRewardModel _arenaReward;

    public MasterArenaRankModel(object jsonString)
    {
        SetData(jsonString);
    }

    public MasterArenaRankModel()
    {
    }

    public override void SetData(object jsonString)
    {
        JsonObject json = new JsonObject(jsonString);
        _id = json.GetInt("id");
        _masterArenaEventId = json.GetInt("master_arena_event_id");
        _name = json.GetString("name");
        _rank = json.GetInt("rank", 1);
        _needRankPoint = json.GetInt("need_rank_point");

        // Reward entries are appended without clearing, so each SetData call adds to the existing
        // lists.
        string itemRewardDataString = json.GetString("win_reward_list_json");
        if (!CustomString.IsNullOrEmpty(itemRewardDataString))
        {
            JsonObject sub_data_json = new JsonObject(itemRewardDataString);
            List<object> itemList = sub_data_json.GetList();
            foreach (object item in itemList)
            {
                GameRewardModel itemModel = new GameRewardModel(new JsonObject(item));
                _winRewardList.Add(itemModel);
            }
        }
        itemRewardDataString = json.GetString("lose_reward_list_json");
        if (!CustomString.IsNullOrEmpty(itemRewardDataString))
        {
            JsonObject sub_data_json = new JsonObject(itemRewardDataString);
            List<object> itemList = sub_data_json.GetList();
            foreach (object item in itemList)
            {
                GameRewardModel itemModel = new GameRewardModel(new JsonObject(item));
                _loseRewardList.Add(itemModel);
            }
        }

        // 回答時間 最小
        _minNpcAnswerTime = json.GetInt("min_npc_answer_time") * 0.001f;
        // 回答時間 最大
        _maxNpcAnswerTime = json.GetInt("max_npc_answer_time") * 0.001f;
        // Times arrive in milliseconds and rates in percent. 1500 becomes 1.5 seconds and a
        // difficulty of 150 becomes 1.5, while the damage and NPC right rates stay integer
        // percentages.
        _difficultyRate = json.GetInt("battle_difficulty_rate", 100) * 0.01f;
        _damageRate = json.GetInt("battle_damaga_rate", 100);
        _npcRightRate = json.GetInt("npc_right_rate", 100);
        _npcAttackElement = json.GetInt("npc_attack_element", 1);

        _anserTime = json.GetInt("anser_time") * 0.001f;
        _anserSkillTime = json.GetInt("anser_skill_time") * 0.001f;
        _elementRateData = json.GetString("element_rate_data");
        _panelSkillRateData = json.GetString("panel_skill_rate_data");
        _safeWrongCount = json.GetInt("safe_wrong_count");
    }

    public override int id { get { return _id; } }
    public int masterArenaEventId { get { return _masterArenaEventId; } }
    public string name { get { return _name; } }
    public int rank { get { return _rank; } }
    public int needRankPoint
    {
        get { return _needRankPoint; }
        set { _needRankPoint = value; }
    }
    public List<GameRewardModel> winRewardList { get { return _winRewardList; } }
    public List<GameRewardModel> loseRewardList { get { return _loseRewardList; } }
    public float difficultyRate { get { return _difficultyRate; } }
    public int damageRate { get { return _damageRate; } }
    public int npcRightRate { get { return _npcRightRate; } }
    public int npcAttackElementNum { get { return _npcAttackElement; } }
    public float minNpcAnswerTime { get { return _minNpcAnswerTime; } }
    public float maxNpcAnswerTime { get { return _maxNpcAnswerTime; } }
    public float anserTime { get { return _anserTime; } }
    public float anserSkillTime { get { return _anserSkillTime; } }
    public int safeWrongCount { get { return _safeWrongCount; } }
    /// <summary>
    /// Without data the list is five 100s. Otherwise it has one entry per comma part, and a part
    /// that fails to parse gives 0 because int.TryParse writes 0 on failure, so "100,80,x" gives
    /// [100, 80, 0]. The source string is then emptied and the list cached.
    /// </summary>
    public List<int> ElementRateData()
    {
        if (elementRateList == null)
        {
            elementRateList = new List<int>();
            if (CustomString.IsNullOrEmpty(_elementRateData))
            {
                elementRateList.Add(100);
                elementRateList.Add(100);
                elementRateList.Add(100);
                elementRateList.Add(100);
                elementRateList.Add(100);
            }
            else
            {
                var data = _elementRateData.Split(',');
                int num = 100;
                foreach (var d in data)
                {
                    num = 100;
                    int.TryParse(d, out num);
                    elementRateList.Add(num);
                }
                _elementRateData = string.Empty;
            }
        }
        return elementRateList;
    }

    /// <summary>
    /// Parses like ElementRateData, but the default when empty is [0, 100, 100, 100, 100].
    /// </summary>
    public List<int> PanelSkillRateData()
    {
        if (panelSkillRateList == null)
        {
            panelSkillRateList = new List<int>();
            if (CustomString.IsNullOrEmpty(_panelSkillRateData))
            {
                panelSkillRateList.Add(0);
                panelSkillRateList.Add(100);
                panelSkillRateList.Add(100);
                panelSkillRateList.Add(100);
                panelSkillRateList.Add(100);
            }
            else
            {
                var data = _panelSkillRateData.Split(',');
                int num = 100;
                foreach (var d in data)
                {
                    num = 100;
                    int.TryParse(d, out num);
                    panelSkillRateList.Add(num);
                }
                _panelSkillRateData = string.Empty;
            }
        }
        return panelSkillRateList;
    }

    public float CalcAnswerTime()
    {
        // Unity's float Random.Range includes both ends, so either bound can be returned.
        return UnityEngine.Random.Range(minNpcAnswerTime, maxNpcAnswerTime);
    }

    /// <summary>
    /// Runs up to safeWrongCount trials, each drawing 0 to 99, and stops at the first draw below
    /// npcRightRate, returning that trial's number. With a count of 3 and a rate of 60, draws of 75
    /// then 30 return 2. If no draw succeeds the count is returned. A count of 0 returns 0, and a
    /// rate of 100 or more returns 1 whenever the count is at least 1.
    /// </summary>
    public int CalcPushNum()
    {
        var pushCount = safeWrongCount;
        int pushNum = 0;
        for (int i = 0; i < pushCount; i++)
        {
            pushNum = i + 1;
            var roll = UnityEngine.Random.Range(0, 100);
            if (roll < npcRightRate)
            {
                break;
            }
        }
        return pushNum;
    }


    public List<int> NpcAttackElementList()
    {
        var num = npcAttackElementNum;
        // npcAttackElementNum values are drawn from these five through GetAndRemove, each by a
        // random index below the list's current count.
        var tempList = new List<int>() { 2, 4, 3, 5, 6 };
        var elementList = new List<int>();
        for (int i = 0; i < num; i++)
        {
            elementList.Add(tempList.GetAndRemove(UnityEngine.Random.Range(0, tempList.Count)));
        }
        return elementList;
    }

    public MasterArenaEventModel MasterArenaEvent
    {
        get
        {
            // A null result is not remembered, so the search repeats on each access until an event
            // is found.
            if (_masterArenaEvent == null)
            {
                _masterArenaEvent = MasterArenaEventModels.Instance.Find(x => x.id == masterArenaEventId);
            }
            return _masterArenaEvent;
        }
    }

    public MasterArenaRankModel NextArenaRank
    {
        get
        {
            if (_nextArenaRank == null)
            {
                // When no tier has rank + 1, the event's final tier is used instead: a copy of the
                // last tier with the margin added to its points.
                _nextArenaRank = MasterArenaEvent.GetMasterArenaRank(rank + 1);
                if (_nextArenaRank == null)
                {
                    // そこから上が存在しなければ最終をだす
                    _nextArenaRank = MasterArenaEvent.GetLastArenaRank();
                }
            }
            return _nextArenaRank;
        }

    }

    public MasterArenaRewardModel SeazonArenaReward
    {
        get
        {
            if (_arenaReward == null)
            {
                _arenaReward = MasterArenaRewardModels.Instance.FindReward(11, masterArenaEventId, rank);
            }
            return _arenaReward;
        }

    }

    public MasterArenaRankModel Clone()
    {
        // The copy is shallow. Reward lists and parsed rate lists are shared with the original,
        // while value fields such as needRankPoint can be changed independently, as
        // GetLastArenaRank does.
        var ret = (MasterArenaRankModel)MemberwiseClone();
        return ret;
    }
}
