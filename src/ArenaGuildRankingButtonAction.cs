/*
 * Renders one row of a guild ranking list. Create instantiates the row prefab under a parent, adds
 * this component and fills it at once from one ranking entry. UpdateUI writes the event points,
 * guild name, rank number and icon, and emblem, and it picks a highlighted background when the
 * row's guild matches the player's own active guild. The optional labels and sprites are checked
 * for null, while rankingNum and rankingIcon are written without a check.
 */
using UnityEngine;
using System;

// 軍団ランキングを一行表示する
public class ArenaGuildRankingButtonAction : MonoBehaviour {

    /// <summary>
    /// サブビュー。
    /// </summary>
    [Serializable]
    public class View
    {
        public UISprite rankingIcon;

        /// <summary>
        /// ランク番号
        /// </summary>
        public UILabel rankingNum;

        /// <summary>
        /// 軍団名。
        /// </summary>
        public UILabel guildName;

        /// <summary>
        /// イベントポイント。
        /// </summary>
        public UILabel eventPoint;

        /// <summary>
        /// 軍団のページに使われているエンブレム
        /// </summary>
        public UISprite emblemIcon;

        /// <summary>
        /// 軍団長名
        /// </summary>
        public UILabel guildMasterName;

        /// <summary>
        /// 軍団人数
        /// </summary>
        public UILabel memberCount;

        /// <summary>
        /// 背景
        /// </summary>
        public UISprite bgSprite;
    }

	/// <summary>
	/// 内部データ
	/// </summary>
    [SerializeField]
	View view;

    /// <summary>
    /// myGuildRank must not be null, because UpdateUI reads isActive from it whenever a background
    /// sprite is assigned.
    /// </summary>
    public static ArenaGuildRankingButtonAction Create(GameObject parent, ArenaGuildRankingDataModel.GuildRankingDatas data, int rankingNum, GuildRankingModel myGuildRank)
    {
        GameObject prefab = GameView.CreateObject("UI/Arena/ButtonArenaGuildRanking", parent);

        var act = prefab.AddComponentSafe<ArenaGuildRankingButtonAction> ();

        act.UpdateUI(data, rankingNum, myGuildRank);

        return act;

    }

    public void UpdateUI(ArenaGuildRankingDataModel.GuildRankingDatas data, int rankingNum, GuildRankingModel myGuildRank)
    {
        if(view.eventPoint != null)
        {
            view.eventPoint.text = data.EventPoint.ToString();
        }
        if(view.guildName != null)
        {
            view.guildName.text = data.GetGuildName();
        }

        //-1はAPIから届かないので
        if(rankingNum < 0)
        {
            // A negative rank leaves the number blank but still asks RankingIconSpriteKey for an
            // icon key with that same value.
            view.rankingNum.text = string.Empty;
            view.rankingIcon.spriteName = GameUIDefine.RankingIconSpriteKey(rankingNum);
        }
        else
        {
            view.rankingNum.text = rankingNum.ToString();
            view.rankingIcon.spriteName = GameUIDefine.RankingIconSpriteKey(rankingNum);
        }



        // エンブレムID
        if(view.emblemIcon != null)
        {
            // The atlas is looked up through GetEmblemId, but the sprite name comes from
            // guildData.emblemId, and if no atlas is found the icon keeps its previous atlas and
            // sprite.
            var emblemAtlas = MasterEmblemModel.EmblemAtlas(data.GetEmblemId());
            if(emblemAtlas != null)
            {
                view.emblemIcon.atlas = emblemAtlas;
                view.emblemIcon.spriteName = data.guildData.emblemId.ToString();
            }
        }

        // The background changes only for an active own-guild entry that has guild data, and
        // otherwise it keeps whatever sprite it already had.
        if(view.bgSprite != null && myGuildRank.isActive && data.guildData != null)
        {
            // 自分の軍団会の時
            if(data.guildData.guildId == myGuildRank.guildId)
            {
                view.bgSprite.spriteName = "arena_ranking_you";
            }
            else
            {
                view.bgSprite.spriteName = "arena_ranking";
            }
        }
    }
}
