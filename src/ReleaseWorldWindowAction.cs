/*
 * Walks the player through what a first clear unlocked, one page per unlock. CheckReleaseList
 * builds two parallel lists: a text for each newly opened dungeon, and, if the player level
 * changed, for worlds, the guild and the arena opened at the new level; plus a ReleaseType code
 * for each entry. Create returns null and shows nothing when clearData is null or nothing was
 * unlocked. Otherwise the start event calls Init with the lists and then UpdateUI for page 0.
 * ActionNG, bound to the NG button, moves to the next page or destroys the window after the last
 * one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ReleaseWorldWindowAction : CommonWindowAction {

	/// <summary>
	/// These codes are used as indexes into objList by SetShowRelaseObj, so their order must match
	/// the order of the objects in objList. CheckReleaseList produces only Normal, Event, Tower,
	/// Arena, Guild and Ex.
	/// </summary>
	public class ReleaseType{
		public const int Normal = 0;	//通常
		public const int Event = 1;		//コエクエ
		public const int Tower = 2;		//天魔
		public const int Arena = 3;		//アリーナ
		public const int Guild = 4;		//ギルド
		public const int Raid = 5;		//EX
		public const int Multi = 6;		//マルチ
		public const int Ex = 7;		//EX2
	}

	/// <summary>
	/// Current page, starting at 0; entry index of details and of releaseList describe the same
	/// unlock.
	/// </summary>
	protected int index;
	protected List<string> details = new List<string>();
	protected List<int> releaseList = new List<int>();
	[SerializeField]
	private UILabel detailLabel = null;
	[SerializeField]
	private List<GameObject> objList = null;

	public static GameObject Create(GameObject parent, int depth, FirstClearData clearData) {
		if (clearData == null) {
			return null;
		}
		var tuple = CheckReleaseList (clearData.clearDungeonId, clearData.prevUserLv);
		if (CustomList.IsEmpty (tuple.Item1)) {
			return null;
		}
		GameObject gameObject = GameView.CreateObject("UI/World/WorldReleaseWindow", parent, depth);
		var act = CustomGameObject.AddComponentSafe<ReleaseWorldWindowAction>(gameObject);
		// The main panel is placed one above the requested depth.
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.OnStartAct.AddListener (()=>{
			act.Init(tuple.Item1,tuple.Item2);
			act.UpdateUI();
		});
		act.PlayWindow();
		SoundManager.Instance.PlaySE(SoundManager.SEID.STORY_NEXT_LINE,false);
		return gameObject;
	}

	/// <summary>
	/// Item1 holds the page texts and Item2 the matching ReleaseType codes, always of equal length.
	/// </summary>
	private static UniRx.Tuple<List<string>,List<int>> CheckReleaseList(int dungeonId, int prevUserLv){

		var nowMasterDungeon = MasterDungeonModels.Instance.FindId (dungeonId);
		var openList = MasterDungeonModels.Instance.FindAll (x => x.conditionId == dungeonId);
		List<string> temp = new List<string> ();
		List<int> idList = new List<int> ();
		foreach (var item in openList) {
			var text = string.Empty;
			// The world-name line is added only when the unlocked dungeon lies in another world
			// than the cleared one, or the cleared dungeon is not found; clearing in world A and
			// opening a dungeon in world B gives a world B line followed by the dungeon line.
			if (nowMasterDungeon == null || nowMasterDungeon.masterWorldId != item.masterWorldId) {
				text += CustomString.Formats (Localization.Get("WorldReleaseWindow_Window_Detail_1"), item.MasterWorld.name);
			}
			text += CustomString.Formats (Localization.Get("WorldReleaseWindow_Window_Detail_2"), item.name);
			temp.Add (text);
			// TOWER is checked first, then SPECIAL, then NORMAL_EX; a world matching none of them
			// is shown as Normal.
			if(item.MasterWorld.IsType(MasterWorldModel.DefineType.TOWER)){
				idList.Add (ReleaseType.Tower);
			}else if(item.MasterWorld.IsType(MasterWorldModel.DefineType.SPECIAL)){
				idList.Add(ReleaseType.Event);
			}else if(item.MasterWorld.IsType(MasterWorldModel.DefineType.NORMAL_EX)){
				idList.Add (ReleaseType.Ex);
			}else{
				idList.Add(ReleaseType.Normal);
			}
		}
		// Level-based unlocks are skipped when prevUserLv is -1 or the level did not change.
		if (prevUserLv != -1 && prevUserLv != UserModel.myUser.level) {
			foreach (var item in MasterWorldModels.Instance.List()) {
				if (item.conditionType == MasterWorldModel.ConditionType.PLAYER_RANK
					|| item.conditionType == MasterWorldModel.ConditionType.PLAYER_RANK_SHOW) {
					// Only an exact match with the current level counts; going from level 4 to 6
					// in one clear lists worlds that open at 6 but not those that open at 5.
					if (item.conditionId == UserModel.myUser.level) {
						var text = string.Empty;
						text += CustomString.Formats (Localization.Get("WorldReleaseWindow_Window_Detail_3"), item.name);
						temp.Add (text);
						if(item.IsType(MasterWorldModel.DefineType.TOWER)){
							idList.Add(ReleaseType.Tower);
						}else if(item.IsType(MasterWorldModel.DefineType.SPECIAL)){
							idList.Add (ReleaseType.Event);
						}else{
							idList.Add(ReleaseType.Normal);
						}
					}
				}
			}

			if (MasterDefineModel.IsActiveGuild ()) {
				var isGuild = IsCheckOpenPlayerRank (MasterDefineModel.GetGuildOpenConditionType (), MasterDefineModel.GetGuildOpenConditionId (), prevUserLv, UserModel.myUser.level);
				if (isGuild) {
					var text = Localization.Get("WorldReleaseWindow_Window_Detail_Guild");
					temp.Add (text);
					idList.Add (ReleaseType.Guild);
				}
			}
			var isArena = IsCheckOpenPlayerRank (MasterDefineModel.GetArenaPlayConditionType (), MasterDefineModel.GetArenaPlayConditionId (), prevUserLv, UserModel.myUser.level);
			if(isArena){
				var text = Localization.Get("WorldReleaseWindow_Window_Detail_Arena");
				temp.Add (text);
				idList.Add (ReleaseType.Arena);
			}
		}
		return new UniRx.Tuple<List<string>, List<int>> (temp, idList);
	}

	public bool isWindow{
		get{ 
			return details.Count > 0;
		}
	}

	/// <summary>
	/// The lists are stored by reference after base.Init and SingleMode, and UpdateUI must run
	/// afterwards to show them.
	/// </summary>
	public void Init(List<string> detail, List<int> idList){
		base.Init ();
		SingleMode();

		this.details = detail;
		this.releaseList = idList;
	}

	/// <summary>
	/// True only for player-rank condition types when the level changed and value equals the new
	/// level, with the same exact-match rule as the world loop.
	/// </summary>
	private static bool IsCheckOpenPlayerRank(int type, int value, int pLv, int nowLv){
		var result = false;
		if(type == MasterWorldModel.ConditionType.PLAYER_RANK || type == MasterWorldModel.ConditionType.PLAYER_RANK_SHOW){
			if(pLv != -1 && pLv != nowLv && value == nowLv){
				result = true;
			}
		}
		return result;
	}

	public void UpdateUI(){

		if (detailLabel != null) {
			detailLabel.text = CustomList.GetAt (details, index);
		}

		SetShowRelaseObj (CustomList.GetAt (releaseList, index));

		// The button reads NEXT while pages remain; with 3 pages, index 1 gives 3 > 2 (NEXT) and
		// index 2 gives CLOSE.
		if (details.Count > index + 1) {
			ButtonNgLabel.text = Localization.Get ("NEXT");
		} else {
			ButtonNgLabel.text = Localization.Get ("CLOSE");
		}
	}

	/// <summary>
	/// The base ActionNG is not called; after the last page the window is destroyed directly.
	/// </summary>
	public override void ActionNG(){
		index += 1;
		if (details.Count > index) {
			UpdateUI ();
		} else {
			Destroy (gameObject);
		}
	}

	public void SetShowRelaseObj(int type){
		// Null entries are skipped, then only the object at the code's index is shown.
		foreach(var item in objList){
			if(item == null ){
				continue;
			}
			item.SetActive (false);
		}
		var obj = CustomList.GetAt(objList, type );
		if(obj != null){
			obj.SetActive (true);
		}
		return;
	}

}
