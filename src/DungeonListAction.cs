/*
 * Shows the list of open dungeons for one world. The world arrives through a
 * DungeonListSceneDataPack left by the previous scene. StartInit reads it, sets the title and
 * starts a coroutine that creates one button per open dungeon, one per frame. The header back
 * action returns to the normal, night or event world screen depending on the world's type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Transition;
using UnityEngine.SceneManagement;

public class DungeonListAction : CommonUIAction {
	[SerializeField] private WorldListView _view; 
	
	private MasterWorldModel _masterWorld;
	private List<MasterDungeonModel> _opens;

	/// <summary>
	/// Records the active scene's name when constructed, so the pack must be built before the scene
	/// changes for back navigation to return there.
	/// </summary>
	public class DungeonListSceneDataPack : SceneDataPack
	{
		readonly string _prevGameScenes;
		
		public DungeonListSceneDataPack(MasterWorldModel world)
		{
			_prevGameScenes = SceneManager.GetActiveScene().name;
			MasterWorld = world;
		}
		
		public MasterWorldModel MasterWorld { get; set; }
		public override string PreviousGameScene { get { return _prevGameScenes; } }
		public override string[] PreviousAdditiveScene { get { return null; } }
	}
	
	MasterWorldModel masterWorld { get { return _masterWorld; } }
	/// <summary>
	/// The open dungeon list is fetched from the world on first read and cached for the life of
	/// this component.
	/// </summary>
	List<MasterDungeonModel> opens { 
		get { 
			if (_opens == null) {
				_opens = masterWorld.GetOpenDungeon ();
			}
			return _opens;
		} 
	}
	
	protected override void StartInit() {
		base.StartInit();
		
		// When the previous scene data is missing or of another type, the world stays null; the
		// title becomes empty and the list coroutine stops without creating buttons.
		var pack = SceneLoader.PreviousSceneData as DungeonListSceneDataPack;
		if(pack != null)
		{
			_masterWorld = pack.MasterWorld;
		}
		
		UpdateUI ();
		
		// NORMAL and NORMAL_EX worlds go back to their own screens; every other type goes back to
		// the event world screen.
		onHeaderBacked = delegate {
			if (masterWorld.IsType(MasterWorldModel.DefineType.NORMAL)) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController>().NormalWorld ());
			}
			else if(masterWorld.IsType(MasterWorldModel.DefineType.NORMAL_EX)) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController>().NormalExWorld ());
			}
			else {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController>().EventWorld ());
			}
		};

	}
	
	private void UpdateUI ()
	{
		SettingTitle (GetTitleName ());
		UpdateListUI ();
	}
	
	private void UpdateListUI ()
	{
		StartCoroutine (CorCreateList ());
	}

	private IEnumerator CorCreateList ()
	{
		// Waits one frame before building so the scene has finished starting.
		yield return null;
		if (masterWorld == null) {
			yield break;
		}
		var detailList = masterWorld.CampaignData;
		var apRate = InfoCampaignMultiModels.Instance.GetOpenCampaignValue (InfoCampaignMultiType.ApRate, masterWorld);
		GameObject parent = _view._scrollObjects;
		// Scroll reset and the tutorial hook run only after the first button, which is the one
		// handed to the tutorial.
		bool isOnce = false;
		foreach (MasterDungeonModel dungoen in opens) {
			var view = DungeonButtonAction.Create(parent, dungoen, apRate, detailList);
			
			if (!isOnce) {
				
				// 上にスクロールしてしまうため.
				if (_view._scrollView != null) {
					_view._scrollView.ResetPosition ();
				}
				
				if (UserModel.myUser.tutorialPoint == TutorialType.Quest) {
				// チュートリアル表示.
					GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController>().TutorialQuestDungeon (view));
				}
				isOnce = true;
			}
			
			if (_view._grid != null) {
				// Re-laying out the grid after each button keeps buttons positioned while they
				// appear one frame apart.
				_view._grid.Reposition();
			}
			yield return null;
		}
	}

	public override string GetTitleName() {
		if (masterWorld == null) {
			return string.Empty;
		}
		return masterWorld.name;
	}

	public override int GetFooterType ()
	{
		return FooterType.Quest;
	}
}
