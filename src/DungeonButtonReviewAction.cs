/*
 * Variant of the dungeon button for review worlds. It uses the review prefab, adds the remaining
 * review count to the base UI, and blocks a tap with a warning once the user's review count has
 * reached the world's maximum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonButtonReviewAction : DungeonButtonAction {

    public static GameObject Create(GameObject parent, MasterDungeonModel open, int apRate, List<InfoCampaignMultiModel.CampaignDetail> detailList = null)
    {
        GameObject view = null;
        view = GameView.CreateObject("UI/World/ButtonDungeonReview", parent);

        DungeonButtonReviewAction action = CustomGameObject.AddComponentSafe<DungeonButtonReviewAction>(view);
        action.Setting(open, apRate, detailList);
        action.UpdateUI();

        return view;
    }

    /// <summary>
    /// The base update runs first, so the count label is filled on top of the standard button.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();

        if (_view.CountLimit != null)
        {
            int limitCount = masterDungeon.MasterWorld.MaxReviewCount;
            // Shows maximum minus used; for example, a maximum of 5 with 3 used displays 2.
            _view.CountLimit.text = string.Format("{0}", limitCount - UserModel.myUser.UserStatus.ReviewCount);
        }
    }

    /// <summary>
    /// The limit is checked only for worlds of the REVIEW type; other worlds fall straight through
    /// to the base checks.
    /// </summary>
    public override void Action()
    {
        // 復習場の場合はここでチェック
        if(masterDungeon.MasterWorld.IsType(MasterWorldModel.DefineType.REVIEW))
        {
            int count = UserModel.myUser.UserStatus.ReviewCount;
            if (count >= masterDungeon.MasterWorld.MaxReviewCount)
            {
                // 復習場挑戦限界になったため挑戦不可
                // 注意メッセージ
                string reviewLimitStr = Localization.Get("Warning_DungeonReviewDetail_CountLimit1");
                // The second warning line is appended only when no package adds extra review
                // count.
                if(UserPackageModels.Instance.GetAddMaxReviewCount() <= 0)
                {
                    reviewLimitStr += Localization.Get("Warning_DungeonReviewDetail_CountLimit2");
                }

                WarningAction.CreateFitSingle(
                    Localization.Get("CONFIRMATION"),
                    reviewLimitStr,
                    Localization.Get("CLOSE"),
                    delegate
                    {});
            
                // Returning here skips the base open and AP checks, so a blocked button only shows
                // the warning.
                return;
            }
        }	
        base.Action();
    }
}
