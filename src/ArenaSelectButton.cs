/*
 * Shows one arena rank as a selectable button. The label takes the rank's name, the selection
 * marker is on when the rank's id equals the selectId given to Create, and clicks are forwarded to
 * the public OnBtn event.
 */
using UnityEngine;

//アリーナランク選択ボタン
public class ArenaSelectButton : MonoBehaviour
{
	[System.Serializable]
	public class View
	{
        public UILabel	name            = null;
        public GameObject  	selectObj       = null;
        public GameObject btn               = null;
	}
	
	[SerializeField]
	View view;

    MasterArenaRankModel masterrank;
    int selectId;

    public UnityEngine.Events.UnityEvent OnBtn = new UnityEngine.Events.UnityEvent();

	
	public static ArenaSelectButton Create( GameObject parent, MasterArenaRankModel rank, int selectId )
	{
		GameObject actor = GameView.CreateObject( "UI/Arena/ButtonArenaSelect", parent );
		ArenaSelectButton action = actor.AddComponentSafe<ArenaSelectButton>();

        action.masterrank = rank;
        action.selectId = selectId;
        action.UpdateUI();
		return action;
	}

    public bool IsSelect()
    {
        return masterrank.id == selectId;
    }
	
	public void UpdateUI()
	{
        // With no rank, the method returns before binding the button, so this button never raises
        // OnBtn.
        if (masterrank == null) return;

		if( view.name != null )
			view.name.text = masterrank.name;
		
		if( view.selectObj != null )
			view.selectObj.SetActive( IsSelect() );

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
