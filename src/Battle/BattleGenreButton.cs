/*
 * Binds one question model to a battle genre button and keeps the two in step, showing the genre
 * name, rate label, panel boost icon and element band, and passing clicks on to an assignable
 * UnityEvent. The question overload of Initilaze marks the model as selected and records its
 * position, then runs the basic overload and SetElement. The Play methods animate a change in one
 * of two ways. They either run a view animation and apply the change when its timer completes, or
 * shrink the object to zero, apply the change, and grow it back. Most setters do nothing until a
 * question is bound, while PlayChangeElement reads the model directly.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

namespace Battle
{
	public class BattleGenreButton : MonoBehaviour
	{
		[SerializeField]
		private View view;
		[SerializeField]
		private UnityEngine.Events.UnityEvent buttonEvent;
		
		GameQuestionModel gameQuestion;
		
		// ボタン情報
		public bool IsPressed {
			// An unbound button reports true, so callers treat it as already pressed; a bound one
			// mirrors the model's IsUsed flag.
			get {
				if(gameQuestion == null) {
					return true;
				}
				return gameQuestion.IsUsed;
			}
		}
		
		// 出題情報初期化
		public void Initilaze(GameQuestionModel question, int num=0){
			gameQuestion = question;
			gameQuestion.IsSelected = true;
			gameQuestion.positionNum = num;
			
			// This must follow the assignment above, because SetPanelBoost inside the basic
			// overload only acts when gameQuestion is set.
			Initilaze(question.genreType, question.questionRate, question.masterPanelSkill.id);
			
			GameCore core = GameCore.instance;
			// At tutorial point 1 the button at position 0 has its element list replaced with a
			// single element 5 before display, so the model itself is changed as well.
			if(core.LoadC<TutorialController>().BattleTutorialPoint == 1 && num == 0) {
				question.elements = new List<int>(){5};
				SetElement(question.elements);
			}else{
				SetElement(question.elements);
			}
		}
		
		// ジャンル基本情報初期化
		public void Initilaze(int genreType, float rate, int boostId){
			// ジャンル名
			if(view.genreName != null){
				string genreName = string.Empty;
				// If no category has this id, the label is set to an empty string.
				MasterQuestionCategoryModel category = MasterQuestionCategoryModels.Instance.Find(x=>x.id == genreType);
				if(category != null){
					genreName = category.name;
				}
				view.genreName.text = genreName;
			}
			// 得点率
			if(view.rateLabel != null){
				view.rateLabel.text = CustomString.Formats(Localization.Get("BattleQuiz_Rate_Label"), rate);
			}
			// パネルブースト
			SetPanelBoost(boostId);
			
			// ボタンセット
			if (view.button != null) {
				// The handler reads buttonEvent at click time, so a later assignment through
				// ButtonEvent takes effect without re-initialising.
				GameView.UpdateButtonAction(view.button, () => {
					if(buttonEvent != null){
						buttonEvent.Invoke();
					}
				});
			}
		}
		
		// 外部からボタンイベントをセット
		public UnityEngine.Events.UnityEvent ButtonEvent {
			get {
				return buttonEvent;
			}
			set {
				buttonEvent = value;
			}
		}
		
		public void SetElement(List<int> elements){
			// ジャンル属性情報表示
			if(view.genreElement != null){
				view.genreElement.SetElement(elements);
			}
				
			// ModelにもElements情報を持たせる
			if(gameQuestion != null){
				// The model keeps the same list instance that was passed in.
				gameQuestion.elements = elements;
			}
		}
		
		public void SetPanelBoost(int id){
			if(gameQuestion != null){
				gameQuestion.SetPanelSkill(id);
				if(view.boostIcon != null){
					// The icon is looked up from panelBoostType after SetPanelSkill(id) has run on
					// the model.
					view.boostIcon.spriteName = GameUIDefine.PanelBoostIconSpriteKey(gameQuestion.panelBoostType);
				}
			}
		}
		
		public void SetUsed(bool used){
			if(gameQuestion != null){
				gameQuestion.IsUsed = used;
			}
		}
		
		// Elements情報を取得
		public List<int> GetElement(){
			if(gameQuestion != null){
				return gameQuestion.elements;
			}
			// The fallback is a new list each call, so changes to it are not kept anywhere.
			return new List<int>();
		}
		
		#region playAction
		public void PlayChangeElement(List<int> elements){
			// The model changes at once, but the element band only redraws when the animation
			// completes, or at zero scale in the fallback.
			gameQuestion.elements = elements;
			if(view.twElementChange != null){
				view.twElementChange.PlayStartAnim();
				// AddTo ties the subscription to this object, so destroying the button disposes it
				// and the completion callback never runs.
				Observable.FromCoroutine(
					() => view.twElementChange.PlayTimer()
				).Subscribe(
				_ => {
					
				},
				() => {
					SetElement(gameQuestion.elements);
				}
				).AddTo(gameObject);
			}else{
				// Fallback: shrink over 0.2 s, apply the change while invisible, grow back over
				// 0.2 s, then destroy the second tween component when it finishes.
				TweenScale ts = TweenScale.Begin(this.gameObject, 0.2f, Vector3.zero);
				EventDelegate.Set(ts.onFinished, delegate() {
					SetElement(gameQuestion.elements);
					ts = TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
					EventDelegate.Set(ts.onFinished, delegate() {
						GameObject.Destroy(ts);
					});
				});
			}
		}
		
		public void PlayChangeQuestion(System.Action act){
			if(view.twQuestionChange != null){
				view.twQuestionChange.PlayStartAnim();
				Observable.FromCoroutine(
					() => view.twQuestionChange.PlayTimer()
				).Subscribe(
				_ => {
					
				},
				() => {
					act();
				}
				).AddTo(gameObject);
			}else{
				TweenScale ts = TweenScale.Begin(this.gameObject, 0.2f, Vector3.zero);
				EventDelegate.Set(ts.onFinished, delegate() {
					act();
					ts = TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
					EventDelegate.Set(ts.onFinished, delegate() {
						GameObject.Destroy(ts);
					});
				});
			}
		}
		
		public void PlayChangePanelBoost(int id){
			if(view.twBoostChange != null){
				view.twBoostChange.PlayStartAnim();
				Observable.FromCoroutine(
					() => view.twBoostChange.PlayTimer()
				).Subscribe(
				_ => {
					
				},
				() => {
					SetPanelBoost(id);
				}
				).AddTo(gameObject);
			}else{
				TweenScale ts = TweenScale.Begin(this.gameObject, 0.2f, Vector3.zero);
				EventDelegate.Set(ts.onFinished, delegate() {
					SetPanelBoost(id);
					ts = TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
					EventDelegate.Set(ts.onFinished, delegate() {
						GameObject.Destroy(ts);
					});
				});
			}
		}
		
		public void PlayAnswerSub(int val){
			if(view.answerSubNum != null){
				// The label gets 4 minus val, for example val 1 formats 3.
				view.answerSubNum.text = CustomString.Formats(Localization.Get("BattleQuiz_Btn1_Choice", true), 4-val);
			}
			if(view.twAnswerNum != null){
				view.twAnswerNum.PlayStartAnim();
			}
		}
		#endregion
		
		#region UI_View
		// Viewクラス
		[System.Serializable]
		public class View
		{
			public UISprite element;
			public UILabel rateLabel;
			public UILabel genreName;
			public GameObject button;
			public UISprite boostIcon;
			public BattleGenreElementButton genreElement;
			/// <summary>
			/// A null animation entry makes the matching Play method use the scale fallback, or for
			/// twAnswerNum skip the animation.
			/// </summary>
			public BattleUIAction.BattleAnimationData twElementChange;
			public BattleUIAction.BattleAnimationData twQuestionChange;
			public BattleUIAction.BattleAnimationData twBoostChange;
			public BattleUIAction.BattleAnimationData twAnswerNum;
			public UILabel answerSubNum;
		}
		#endregion
	}
}
