/*
 * Lists every answered question after a battle as buttons in a scrolling grid. Create stores the
 * list and defers UpdateUI to OnStartAct. UpdateUI hides the grid and starts a coroutine that adds
 * one button per frame. ActionOpenWindow shows the grid again, so the list is hidden while the
 * window opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘後の回答詳細(リザルトで表示)
/// </summary>
public class UIDungeonResultAnswerWindow : CommonWindowAction {
	
	[System.Serializable]
	public class View
	{
		public UIGrid grid;
		public UIPanel panel;
		public UIPanel scrollPanel;
	}
	
	[SerializeField] View view;

	private List<GameBattleAnswerManager.GameBattleAnswerData> list;

	/// <summary>
	/// ファクトリー.
	/// </summary>
	public static UIDungeonResultAnswerWindow Create(GameObject parent,List<GameBattleAnswerManager.GameBattleAnswerData> list){
		int newDepth = 1000;
		const string PREFAB_NAME = "UI/Dungeon/DungeonResultAnswerWindow";
		
		// The panels get depth 1000, below the detail window's 2000, which opens on top of this
		// list.
		GameObject obj = GameView.CreateObject (PREFAB_NAME, parent,newDepth);
		
		UIDungeonResultAnswerWindow act = CustomGameObject.AddComponentSafe<UIDungeonResultAnswerWindow> (obj);
		
		GameView.SetUIPanelDepthAll (obj, newDepth);
		
		act.list = list;

		act.OnStartAct.AddListener (() => { 
			
			act.Init();
			
			act.UpdateUI();
		});
		
		act.PlayWindow ();
		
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
	public void UpdateUI(){

		view.grid.gameObject.SetActive (false);

		SetAnswerList ();
		
		//	止まってるので復帰
		SingleMode ();
	}

	/// <summary>
	/// Answerの作成セット.
	/// </summary>
	void SetAnswerList(){
		StartCoroutine (CorAddAnswerList ());
	}
	
	/// <summary>
	/// Answerの作成セットコルーチン.
	/// </summary>
	IEnumerator CorAddAnswerList(){
		
		var scrollView = view.scrollPanel.GetComponent<UIScrollView>();
		foreach(var data in list){
			// Each added button triggers a grid re-layout and a scroll reset, so the list stays in
			// place while it grows one entry per frame.
			DungeonResultAnswerButton.Create (view.grid.gameObject, data);
			
			view.grid.Reposition ();
			
			scrollView.ResetPosition();
			
			yield return null;
		}
	}

	/// <summary>
	/// オープンの時のアニメーション訂正
	/// </summary>
	public override void ActionOpenWindow(){
		view.grid.gameObject.SetActive (true);
	}
}
