/*
 * Holds an enemy's action routine. action is a '*'-separated list of per-turn tables; each table
 * is a '|'-separated list of slots, and each slot holds '_'-separated alternative skill ids.
 * TurnTables splits the string once and caches the result. GetActionTable picks a table by turn
 * modulo the table count, and GetRandActions picks one alternative per slot. GetNextActionTurnNum
 * counts the turns to the next non-empty table, and GetAllActions collects every id regardless of
 * turn.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MasterEnemyRoutineModel : BaseModel
{
	[SerializeField]
	private int			_masterEnemyId;
	[SerializeField]
	private string		_action;
	[SerializeField]
	private ushort		_type;
	[SerializeField]
	private ushort		_hp;

	private List<string>	_turnTables;	// アクションテーブルを分析してターン毎に格納


	public MasterEnemyRoutineModel(object jsonString)
	{
		SetData(jsonString);
	}
	public MasterEnemyRoutineModel()
	{
	}

	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		_masterEnemyId				= json.GetInt("master_enemy_id");
		_action						= json.GetString("action");
		_type						= (ushort)json.GetInt("type");
		_hp							= (ushort)json.GetInt("hp");
	}

	public int masterEnemyId
	{
		get { return _masterEnemyId; }
	}

	private string action
	{
		get { return _action; }
	}

	public ushort type
	{
		get { return _type; }
	}

	// 変身条件
	public ushort hp
	{
		get { return _hp; }
	}


	/// <summary> ターン毎のアクションリスト </summary>
	public List<string> TurnTables
	{
		get {
			if ( _turnTables == null ) {
				_turnTables = new List<string>();

				// Example: "1|2**3*" splits into "1|2", "", "3" and a trailing "". The trailing
				// entry is dropped, leaving three turns with the middle one empty. _action is then
				// cleared, so only the cache remains.
				var tables = action.Split(new char[] { '*' }, System.StringSplitOptions.None);
				for ( var i = 0; i < tables.Length; ++i )
				{
					// 最後の行が空だったら追加しない
					if (i == tables.Length-1 && CustomString.IsNullOrEmpty(tables[i])) {
						continue;
					}
					_turnTables.Add(tables[i]);
				}
				_action = string.Empty;
			}
			return _turnTables;
		}
	}


	/// <summary> ターンから対応するアクションテーブル文字列取得 </summary>
	public string GetActionTable(int turn)
	{
		// この方法でランダムになる理由は、敵出現タイミングで毎回ターンを設定していない為（モンスターごとにターン数が違うから）
		// 原因はハードな作り込みミスだが、ちょっと直すのは危うすぎて手が出ない。
		var index = turn % TurnTables.Count;
		// Example: turn 5 with three tables gives index 2. An empty table list makes the modulo
		// throw DivideByZeroException.
		return TurnTables[index];
	}

	/// <summary> ターンから次のアクションターンまでの経過ターン数を取得 </summary>
	public int GetNextActionTurnNum(int turn)
	{
		var num   = TurnTables.Count;
		// result counts each empty table passed before a non-empty one, and a non-empty table at
		// start returns 0. Example: tables "3", "", "" with turn 1 start at index 1 and pass two
		// empty tables. The second loop then finds index 0 at once, so 2 is returned.
		var start = turn % num;

		var isAct = false;
		var result = 0;

		for ( var i = start; i < num; ++result, ++i )
		{
			var table = TurnTables [i];
			if (CustomString.IsNullOrEmpty(table)) {
				continue;
			}
			isAct = true;
			break;
		}

		// start以降が全部行動なしだった場合、今度は最初から調べて次回行動までのターン数を計算する.
		if (!isAct) {
			for ( var i = 0; i < num; ++result, ++i ) {
				var table = TurnTables [i];
				if (CustomString.IsNullOrEmpty(table)) {
					continue;
				}
				isAct = true;
				break;
			}
		}

		return result;
	}

    /// <summary> 行動リスト </summary>
	public List<int> GetRandActions(int turn, GameBattleUnit unit)
    {
		// モンスターデータ作成時ミスなので、ターンを0始まりにする
		turn--;

        var list = new List<int>();
        if (type == 1)
        {
            // Type 1 routines always use table 0, whatever the turn.
            turn = 0; // HP条件の場合はテーブル常に最初を適用
        }

        // 存在するスキル群を取得.
		var action  = GetActionTable(turn);
		if (!CustomString.IsNullOrEmpty(action)) {
			var lines = action.Split('|');

			foreach ( var s in lines )
			{
				// Example: slot "10_11" yields 10 or 11 at random. The unit's randomAct stream is
				// used when a unit is given, and UnityEngine.Random otherwise. A slot without '_'
				// always yields its single id.
				var spl = s.Split('_');

				var index = 0;
				if (spl.Length > 1) {
					if (unit != null) {
						index = unit.randomAct.NextInt32(0, spl.Length);
					} else {
						index = Random.Range(0, spl.Length);
					}
				}

	            var d = spl[index];
	            var num = -1;
	            // Entries that are not integers, including empty ones, are logged and left out, so
	            // the list can be shorter than the slot count.
	            if (int.TryParse(d, out num))
	            {
					list.Add(num);
	            }
	            else
	            {
					Debug.Log(CustomString.Formats("MasterEnemyRoutineModel({0}) NO_DATA", masterEnemyId));
	            }
			}
		}

        return list;
	}

	// ターン関係なく、このインスタンスの全てのスキル情報(重複含む)を返す
	public List<int> GetAllActions()
	{
		var actions = new List<int>();
		foreach ( var table in TurnTables ) {
			if (!CustomString.IsNullOrEmpty(table)) {
				var lines = table.Split('|');
				
				foreach ( var s in lines )
				{
					var spl = s.Split('_');
					// Unlike GetRandActions, this collects every alternative of every slot.
					foreach ( var ss in spl )
					{
						var sk = -1;
						if (int.TryParse(ss, out sk)) {
							actions.Add(sk);
						} else {
							Debug.Log(CustomString.Formats("enemy_id({0}) NO_DATA {1}", 
							                               masterEnemyId, ss));
						}
					}
				}
			}
		}
		actions = CustomList.RemoveDistinct(actions);
		return actions;
		
	}
}
