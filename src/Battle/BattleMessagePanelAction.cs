/*
 * Creates a message panel from a prefab and shows its texts one at a time, advancing on a press,
 * then destroys the panel. Create only instantiates and stores the texts, and Play starts the
 * sequence. CreatePlay does both.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Battle
{
	public class BattleMessagePanelAction : MonoBehaviour
	{
		[SerializeField]
		private View view;
		private List<string> textList = new List<string>();
		
		public static BattleMessagePanelAction Create(GameObject parent, List<string> texts)
		{
			GameObject obj = GameView.CreateObject("UI/Battle/BattleMessagePanel", parent);
			BattleMessagePanelAction outputNode = obj.GetComponent<BattleMessagePanelAction>();
			// The list is stored as given, and nothing is shown until Play starts the coroutine.
			outputNode.textList = texts;
			return outputNode;
		}
		
		public static BattleMessagePanelAction CreatePlay(GameObject parent, List<string> texts)
		{
			BattleMessagePanelAction outputNode = BattleMessagePanelAction.Create(parent, texts);
			outputNode.Play();
			return outputNode;
		}
		
		public void Play(){
			StartCoroutine(Message());
		}
		
		// メッセージ表示
		IEnumerator Message() {
			SetMessage(string.Empty);
			SetShowPointer(false);
			// The opening delay uses real time and ignores timeScale, while the per-line delay
			// below uses scaled time.
			yield return new WaitForSecondsRealtime(0.5f);
			foreach (var text in textList) {
				SetMessage(text);
				yield return new WaitForSeconds(0.5f);
				SetShowPointer(true);
				// Presses are polled only after the 0.5 s delay, so each line stays up at least
				// that long before it can advance.
				while(!ClickManager.Instance.IsPress){
					yield return null;
				}
				SetShowPointer(false);
			}
			// 終わったら破棄予約
			if(view.endTw != null){
				// With an end tween, destruction waits for the tween to finish; an empty text list
				// reaches this point straight after the opening delay.
				view.endTw.Play(true);
				view.endTw.AddOnFinished(new EventDelegate.Callback(
				    () => {
						GameObject.Destroy(gameObject);	
					}));
			}else{
				GameObject.Destroy(gameObject);
			}
		}
		
		// メッセージをセット
		private void SetMessage(string text)
		{
			if(view.label != null){
				// 表示するセリフから、ルビ,Hiragana.Katakana onlyの対応を行う
				text = MasterQuestMessageModels.Instance.Analyze(text);
				view.label.text = text;
			}
		}
		
		// ポインターの表示/非表示
		private void SetShowPointer(bool show)
		{
			if(view.pointer != null){
				view.pointer.enabled = show;
			}
		}
		
		
		[System.Serializable]
		public class View
		{
			public UILabel label;
			public UISprite pointer;
			public UITweener endTw;
		}
	} 
}
