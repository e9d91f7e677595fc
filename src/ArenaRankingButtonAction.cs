/*
 * Builds one row of the arena ranking list from one user's ranking data. A factory instantiates
 * the row prefab, fixes whether it is an event-point row or a total-power row, stores the data and
 * rank position, and then fills every label through UpdateUI. UpdateUI also places the user's unit
 * doll, marks the row that belongs to the logged-in user, and binds the row's button to open the
 * matching kind of detail window. Both factories set the type, data and position before calling
 * UpdateUI, because the click handler reads all three.
 */
using UnityEngine;

public class ArenaRankingButtonAction : MonoBehaviour
{
	//ボタン画像が変わるやつ
	
	[System.Serializable]
	public class View
	{
		public UISprite	rankingIcon	        = null;
		public UILabel 	rankingNum        	= null;
		public GameObject  	unitPos             = null;
		public UILabel 	playerName	        = null;
		public UILabel 	scoreNum	        = null;
		public UILabel 	unitTotalPower  	= null;
		public UILabel 	rankNum	        	= null;
		public UIButton	btn		            = null;
        public UISprite bgSprite            = null;
        public UILabel degreeName           = null;
        public GameObject scoreObj          = null;
        public GameObject unitTotalPowerObj = null;
	}
    /// <summary>
    /// EventRanking rows show the score object and hide the total-power object. RankRanking rows do
    /// the reverse (see SetShowType).
    /// </summary>
    private enum ShowType
    {
        EventRanking,
        RankRanking,
    }
	
	[SerializeField]
	View view;
	ArenaRankingDataModel.UserRankingDatas userDatas;
	/// <summary>
	/// Rank position shown in the row. A negative value leaves the number label blank but is still
	/// passed to the icon lookup and the detail window.
	/// </summary>
	int rankingNum;

    //自分か
    bool isOwn = false;
    ShowType showType = ShowType.EventRanking;
    
	public static ArenaRankingButtonAction Create( GameObject parent, ArenaRankingDataModel.UserRankingDatas data, int rankingNum )
	{
		GameObject actor = GameView.CreateObject( "UI/Arena/ButtonArenaRanking", parent );
		ArenaRankingButtonAction action = actor.AddComponentSafe<ArenaRankingButtonAction>();
        // SetShowType reads only the view and the stored type, so it can run before userDatas is
        // assigned.
        action.SetShowType(ShowType.EventRanking);
		action.rankingNum = rankingNum;
		action.userDatas = data;
		action.UpdateUI();
		return action;
	}
	
    /// <summary>
    /// Same steps as Create, except that the row shows total power instead of the score and a click
    /// opens the rank variant of the detail window.
    /// </summary>
    public static ArenaRankingButtonAction CreateRank(GameObject parent, ArenaRankingDataModel.UserRankingDatas data, int rankingNum)
    {
        GameObject actor = GameView.CreateObject("UI/Arena/ButtonArenaRanking", parent);
        ArenaRankingButtonAction action = actor.AddComponentSafe<ArenaRankingButtonAction>();
        action.SetShowType(ShowType.RankRanking);
        action.rankingNum = rankingNum;
        action.userDatas = data;
        action.UpdateUI();
        return action;
    }

	public void UpdateUI()
	{
		//ユニット情報
        GameUnitModel unit = userDatas.ButtonShowUnit();
		// The doll is built only when the data returns a unit and the prefab has a unitPos anchor.
		if( unit != null && view.unitPos != null )
		{
			GameObject actor = GameUnitDollAction.Create( view.unitPos , unit );

            BaseUnitFrame frame = actor.GetComponent<BaseUnitFrame>();
            if (frame != null)
            {
                //動的スクロールビュー
                frame.OnDragScrollView();
            }
		}
		
		//ポイント
		if( view.scoreNum != null )
			view.scoreNum.text = userDatas.EventPoint.ToString();

        //ユニットの合計攻撃力
        if (view.unitTotalPower != null)
            view.unitTotalPower.text = userDatas.GetAllTotalPower().ToString();
		
		//プレイヤー名
		if( view.playerName != null )
			view.playerName.text = userDatas.GetUserName();

        //称号
        if (view.degreeName != null)
            view.degreeName.text = userDatas.GetTitleName();

		//ランキング
        if (rankingNum < 0)
        {
            // Unlike the other view fields, rankingNum and rankingIcon are used without a null
            // check, so the prefab must assign both. The icon key comes from rankingNum in both
            // branches; only the label text differs.
            view.rankingNum.text = string.Empty;
            view.rankingIcon.spriteName = GameUIDefine.RankingIconSpriteKey(rankingNum);
        }
        else
        {
            view.rankingNum.text = rankingNum.ToString();
            view.rankingIcon.spriteName = GameUIDefine.RankingIconSpriteKey(rankingNum);
        }

        if (view.bgSprite != null)
        {
            // isOwn becomes true only here, so a row whose prefab lacks bgSprite never reports
            // itself as the user's own. Nothing sets it back to false on a later UpdateUI.
            if (userDatas.UserId == UserModel.myUser.userId)
            {
                view.bgSprite.spriteName = "arena_ranking_you";
                isOwn = true;
            }
            else
            {
                view.bgSprite.spriteName = "arena_ranking";
            }
        }

		
		//ランク
        if (view.rankNum != null)
        {
            // Example: a NowArenaRate of 35 gives the arena name followed by "(35%)".
            view.rankNum.text = userDatas.NowArenaName + string.Format("({0}%)", userDatas.NowArenaRate);
        }

		//ボタンのアクション
		if( view.btn != null )
		{
            GameView.UpdateButtonAction(view.btn.gameObject, () =>
            {
                // showType is read when the button is clicked, not when the action is bound.
                if (showType == ShowType.EventRanking)
                {
                    UIArenaRankingDetailWindow.Create(GameCore.instance.Main,
                        1000,
                        userDatas, rankingNum);
                }
                else
                {
                    UIArenaRankingDetailWindow.CreateRank(GameCore.instance.Main,
                        1000,
                        userDatas, rankingNum);
                }
            }, 1);
		}
	}

    void SetShowType(ShowType type)
    {
        showType = type;
        if (type == ShowType.EventRanking)
        {
            if (view.scoreObj != null)
            {
                view.scoreObj.SetActive(true);
            }
            if (view.unitTotalPowerObj != null)
            {
                view.unitTotalPowerObj.SetActive(false);
            }

        }
        else if (type == ShowType.RankRanking)
        {

            if (view.scoreObj != null)
            {
                view.scoreObj.SetActive(false);
            }
            if (view.unitTotalPowerObj != null)
            {
                view.unitTotalPowerObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// True once UpdateUI has matched this row's user id to the logged-in user's id.
    /// </summary>
    public bool IsOwn
    {
        get { return isOwn; }
    }

}
