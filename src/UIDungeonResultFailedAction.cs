/*
 * Sets up the dungeon result screen after a failed run. StartInit reads the data pack left by the
 * previous scene, which gives the result type, tips and dungeon model. It then fills the names,
 * the answer counts and the background, and wires the next, retry and answer-list buttons. The
 * next button stays hidden until Play shows it after a short delay. NextAction then routes back
 * through DungeonController.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ダンジョンリザルト画面（失敗時）.
/// </summary>
public class UIDungeonResultFailedAction : CommonUIAction {

	/// <summary>
	/// モード
	/// 0:失敗
	/// 2:時間切れ
	/// 3:1問ミス
	/// </summary>
	int resultType;

	object tips;

	[System.Serializable]
	public class DungeonResultView
	{
		public GameObject button;
		public UIButton retryButton;
		public UIButton answerListBtn;
		public UILabel dungeonName;
		public UILabel questName;
	}

	[System.Serializable]
	public class View1
	{
		public List<UILabel> answerCountList;
	}

	[SerializeField]
	View1 view1;

	[SerializeField]
	DungeonResultView view = new DungeonResultView();

	MasterDungeonModel dungeonModel;

	protected override void Awake()
	{
		// ミッション達成演出をOFF
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}

	protected override void StartInit()
	{
		base.StartInit();

		// If the previous scene left no pack, dungeonModel stays null, so the names and background
		// are skipped.
		var data = Transition.SceneLoader.PreviousSceneData as DungeonResultAction.DungeonResultSceneDataPack;
		if (data != null)
		{
			resultType = data.ResultType;
			tips = data.Tips;
			var dungeonResult = new DungeonResultModel(data.ApiResult);
			dungeonModel = dungeonResult.GetJsonToUserDungeon();
		}

        if (dungeonModel != null)
		{
			if (view.dungeonName != null) view.dungeonName.text = dungeonModel.MasterWorld.name;
			if (view.questName != null) view.questName.text = dungeonModel.name;
		}

		//	結果画面
		SetView1();

		//	背景アップデート
		UpdateBg();
		//	ボタン
		if (view.button != null)
		{
			GameView.UpdateButtonAction(view.button, NextAction);
			view.button.SetActive(false);
		}
		//	リトライするボタン
		if (view.retryButton != null)
		{
			GameCore.instance.LoadC<DungeonController>().SetRetry(view.retryButton, false, dungeonModel);
		}
		//	挑戦した問題一覧のボタン
		GameCore.instance.LoadC<DungeonController>().SetAnswerList(view.answerListBtn, false);

		var label = view.button.GetComponentInChildren<UILabel>();
		if (label)
		{
			// 日本語化において飛び過ぎるため抑制
			label.spacingX = 0;
		}
		label = view.retryButton.GetComponentInChildren<UILabel>();
		if (label)
		{
			// 日本語化において飛び過ぎるため抑制
			label.spacingX = 0;
		}
		label = view.answerListBtn.GetComponentInChildren<UILabel>();
		if (label)
		{
			// 日本語化において飛び過ぎるため抑制
			label.spacingX = 0;
		}
	}

	/// <summary>
	/// 次へのアクション
	/// </summary>
	public void NextAction()
	{
		// Result type 4 first shows the tips window and routes after it closes. If creating that
		// window throws, the route runs directly so the player is not stuck.
		if (resultType == 4) {
			try {
				InfoTipsWindowAction.Create (GameCore.instance.Main, 1000, tips, () => {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route(dungeonModel));
				});
				GameCore.instance.ActiveClick (true);
			} catch {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route(dungeonModel));
			}
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route(dungeonModel));
		}
	}


	public void Play()
	{
		StartCoroutine(ButtonShow(0.1f));
	}

	/// <summary>
	/// 一定時間後にボタンをオン
	/// </summary>
	/// <returns>The show.</returns>
	/// <param name="time">Time.</param>
	System.Collections.IEnumerator ButtonShow(float time){
		yield return new WaitForSeconds (time);
		// Shows the buttons hidden by StartInit after the given delay. Play passes 0.1 seconds.
		view.button.SetActive (true);
		if(view.retryButton != null) view.retryButton.gameObject.SetActive(true);
		if(view.answerListBtn != null) view.answerListBtn.gameObject.SetActive(true);
	}

	public void UpdateBg()
	{
		if (dungeonModel != null && BgSprite != null)
		{
			BgSprite.atlas = dungeonModel.BgAtlas;
			BgSprite.spriteName = GameUIDefine.BgSpriteKey();
		}
	}

	private void SetView1()
	{
		var data = GameBattle.AnswerManger.CalcAnswerCountList();
		var i = 0;
		foreach (var obj in view1.answerCountList)
		{
			// A null label is skipped without advancing i, so the counts fill only the labels that
			// exist, in order.
			if (obj == null) continue;
			obj.text = data[i].ToString();
			i++;
		}
	}
}
