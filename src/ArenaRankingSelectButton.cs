/*
 * Shows one selectable ranking range or label, marks it when it is selected, and forwards clicks
 * to the public OnBtn event, so the owning list decides what a click does. Both factories build
 * the same prefab and differ only in how the label text is produced.
 */
using UnityEngine;

// ランキングの順位選択
public class ArenaRankingSelectButton : MonoBehaviour
{

	[System.Serializable]
	public class View
	{
        public UILabel	name        = null;
        public GameObject  	selectObj   = null;
        public GameObject btn       = null;
	}

    [SerializeField]
	View view;

    /// <summary>
    /// Starts with no listeners, so a click does nothing until a caller subscribes after Create.
    /// </summary>
    public UnityEngine.Events.UnityEvent OnBtn = new UnityEngine.Events.UnityEvent();

    //順位数が複数放り込まれていたら範囲指定
	public static ArenaRankingSelectButton Create( GameObject parent, int startNum, int endNum, bool isSelect  )
	{
		GameObject actor = GameView.CreateObject( "UI/Arena/ButtonArenaRankingSelect", parent );
		ArenaRankingSelectButton action = actor.AddComponentSafe<ArenaRankingSelectButton>();

        // The localized template receives startNum as argument {0} and endNum as argument {1}.
        string text = string.Format( Localization.Get("ButtonArenaRankingSelect_Mode"), startNum, endNum);
		action.UpdateUI( text, isSelect );
		return action;
	}

    //順位数が1しか放り込まれていない場合は文字指定
    public static ArenaRankingSelectButton Create(GameObject parent, string text, bool isSelect)
    {
        GameObject actor = GameView.CreateObject("UI/Arena/ButtonArenaRankingSelect", parent);
        ArenaRankingSelectButton action = actor.AddComponentSafe<ArenaRankingSelectButton>();

        action.UpdateUI(text, isSelect);
        return action;
    }
	
	public void UpdateUI( string text, bool isSelect )
	{
		if( view.name != null )
			view.name.text = text;
		
		if( view.selectObj != null )
			view.selectObj.SetActive(isSelect);

        // Each UpdateUI call binds the button to OnBtn again.
        SetButton();
	}

    void SetButton()
    {
        //ボタンのアクション

        GameView.UpdateButtonAction(view.btn, () =>
        {
            OnBtn.Invoke();
        }, 1);
    }

}
