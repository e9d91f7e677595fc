/*
 * Shows the user's arena medal count on a label: Start sets the icon sprite once, then the count
 * is re-read every 10 frames until the GameObject is destroyed. Reset, Unity's editor callback,
 * fills unassigned references from children named Icon and Num.
 */
using UnityEngine;
using UniRx;
using System;

public class ArenaMedalNumAction : MonoBehaviour
{

    public UISprite icon;
    public UILabel itemNum;

    // Use this for initialization
    void Start()
    {
        if (icon != null)
        {
            
            MasterItemModel.ChangeSprite(icon, 41);
        }
        SetNum();
        Observable.IntervalFrame(10)
            .Subscribe(_ => SetNum())
            .AddTo(this.gameObject);
    }
    

    /// <summary>
    /// ずカウントをセットする
    /// </summary>
    private void SetNum()
    {
        int num = UserModel.myUser.UserStatus.arenaMedal;
        


        if (itemNum != null)
        {
            itemNum.text = num.ToString();
        }
        
    }



   

    /// <summary>
    /// リセットのタイミングでアイコンとか色々見つける
    /// </summary>
    void Reset()
    {
        if (icon == null)
            icon = CustomGameObject.FindComponent<UISprite>(this.gameObject, "Icon");
        if (itemNum == null)
            itemNum = CustomGameObject.FindComponent<UILabel>(this.gameObject, "Num");
    }
}
