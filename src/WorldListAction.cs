/*
 * The world selection screen for one world type. The type is NORMAL unless the previous scene's
 * WorldListSceneDataPack gives another, and NORMAL_EX also sets a separate title. Open worlds of
 * that type are kept only if IsOpen, sorted by descending priority and cached. They then become
 * one WorldButtonAction per frame, each draggable with the scroll view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界選択画面
/// </summary>
public class WorldListAction : CommonUIAction {
	
	/// <summary>
	/// 世界選択画面画面のシーン
	/// </summary>
	public class WorldListSceneDataPack : Transition.SceneDataPack {
		private readonly string _prevGameScenes;
		/// <summary>
		/// Records the active scene's name when it is built, so it must be created while the scene
		/// to return to is active.
		/// </summary>
		public WorldListSceneDataPack(int t)
		{
			_prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			Type = t;
		}
		public int Type {get; set;}
		
		public override string PreviousGameScene {get {return _prevGameScenes;}}
		/// <summary>
		/// Lists no additive scenes.
		/// </summary>
		public override string[] PreviousAdditiveScene {get {return null;}}
	}
	
	[SerializeField]
	private WorldListView _view;

	private List<MasterWorldModel> _opens;
	private List<MasterWorldModel> opens
	{
		get
		{
			if (_opens == null) {
				_opens = MasterWorldModels.Instance.GetOpenWorldList( worldType );
				// Keeps only worlds whose IsOpen is true.
				_opens = _opens.FindAll(
					x => {
						return x.IsOpen;
					}
				);
				_opens.Sort(
					(MasterWorldModel x, MasterWorldModel y) => {
						// Sorts by descending priority: 7 comes before 3.
						return (y.priority - x.priority);
					}
				);
			}
			return _opens; 
		} 
	}
	/// <summary>
	/// 現在選択している世界のタイプ
	/// </summary>
	private int worldType = MasterWorldModel.DefineType.NORMAL;

	protected override void StartInit()
	{
		base.StartInit();
		
		//初期化
		var sceneDate = (Transition.SceneLoader.PreviousSceneData as WorldListSceneDataPack);
		
		//前のシーンから情報取得
		if(sceneDate != null){
			worldType = sceneDate.Type;
		}
		UpdateUI();
		
		// NORMAL_EX replaces the title with the Ex text.
		if (worldType == MasterWorldModel.DefineType.NORMAL_EX){
			SettingTitle(Localization.Get("WorldList_Header_Title_Ex"));
		}
		
	}
	
	/// <summary>
	/// 画面情報更新
	/// </summary>
	private void UpdateUI() {
		UpdateListUI();
		if(_view._worldModeShow != null)
			_view._worldModeShow.Init();
		SettingScroll();
	}
	
	/// <summary>
	/// リスト情報更新
	/// </summary>
	private void UpdateListUI() {
		StartCoroutine(CorCreateList());
	}

	private IEnumerator CorCreateList()
	{
		yield return null;
		var parent = _view._scrollObjects;
		var isOnce = false;
		
		foreach (var world in opens) {
			GameObject obj = WorldButtonAction.Create(parent, world);
			// Lets dragging on a button scroll the list.
			obj.AddComponentSafe<UIDragScrollView>();
			if (!isOnce) { 
				if (_view._scrollView != null) { 
					_view._scrollView.ResetPosition();  
				}
				//チュートリアル(作戦選択)
				if( UserModel.myUser.tutorialPoint == TutorialType.Quest ){
					// Only for the first button, during the quest tutorial.
					GameCore.instance.StartCoroutine( GameCore.instance.LoadC<TutorialController>().TutorialQuestWorld( obj ) );
				}
				isOnce = true; 
			}
			if (_view._grid != null) { 
				_view._grid.Reposition(); 
			}
			yield return null;
		}
	}
	
	void UpdateBg() {
	}
	
	public override string GetTitleName() {
		return Localization.Get ("WorldList_Header_Title");
	}

	public override int GetFooterType() {
		return FooterType.Quest;
	}
}
