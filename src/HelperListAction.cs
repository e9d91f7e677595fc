/*
 * Lists helper units for one dungeon so the player can pick one before the confirm screen. The
 * dungeon id comes from the previous scene's value pack, and the dungeon model is looked up on
 * first use. A helper button stores its list index in SelectHelper; the no-helper button stores
 * HELPER.NONE; both then open the dungeon confirm screen. The header back action depends on the
 * world type, and a coroutine adds one button per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヘルパー選択画面
/// </summary>
public class HelperListAction : CommonUIAction {
	[SerializeField]
	private WorldListView _view;
	[Serializable]
	public class HelperView
	{
		//ヘルパー選択しない
		public UIButton noHelperBtn;
	}
	[SerializeField]
	private HelperView helperView;
	
	private int masterDungeonId;
	private MasterDungeonModel _dungeon;
	protected MasterDungeonModel dungeon { get {
			// A null lookup result is not cached, so the lookup repeats on later reads.
			if (_dungeon == null) { _dungeon = MasterDungeonModels.Instance.FindId(masterDungeonId); }
			return _dungeon; }
	}
	/// <summary>
	/// Stays NORMAL unless the dungeon's world gives a type. It chooses where the back button goes.
	/// </summary>
	private int worldType = MasterWorldModel.DefineType.NORMAL;
	
	protected override void StartInit()
	{
		base.StartInit();
		
		//前のシーンから情報取得
		var prevData = Transition.SceneLoader.PreviousSceneData as Transition.ValueSceneDataPack;
		if (prevData != null) {
			masterDungeonId = prevData.Value;
		}

		UpdateUI();
		
		if (dungeon != null)
		{
			MasterWorldModel world = dungeon.MasterWorld;
			if (world != null)
			{
				worldType = world.type;
			}
		}
		
		onHeaderBacked = () => {
			// TOWER returns to the tower list and REVIEW to the review world. Any other type
			// reopens the dungeon list of the dungeon's own world.
			if (worldType == MasterWorldModel.DefineType.TOWER)
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonTower());
			}
			else if (worldType == MasterWorldModel.DefineType.REVIEW)
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().ReviewWorld());
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Dungeon(dungeon.MasterWorld));
			}
		};
		
		if (helperView.noHelperBtn != null) {
			GameView.UpdateButtonAction(helperView.noHelperBtn.gameObject, () =>
			{
				HelperUnitModels.Instance.SelectHelper = (int)BaseGameBattleSession.HELPER.NONE;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonConfirm( dungeon.id ));
			});
		}
	}
	
	public void UpdateUI()
	{
		StartCoroutine(CorCreateList());
	}
	
	private IEnumerator CorCreateList()
	{
		// Waits one frame before building.
		yield return null;
		
		var dungeonInfo = dungeon;
		// Only an explicit helper-disabled flag stops the list; a missing dungeon still lists
		// every helper.
		if (dungeonInfo != null && dungeonInfo.IsEnableHelper == false)
		{
			yield break;
		}
		
		for (int i = 0; i < HelperUnitModels.Instance.GetHelpers().Count; ++i) {
			GameUnitModel unit = CustomList.GetAt(HelperUnitModels.Instance.GetHelpers(), i);
			var act = HelperButtonAction.Create(_view._scrollObjects, unit);
			if (act.Button != null)
			{
				// Copies i so that each closure keeps its own index; the third button stores 2.
				var index = i;
				GameView.UpdateButtonAction( act.Button, () =>
				{
					HelperUnitModels.Instance.SelectHelper = index;
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonConfirm(dungeonInfo.id));
				} );
			}
			
			//先頭のみ
			if (i == 0) {
				// Only the first button resets the scroll and hands its object to the quest
				// tutorial.
				if (_view._scrollView != null) {
					_view._scrollView.ResetPosition();
				}
				//チュートリアル(ヘルパー選択)
				if( UserModel.myUser.tutorialPoint == TutorialType.Quest ){
					GameCore.instance.StartCoroutine( GameCore.instance.LoadC<TutorialController>().TutorialQuestHelper( act.gameObject ) );
				}
			}
			if (_view._grid != null) {
				_view._grid.Reposition();
			}
			// Adds one button per frame.
			yield return null;
		}
	}
	
	public override string GetTitleName() {
		return Localization.Get ("HelperList_Header_Title");
	}

	public override int GetFooterType() {
		return FooterType.Quest;
	}
}
