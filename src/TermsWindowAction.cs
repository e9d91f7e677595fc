/*
 * Shows the terms consent window. OK runs yesCallback and then closes, and NG only closes. Two
 * link buttons open web views for the terms and the policy, and UpdateConfirmButton runs when the
 * window starts.
 */
using UnityEngine;

public class TermsWindowAction : CommonWindowAction {
	
	[SerializeField]
	private GameObject termsBtn;
	[SerializeField]
	private GameObject ppBtn;
	
	public static GameObject Create(int depth, GameCore.Callback yesCallback) {
		GameObject gameObject = GameView.CreateObject("UI/Window/WarningTerms", GameCore.instance.Main);
		var act = CustomGameObject.AddComponentSafe<TermsWindowAction>(gameObject);
		// The given depth is applied to every panel under the window.
		GameView.SetUIPanelDepthAll(gameObject, depth);
		
		act.callbackNG = new GameCore.Callback(()=>{
			act.ActionClose();
		});
		act.callbackOK = new GameCore.Callback(()=>{
			// yesCallback runs before the close, so a null callback would throw before the window
			// closes.
			yesCallback();
			act.ActionClose();
		});
		GameView.UpdateButtonAction (act.termsBtn, new GameCore.Callback(()=>{
			WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("WarningTerms_ButtonTerms_Label"), MasterDefineModel.GetInfoRuleURL());
		}));
		GameView.UpdateButtonAction (act.ppBtn, new GameCore.Callback(()=>{
			WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("WarningTerms_ButtonPP_Label"), MasterDefineModel.GetInfoPolicyURL());
		}));
		
		// 表示開始イベントに処理を追加
		act.OnStartAct.AddListener (()=>{
			act.UpdateConfirmButton ();
		});
		act.PlayWindow();
		return gameObject;
	}
	
}
