/*
 * Draws the user's BP as a row of on/off sprites, a "+N" label for BP beyond the row, and the
 * recovery time. It refreshes every second while a parent panel is assigned; with no parent, SetBp
 * does nothing.
 */
using UnityEngine;
using UniRx;
using System;
public class BpAction : MonoBehaviour
{

    /// <summary>
    /// スプライト情報
    /// </summary>
    [SerializeField]
    BpView view;

    // Use this for initialization
    void Start()
    {
        SetBp();
        //表示ばある場合
        if (view.parent != null)
        {
            Observable.Interval(TimeSpan.FromSeconds(1))
                .Subscribe(_ =>
                {
                    SetBp();
                })
                .AddTo(this.gameObject);
        }
    }

    /// <summary>
    /// BPデータのセット
    /// </summary>
    public void SetBp()
    {

        //親
        if (view.parent != null)
        {            
            int bp = UserModel.myUser.UserStatus.CalcTotalBp;
            // The number of sprites sets the gauge capacity: a slot is on when bp exceeds its
            // index, so with 3 sprites and bp 2 the first two are on.
            int len = view.bpObj.Length;
            for (int index = 0; index < len; index++)
            {
                //所持数_ゲージの状態を確認し、そ右絵をかえる
                view.bpObj[index].spriteName = bp > index ? "header_bp_on" : "header_bp_off";
            }

            //プラス表記
            if (view.plus != null)
            {
                //最大ゲージ上限を超えた分
                if (bp > len)
                {
                    // With 3 sprites and bp 5, every slot is on and this shows "+2"; bp equal to
                    // the length hides the label.
                    view.plus.gameObject.SetActive(true);
                    view.plus.text = CustomString.Formats("+{0}", bp - len);
                }
                else
                {
                    view.plus.gameObject.SetActive(false);
                }
            }


            //時間ピの回復時間書式
            if (view.time != null)
            {
                view.time.text = UserModel.myUser.UserStatus.DisplayBpTime;
            }




        }





    }
    /// <summary>
    /// スプライト情報
    /// </summary>
    [System.Serializable]
    public class BpView
    {
        /// <summary>
        /// 親パネル
        /// </summary>
        public GameObject parent;
        /// <summary>
        /// bpの表示スプライト
        /// </summary>
        public UISprite[] bpObj;
        /// <summary>
        /// 足りないぶん
        /// </summary>
        public UILabel plus;
        /// <summary>
        ///時間
        /// </summary>
        public UILabel time;
    }
}
