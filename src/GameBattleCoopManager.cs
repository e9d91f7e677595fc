using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Battle;
using UniRx;

/// <summary>
/// コープ専用戦闘
/// </summary>
[System.Serializable]
public class GameBattleCoopManager {
	/// <summary>
	/// イベントモデルを取得
	/// </summary>
	/// <value>The master event.</value>
	public CoopMasterEventModel MasterEvent {
		get {
			if (masterEvent == null) {
				masterEvent = UserModel.myUser.CoopUserAction.CoopMasterEvent;
			}
			return masterEvent;
		}
	}

	CoopMasterEventModel masterEvent;


	[SerializeField]
	List<Dictionary<string ,int>> dicBattleDamage = new List<Dictionary<string,int>>();

	/// <summary>
	/// データ非同期でset
	/// </summary>
	public void InitStart(){
		dicBattleDamage = new List<Dictionary<string, int>> ();
		masterEvent = null;
		coopGameBattleModel = new CoopGameBattleModels ();
	}


	/// <summary>
	/// Gets the C JS on battle.
	/// </summary>
	/// <value>The coop game battle.</value>
	public CoopGameBattleModels CoopGameBattle {
		get {
			return coopGameBattleModel;
		}
	}
	CoopGameBattleModels coopGameBattleModel = new CoopGameBattleModels();




	/// <summary>
	/// ユーザーと敵にダメージをセットする
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="id">Identifier.</param>
	/// <param name="isEnemy">If set to <c>true</c> is enemy.</param>
	/// <param name="value">Value.</param>
	void SetBattleDamage(int type,int id,bool isEnemy,int value){
		if (!BaseGameBattle.isCoopBattle)
			return;
		var dic = new Dictionary<string , int>();
		dic.Add ("type", type);
		dic.Add ("id", id);
		dic.Add ("value", value);
		dicBattleDamage.Add (dic);
	}
	/// <summary>
	/// 敵にダメージをセットする
	/// </summary>
	public void SetBattleDamage(int id,int value) {
		SetBattleDamage (CoopUserRoomActionModel.TYPE_DAMAGE, id, true, value);
	}
	/// <summary>
	/// 攻撃ダメージデータをクリア
	/// </summary>
	public void ClearBattleDamage() {
		dicBattleDamage.Clear ();
	}
	/// <summary>
	/// ダメージリストのクローンを取得
	/// </summary>
	/// <returns>The battle damage.</returns>
	public List<Dictionary<string ,int>> CloneBattleDamage() {
		return new List<Dictionary<string, int>> (dicBattleDamage);
	}
	/// <summary>
	/// 送信用攻撃ダメージを作成
	/// </summary>
	/// <returns>The send battle damage data.</returns>
	public string CalcSendBattleDamageData() {
		if (CustomList.IsEmpty (dicBattleDamage))
			return string.Empty;
		// 同敵をまとめる
		Dictionary<string ,int> old = null;
		// The loop runs over a copy so entries can be removed from the live list while iterating.
		foreach (var damage in dicBattleDamage.ToArray()) {
			if (old == null) {
				old = damage;
			} else if (old ["type"] == damage["type"] && old ["id"] == damage["id"]) {
				// The merged total is written into the first entry's dictionary, so clones made
				// earlier share and see the changed value.
				old ["value"] += damage["value"];
				dicBattleDamage.Remove (damage);
			} else {
				old = damage;
			}
		}
		// 戦闘クラスから呼ぶ
		return GameCore.instance.LoadC<QuizBattleCoopController> ().DicToJsonStr (dicBattleDamage);
	}
	/// <summary>
	///	受信データ
	/// </summary>
	public List<Dictionary<string ,int>> DicBattleDamage {
		get {
			return dicBattleDamage;
		}
	}


	/// <summary>
	/// 敵のステータスを
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void ApplyEnemyStatus(bool isShow = true) {
		List<GameBattleEvent> list = new List<GameBattleEvent> ();
		foreach (var status in CoopGameBattle.EnemyDic) {
			var unit = BaseGameBattle.UnitManager.GetUnitByEnemies().Find (x => x.id == status.Key && x.IsEnemy == true);
			if (unit != null) {
				if (isShow) {
					// ダメージを与える
					var addDmg = unit.nowHp - status.Value.Item1;
					if (addDmg > 0) {
						unit.ExecuteDamageHp (addDmg,null,false);
						// Bit 128 is set in the result flags of damage events built from server
						// HP.
						var resultType = CustomInt.OnBit (0, 128);
						var eventAction = GameBattleEvent.EventActionForDamage (unit, null, addDmg, resultType, 1, unit.IsDead);
						list.Add (eventAction);
						// A quarter-second real-time pause follows each enemy's damage so hits
						// play one after another.
						list.Add (GameBattleEvent.EventWaitRealTime(0.25f));
					}
				} 
				else 
				{
					// Without showing, both max HP and current HP are taken straight from the
					// server values.
					var hp = status.Value.Item2;
					unit.hp = hp;
					unit.SetHp (status.Value.Item1);
					if (unit.reference != null)
						unit.reference.InitHp (hp, status.Value.Item1);
				}
			}
		}
		if (!CustomList.IsEmpty (list)) {
			BattleEventProcess bp = new BattleEventProcess (); 
			bp.ExecuteBattleEventAction (list);
		}
	}

	/// <summary>
	/// 時間切れか
	/// </summary>
	/// <returns><c>true</c> if this instance is time end; otherwise, <c>false</c>.</returns>
	public bool IsTimeEnd() {
		return UserModel.myUser.CoopUserAction.IsTimeEnd ();
	}


	/// <summary>
	/// セーブデータ
	/// </summary>
	public void Save() {
		SaveData2.SetClass<GameBattleCoopManager> ("coopData", this);
	}
}
