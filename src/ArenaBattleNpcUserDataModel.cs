/*
 * Builds an NPC rival's arena data from a take_npc JSON response. The constructor parses four
 * keyed lists into a party, a status, an arena status and a filtered unit list, and the read-only
 * properties then expose them. The name and title properties fall back to defaults when no status
 * entry was parsed.
 */
using System.Collections.Generic;
using UnityEngine;


public class ArenaBattleNpcUserDataModel
{
    private UserPartyNpcModel npcParty;
    private UserStatusNpcModel npcStatus;
    private UserArenaStatusModel npcArenaStaus;
    /// <summary>
    /// Set here so GetUnitList returns an empty list rather than null when the JSON holds no usable
    /// units.
    /// </summary>
    private List<GameUnitModel> unitList = new List<GameUnitModel>();

    public ArenaBattleNpcUserDataModel(JsonObject json)
    {
        SetJsonData(json);
    }

    public UserPartyNpcModel GetNpcParty
    {
        get { return npcParty; }
    }

    public UserArenaStatusModel GetNpcArenaStatus
    {
        get { return npcArenaStaus; }
    }

    public UserStatusNpcModel GetNpcStatus
    {
        get { return npcStatus; }
    }

    public List<GameUnitModel> GetUnitList
    {
        get { return unitList; }
    }

    /// <summary>
    /// api/arena/take_npc から情報を取得
    /// </summary>
    /// <param name="jsonObj"></param>
    private void SetJsonData(JsonObject jsonObj)
    {
        // A null payload leaves every model null and the unit list empty.
        if (jsonObj == null)
        {
            return;
        }
        { 
            JsonObject partyObj = new JsonObject(jsonObj.GetObject("rival_user_party_npc"));
            // Each entry replaces the previous one, so only the last party entry is kept, and an
            // empty list leaves npcParty null.
            foreach (object p in partyObj.GetList())
            {
                npcParty = new UserPartyNpcModel(p);
            }

            JsonObject unitObj = new JsonObject(jsonObj.GetObject("rival_user_unit_npc"));
            foreach (object u in unitObj.GetList())
            {
                GameUnitModel model = new GameUnitModel(u);
                // Units without a positive master id, or marked inactive, are dropped.
                if (model != null && model.masterUnitId > 0 && model.isActive)
                {
                    unitList.Add(model);
                }
            }

            JsonObject statusObj = new JsonObject(jsonObj.GetObject("rival_user_status"));
            foreach (object s in statusObj.GetList())
            {
                npcStatus = new UserStatusNpcModel(s);
            }

            JsonObject npcArenaObj = new JsonObject(jsonObj.GetObject("rival_user_arena_status"));
            // Same last-entry-wins rule as the party, with each model filled through SetData.
            foreach (object npc in npcArenaObj.GetList())
            {
                npcArenaStaus = new UserArenaStatusModel();
                npcArenaStaus.SetData(npc);
            }
        }
    }

    public string NpcPlayerName
    {
        get
        {
            // With no parsed status entry, a localized placeholder name is shown instead.
            if (npcStatus == null)
            {
                return Localization.Get("Arna_NoName", true); ;
            }
            return npcStatus.playerName;
        }
    }

    public string NpcTitleName
    {
        get
        {
            if (npcStatus == null)
            {
                return string.Empty;
            }
            return npcStatus.TitleName;
        }
    }
}
