/*
 * Shows the player's AP as a gauge and a "now/max" label, the AP recovery time and the count of AP
 * stones, all read from UserModel and UserItemModels into the UI references held in View. Start
 * draws once, then redraws every second through a UniRx interval tied to this component, but only
 * when a time label is assigned. The gauge and the AP label are rewritten only when AP or max AP
 * changed since the last call, while the time label is rewritten on every call.
 */
using UnityEngine;

using UniRx;
using System;

public class ApAction : MonoBehaviour
{

    /// <summary>
    /// スプライト情報
    /// </summary>
    [SerializeField]
    View view;


    /// <summary>
    /// 最大所持数
    /// </summary>
    const int MAX_AP_STONE = 99999;

    // Use this for initialization
    void Start()
    {
        SetApData();
        SetApStoneNum();
        //回復時間の表示がある場合
        if (view.apTime != null)
        {
            Observable.Interval(TimeSpan.FromSeconds(1))
                .Subscribe(_ =>
                {
                    SetApData();
                    SetApStoneNum();
                })
                .AddTo(this);

        }
    }


    /// <summary>
    /// Starting at -1 makes the first SetApData call redraw, as long as the user model does not
    /// itself report -1.
    /// </summary>
    int prevAp = -1;
    int prevMaxAp = -1;


    /// <summary>
    /// APデータのセット
    /// </summary>
    public void SetApData()
    {

        //アピスプライト
        UISprite apBarSprite = view.apBar;
        //アピ表示
        UILabel apLabel = view.apNum;

        //アピｚゲージ部分とtいアピの部分がある場合
        if (apBarSprite != null && apLabel != null)
        {
            int ap = UserModel.myUser.nowAp;
            int maxAp = UserModel.myUser.maxAp;
            //ゲージの更新チェック
            if (ap != prevAp || maxAp != prevMaxAp)
            {

                prevAp = ap;
                prevMaxAp = maxAp;



                //通常のアピ更新
                GameView.UpdateSpriteSlider(apBarSprite, ap, maxAp);
                //通常AP以上に存在するとき
                if (MasterDefineModel.IsActiveOverflowAp() && view.apOverBar != null)
                {
                    //AP上限 - デフォルト上限
                    int overAp = UserModel.myUser.maxOverflowAp - maxAp;

                    //今現在のAPが上限を超えた分
                    int apOver = ap - maxAp;
                    //過剰AP部分のゲージ更新
                    GameView.UpdateSpriteSlider(view.apOverBar, apOver, overAp);

                    // The overflow gauge spans from maxAp to maxOverflowAp: with maxAp 200,
                    // maxOverflowAp 1000 and ap 500 it shows 300 of 800. Its tint then depends on
                    // whether the user reports being at the overflow cap.
                    if (UserModel.myUser.IsMaxOverflowAp)
                    {
                        view.apOverBar.color = new Color(1.0f, 0.34901960784313725490196078431373f, 0.0f);
                    }
                    else
                    {
                        view.apOverBar.color = Color.yellow;

                    }
                }

                // The label uses NGUI color markup. Ap at or above maxOverflowAp takes the first
                // branch even when overflow AP is not active, and ap above maxAp is shown in
                // yellow. For example, 1000/200 with a cap of 1000 takes the first branch, and
                // 300/200 takes the second.
                string apString = string.Empty;
                //設定上限を超えている場合
                if (ap>= UserModel.myUser.maxOverflowAp)
                {
                    apString = string.Format("[ff5900]{0}[-]/{1}", ap, maxAp);
                }
                //通常上限をこえているばあい
                else if( ap > maxAp)
                {
                    //1000/200
                    apString = string.Format("[ffff00]{0}[-]/{1}",ap, maxAp);
                }
                else
                {
                    apString = string.Format("{0}/{1}", ap, maxAp);
                }

                apLabel.text = apString;
            }

        }



        UILabel timeLabel = view.apTime;
        //時間が表示されている場合
        if (timeLabel != null)
        {

            //時間ピの回復時間書式
            string timeString = UserModel.myUser.displayApTime;
            timeLabel.text = timeString;
        }
    }


    /// <summary>
    /// APかくせいのボール数のセット
    /// </summary>
    void SetApStoneNum()
    {
        UILabel label = view.apStoneNum;
        //ラベルがある場合
        if (label != null)
        {
            // Counts above MAX_AP_STONE show a capped yellow "99999+", while exactly 99999 still
            // shows as a plain number.
            int itemNum = UserItemModels.Instance.GetApStoneCount();
            string str = string.Empty;
            //表示上限
            if (itemNum > MAX_AP_STONE)
            {
                //上限表示
                str = CustomString.ToYellow("99999+");
            }
            else
            {
                //通常
                str = itemNum.ToString();
            }
            label.text = str;

        }
    }

   



    /// <summary>
    /// スプライト情報
    /// </summary>
    [System.Serializable]
    public class View
    {
        /// <summary>
        /// apゲージ
        /// </summary>
        public UISprite apBar;
        /// <summary>
        /// APのquary数
        /// </summary>
        public UILabel apNum;
        /// <summary>
        ///apタイム
        /// </summary>
        public UILabel apTime;
        /// <summary>
        /// アクティベーションストーン数
        /// </summary>
        public UILabel apStoneNum;

        /// <summary>
        /// 過剰APのゲージ
        /// </summary>
        public UISprite apOverBar;
    }



}
