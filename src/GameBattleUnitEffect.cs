/*
 * Holds a battle unit's status effects as GameBattleEffectModel entries that look up their master
 * data by id. Lookups by type and effect find entries or sum their values as percents. Add puts
 * each effect both in the saved list and in a temporary list that ShowEffectName reads and empties
 * for display. CheckBattleTurnEnd counts timed effects down. Only effectList goes through
 * JsonUtility in ToJson and SetJson.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// バトルステータス
/// </summary>
[System.Serializable]
public class GameBattleUnitEffect {

	[SerializeField]
	List<GameBattleEffectModel> effectList = new List<GameBattleEffectModel>();

	/// <summary>
	/// Private and not marked SerializeField, so JSON saves skip it; it holds effects added since
	/// the last ShowEffectName.
	/// </summary>
	List<GameBattleEffectModel> tempEffectList = new List<GameBattleEffectModel>();
	public List<GameBattleEffectModel> EffectList {
		get {
			return effectList;
		}
	}


	public void AllClear() {
		EffectList.Clear ();
		tempEffectList.Clear ();
	}

	/// <summary>
	/// 効果追加
	/// </summary>
	/// <param name="effect">Add effect.</param>
	public void Add(MasterEffectStatusModel effect,bool show) {
		var e1 = new GameBattleEffectModel ();
		e1.effectStatusId = effect.id;
		e1.turn = effect.turn;
		effectList.Add (e1);
		tempEffectList.Add (e1);
	}

	/// <summary>
	/// 効果を取得
	/// </summary>
	/// <param name="effect">Effect.</param>
	public GameBattleEffectModel GetEffect(int type,int effect) {
		// Returns only the first match, even when several entries share the type and effect.
		return effectList.Find (x => x.Type == type && x.Effect == effect);
	}
	/// <summary>
	/// 効果を取得
	/// </summary>
	/// <param name="effect">Effect.</param>
	public List<GameBattleEffectModel> GetEffectList(int type,int effect) {
		return effectList.FindAll (x => x.Type == type && x.Effect == effect);
	}

	/// <summary>
	/// 見える効果
	/// </summary>
	/// <returns>The show effect.</returns>
	public List<GameBattleEffectModel> GetShowEffect() {
		// Returns null rather than an empty list when there are no effects.
		if (CustomList.IsEmpty (EffectList))
			return null;
		return EffectList.FindAll (x => x.IsIcon);
	}

	/// <summary>
	/// 効果値のパーセント
	/// </summary>
	public int GetValue(int type,int effect) {
		var per = 0;
		var list = GetEffectList (type,effect);
		foreach (var item in list) {
			per += item.Value;
		}
		return per;
	}
	/// <summary>
	/// 効果値のパーセント
	/// </summary>
	public float GetValueRate(int type,int effect) {
		// Converts the summed percents to a fraction: entries of 20 and 30 give 0.5.
		return GetValue(type,effect) / 100f;
	}

	/// <summary>
	/// チェック
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="effect">Effected.</param>
	public bool CheckEffect(int type,int effect) {
		if (CustomList.IsEmpty (EffectList))
			return false;
		var list = GetEffectList (type,effect);
		return !CustomList.IsEmpty (list);
	}
	/// <summary>
	/// ターンエンドでターンチェック
	/// </summary>
	public void CheckBattleTurnEnd() {
		// Effects with turn 0 or less never expire; a turn of 1 is removed, and 3 becomes 2.
		// Looping over the FindAll copy allows removal from EffectList during the loop.
		var turns = EffectList.FindAll (x => x.turn > 0);
		foreach (var item in turns) {
			if (item.turn - 1 < 1) {
				EffectList.Remove (item);
			} else {
				item.turn--;
			}
		}
	}
	/// <summary>
	/// 見せる効果のエフェクト名
	/// </summary>
	/// <returns>The effect name.</returns>
	public string ShowEffectName() {
		string result = string.Empty;
		List<string> listText = new List<string> ();
		foreach (var item in tempEffectList) {
			listText.Add (item.DisplayName);
		}
		listText = CustomList.RemoveDistinct (listText);
		result = String.Join("\n", listText.ToArray());
		// Emptying the list makes each added effect appear in only one call.
		tempEffectList.Clear ();
		return result;
	}

	/// <summary>
	/// セーブデータ
	/// </summary>
	public string ToJson {
		get {
			return JsonUtility.ToJson (this);
		}
	}
	/// <summary>
	/// ロードデータ
	/// </summary>
	public void SetJson(string json) {
		if (CustomString.IsNullOrEmpty (json))
			return;
		// Only effectList is taken from the loaded data; null or empty JSON keeps the current
		// effects.
		var data = JsonUtility.FromJson<GameBattleUnitEffect> (json);
		effectList = data.EffectList;
	}

	/// <summary>
	/// 選択肢以前のセーブからひっぱる
	/// </summary>
	public void SetOldData(List<Dictionary<int,int>> list) {
		// Old save entries keep the status id under key 1 and the turns under key 3, and are
		// appended to the current list.
		foreach (var item in list) {
			var w1 = new GameBattleEffectModel ();
			w1.effectStatusId = item [1];
			w1.turn = item [3];
			effectList.Add (w1);
		}
	}
}
