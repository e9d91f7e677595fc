/*
 * Shows one quiz question from the result screen: its genre, correct rate, header, sentence and
 * answer choices. Each choice has text-to-speech and web-search buttons, the choices can switch to
 * their translations, and the question can be reported. Create builds the window and defers
 * filling it to OnStartAct, so Init runs before UpdateUI. UpdateUI sets the labels, the change and
 * report buttons, and then SetButtons fills the choices. ChangeBtnText and ActReportBtn run later
 * from button presses using the same data.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// 最終リザルトでの回答詳細
/// </summary>
public class UIDungeonResultAnswerDetailWindow : CommonWindowAction {
	[System.Serializable]
	public class View
	{
		public UILabel questionInfo;
		public UILabel questionHeader;
		public UILabel sentence;
		public UILabel genre;
		public UIButton changeBtn;
		public UIButton reportBtn;
	}
	[SerializeField] View view;

	/// <summary>
	/// 報告用ボタンを表示しない
	/// </summary>
	private bool isNotReport = false;

	/// <summary>
	/// 回答View一覧
	/// </summary>
	public List<AnswerView> answerViewList;

	/// <summary>
	/// 翻訳表示中かどうか
	/// </summary>
	private bool change = false;

	/// <summary>
	/// ファクトリー.
	/// </summary>
	public static UIDungeonResultAnswerDetailWindow Create(GameObject parent,QuestionDataModel data, bool isNotReport = false){
		// Every UIPanel in the prefab gets this depth so the window draws above the answer list,
		// which uses 1000.
		int newDepth = 2000;
		const string PREFAB_NAME = "UI/Dungeon/DungeonResultAnswerDetailWindow";
		
		GameObject go = GameView.CreateObject(PREFAB_NAME, parent);
		
		// Depthを一律で設定する
		GameView.SetUIPanelDepthAll(go, newDepth);
		
		UIDungeonResultAnswerDetailWindow act = CustomGameObject.AddComponentSafe<UIDungeonResultAnswerDetailWindow>(go);
		act.isNotReport = isNotReport;
		// The UI is filled only once the window's start action fires, after Init.
		act.OnStartAct.AddListener(() => { 
			act.Init();
			act.UpdateUI(data);
		});
		act.PlayWindow();
		return act;
	}

	protected override string ButtonTextNG {
		get {
			return string.Empty;
		}
	}

	/// <summary>
	/// UI更新.
	/// </summary>
	public void UpdateUI(QuestionDataModel data){
		//	ジャンルを当ててみる
		var str = string.Empty;
		// With null data, the genre, header and sentence stay empty and the rate shows "0.0%".
		var value = 0f;
		var header = string.Empty;
		var sentence = string.Empty;
		if (data != null)
		{
			var model = MasterQuestionCategoryModels.Instance.Find(x => x.id == data.genre);
			if (model != null)
			{
				str = model.name;
			}
			value = data.rightRate;
			header = data.HeaderText;
			sentence = data.sentence;
		}
		if (view.genre != null) view.genre.text = str;
		// One decimal place is kept, so a rate of 7.46 shows as "7.5%".
		if (view.questionInfo != null) view.questionInfo.text = string.Format("{0:0.0}%", value);
		if (view.questionHeader != null) view.questionHeader.text = CustomString.RemoveNewLine(header);
		if (view.sentence != null) view.sentence.text = sentence;
		if (view.changeBtn != null)
		{
			GameView.UpdateButtonAction(view.changeBtn.gameObject, () => { 
				ChangeBtnText(data);
			});
		}
		if (view.reportBtn != null)
		{
			if(isNotReport){
				view.reportBtn.isEnabled = false;
				
			}else{
				// An id already in the answer manager's report list starts disabled, so the same
				// question cannot be reported twice.
				view.reportBtn.isEnabled = !GameBattle.AnswerManger.IsReportId(data.id);
				
				GameView.UpdateButtonAction(view.reportBtn.gameObject, () => { 
					ActReportBtn(data);
				});
				//	リプレイ報告終了
				GameCore.instance.LoadC<Battle.QuizBattleController>().OnReportEnd.AsObservable()
					//	mono付きなるならDestroyと同時に止める
					.Subscribe(prev => {
					//	報告出来ないようにする
					view.reportBtn.isEnabled = false;
					//	報告したIDはここでまとめて保持しておく
					GameBattle.AnswerManger.ReportIdList.Add(data.id);
				}).AddTo(gameObject);
			}
		}
		SetButtons(data);
		SingleMode();
	}
	
	/// <summary>
	/// Answerセット.
	/// </summary>
	void SetButtons(QuestionDataModel data){
		if (data == null) return;

		List<string> choisesWork = data.choises;
		string answerWork = data.anser;
		int inCount = 0;
		foreach (AnswerView i in answerViewList) {
		
			// Choices are matched to views by position, so data.choises must have at least as many
			// entries as answerViewList.
			string tmp = choisesWork[inCount];
			i.text.text = tmp;

			// The correct choice plays every UIPlayTween on its rightTween object to mark it.
			if (answerWork == tmp) {

				var tweens = i.rightTween.GetComponents<UIPlayTween>();
				foreach (var tween in tweens)
				{
					tween.Play(true);
				}

			}

			//	音声を当てる
			if (i.voiceBtn != null)
			{
				// Speech uses the English form when a translation exists. The button is wired only
				// when the text passes IsAlphaNumbersSymbols, so otherwise it keeps its earlier
				// action.
				var en = data.Translate2En(tmp);
				if (en != null)
				{
					tmp = en;
				}
				if (TTSUtil.IsAlphaNumbersSymbols(tmp))
				{
					GameView.UpdateButtonAction(i.voiceBtn.gameObject,()=>{
						//	音声を当てる
						TTSUtil.PlayTTS(tmp);
					},(int)GameView.ButtonType.Navigation);
				}
			}
			
			//	ブラウザに飛ばす
			if (i.searchBtn != null)
			{
				// tmp is declared inside the loop, so each button's closure captures its own
				// choice. The translation here is repeated when the button is clicked.
				GameView.UpdateButtonAction(i.searchBtn.gameObject,()=>{
					//	日本語→英語に変更
					var en = data.Translate2En(tmp);
					if (en != null)
					{
						tmp = en;
					}
					WebViewWindowAction.CreateOnly(GameCore.instance.Main
					                               , Localization.Get("SearchGuildWindow_GuildNameSubmit_Label")
					                               , string.Format("https://ejje.weblio.jp/content/{0}",tmp)
					                               , 30000);
				});
			}
			

			++inCount;
		}
	}
	
	/// <summary>
	/// テキストの入れ替え
	/// </summary>
	private void ChangeBtnText(QuestionDataModel data){
		if (data == null) return;

		List<string> choisesWork = data.choises;
		int inCount = 0;
		// Each press flips the mode. When it is off, the original choices are restored. When it is
		// on, each choice is swapped for its translation if one exists.
		change = !change;
		foreach (AnswerView i in answerViewList) {
			
			//	英語⇔日本語の入れ替え（回答リストのみ）
			string tmp = choisesWork [inCount];
			if (change)
			{
				var zh = data.Translate (tmp);
				if (!CustomString.IsNullOrEmpty(zh))
				{
					tmp = zh;
				}
			}
			i.text.text = tmp;
			
			++inCount;
		}
	}
	
	/// <summary>
	/// 言葉を報告
	/// </summary>
	/// <param name="data">Data.</param>
	void ActReportBtn(QuestionDataModel data){
		
		if (data == null) return;
		
		// Asks for confirmation first. Only OK starts the report coroutine on GameCore, and NG
		// just closes the dialog.
		WarningAction.CreateOkAndNg(Localization.Get("Warning_QuizReportTitle"),Localization.Get("Warning_QuizReportDetail")
		                            ,()=>{
			
			//	報告の条件ないのだけど作ったロック
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleController>().QuestionReport(data));
		},()=>{
			//何もしない。入力画面に戻るのみ。
		},3000);
	}

	/// <summary>
	/// 回答View構造
	/// </summary>
	[System.Serializable]
	public class AnswerView
	{
		public UILabel text;
		public UIButton voiceBtn;
		public GameObject rightTween;
		public UIButton searchBtn;
	}
}
