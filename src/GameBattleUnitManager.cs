/*
 * Keeps every battle unit, of either side, in one serialized list and answers filtered queries
 * over it. Each filter builds a new list with List.FindAll, so callers can trim or sort a result
 * without changing the stored list, while UnitList hands out the stored list itself. The random
 * pickers build on those filters and draw an index from a given unit's randomAct source, or from
 * UnityEngine.Random when no unit is passed. The list can be turned into JSON, and a separate
 * group of methods writes, reads and clears one helper unit record under the key "unit" through
 * UniSave.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// <para>バトル情報関連のデータ管理</para>
/// <para>敵味方不問。リストで情報を保持する</para>
/// </summary>
[Serializable]
public class GameBattleUnitManager
{
    /// <summary>
    /// ユニットリストを取得
    /// </summary>
    public List<GameBattleUnit> UnitList
    {
        // Returns the stored list itself, not a copy, so adding, removing or sorting through it
        // changes what every query here sees.
        get { return this.units; }
    }
    /// <summary>
    /// ユニット数
    /// </summary>
    public int UnitCount
    {
        get { return this.units.Count; }
    }
    /// <summary>
    /// クリアするよ
    /// </summary>
	public void Reset()
	{
		// Empties the list without touching the unit objects; cleared units are no longer found by
		// any query, picker or save.
		this.units.Clear();
	}
	/// <summary>
	/// ユニットを追加
	/// </summary>
	/// <param name="unit"></param>
	public void Add(GameBattleUnit unit)
    {
        // Neither null nor duplicates are checked: a unit added twice appears twice in every
        // filter result and can be drawn twice by the random pickers.
        this.units.Add(unit);
    }
    /// <summary>
    /// 生きているユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByAlive()
    {
		// Every GetUnitBy method returns a new list in stored order, and an empty list rather than
		// null when nothing matches.
		return this.units.FindAll(x => x.IsAlive);
	}
    /// <summary>
    /// 死んでいるユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByDead()
    {
		return this.units.FindAll(x => x.IsDead);
	}
    /// <summary>
    /// 味方と助っ人ユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByPlayersAndHelper()
    {
        // Tests only IsPlayer, whereas GetUnitByPlayers and GetUnitByHelpers each compare unitType
        // with a single TargetType value.
        return this.units.FindAll(x => x.IsPlayer);
    }
    /// <summary>
    /// 味方ユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByPlayers()
    {
        return this.units.FindAll(x => x.unitType == (int)BattleConst.TargetType.PLAYER);
    }
    /// <summary>
    /// 生きている味方ユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByAlivePlayers()
    {
		// The player variants here and below also test IsPlayer, not the unitType comparison used
		// by GetUnitByPlayers.
		return this.units.FindAll(x => (x.IsPlayer && x.IsAlive));
	}
    /// <summary>
    /// 死んでいる味方ユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByDeadPlayers()
    {
        return this.units.FindAll(x => (x.IsPlayer && x.IsDead));
    }
    /// <summary>
    /// 助っ人ユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByHelpers()
    {
        return this.units.FindAll(x => x.unitType == (int)BattleConst.TargetType.FRIEND);
    }
    /// <summary>
    /// 敵ユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByEnemies()
    {
        return this.units.FindAll(x => x.IsEnemy);
    }
    /// <summary>
    /// 生きている敵ユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByAliveEnemies()
    {
        return this.units.FindAll(x => (x.IsEnemy && x.IsAlive));
    }
    /// <summary>
    /// 死んでいる敵ユニットを取得
    /// </summary>
    /// <returns></returns>
    public List<GameBattleUnit> GetUnitByDeadEnemies()
    {
        return this.units.FindAll(x => (x.IsEnemy && x.IsDead));
    }
    /// <summary>
    /// タイミングが回ってきている味方ユニットリストを取得
    /// </summary>
    public List<GameBattleUnit> GetUnitByActionPlayers()
    {
		// A unit is listed only when all three flags hold, so a dead unit with IsAction set is
		// left out.
		return this.units.FindAll(x => (x.IsPlayer && x.IsAlive && x.IsAction));
	}
    /// <summary>
    /// タイミングが回ってきている敵ユニットリストを取得
    /// </summary>
    public List<GameBattleUnit> GetUnitByActionEnemies()
    {
		return this.units.FindAll(x => (x.IsEnemy && x.IsAlive && x.IsAction));
	}
    /// <summary>
    /// ランダムに選んだユニットを返す。
    /// </summary>
    /// <returns></returns>
    public GameBattleUnit GetRandUnit(bool isEnemy = true, GameBattleUnit unit = null)
    {
        // The isEnemy flag names the asking side: true draws from IsPlayer units, false from
        // enemies. Dead units are candidates here too.
        List<GameBattleUnit> units = isEnemy ? this.GetUnitByPlayersAndHelper() : this.GetUnitByEnemies();
        // An empty candidate list gives null instead of an out-of-range index.
        if (units.Count < 1) {
            return null;
        }
        if (unit != null) {
            // A passed unit's own randomAct stream decides the index, so the choice follows that
            // unit's random sequence rather than the global one.
            return units[unit.randomAct.NextInt32(0, units.Count)];
        }
        // UnityEngine.Random.Range with int arguments excludes the upper bound, giving an index
        // from 0 to Count - 1.
        return units[UnityEngine.Random.Range(0, units.Count)];
    }
    /// <summary>
    /// ランダムに選んだ生存ユニットを返す。
    /// </summary>
    public GameBattleUnit GetRandUnitForAlive(bool isEnemy = true, GameBattleUnit unit = null)
    {
        // Same side rule as GetRandUnit, but only living units qualify; GetTargetList falls back
        // to GetLastUnitForDead when this returns null.
        List<GameBattleUnit> units = isEnemy ? this.GetUnitByAlivePlayers() : this.GetUnitByAliveEnemies();
        if (units.Count < 1) {
            return null;
        }
        if (unit != null) {
            return units[unit.randomAct.NextInt32(0, units.Count)];
        }
        return units[UnityEngine.Random.Range(0, units.Count)];
    }
    /// <summary>
    /// ランダムに重複格納なしで生存ユニットを取得
    /// </summary>
    /// <param name="count">取得したい数</param>
    public List<GameBattleUnit> GetRandUnitForAlives(bool isEnemy = true, int count = 1, GameBattleUnit unit = null, bool isOnce = true)
    {
        List<GameBattleUnit> units = isEnemy ? this.GetUnitByAlivePlayers() : this.GetUnitByAliveEnemies();
        List<GameBattleUnit> targetUnits = new List<GameBattleUnit>();
        if (CustomList.IsEmpty(units)) {
            return targetUnits;
        }
        // The loop runs count times, so a count of 0 or below returns an empty list.
        for (int i = 0; i < count; i++) {
            if (CustomList.IsEmpty(units)) {
                break;
            }
            // Same random source rule as the single pickers: the passed unit's randomAct if given,
            // otherwise UnityEngine.Random.
            int r = unit != null ? unit.randomAct.NextInt32(0, units.Count) : UnityEngine.Random.Range(0, units.Count);
            GameBattleUnit targetUnit = units[r];
            targetUnits.Add(targetUnit);
            // With isOnce the pick is removed from the working copy so it cannot be drawn again.
            // Example: 3 living units, count 5, isOnce true gives 3 distinct units and the
            // emptiness check then ends the loop; with isOnce false it gives 5 picks that may
            // repeat.
            if (isOnce) {
                // Only the FindAll copy shrinks; the stored list keeps the unit.
                units.Remove(targetUnit);
            }
        }
        return targetUnits;
    }
    /// <summary>
    /// ランダムに選んだ死亡ユニットを返す。
    /// </summary>
    public GameBattleUnit GetRandUnitForDead(bool isEnemy = true, GameBattleUnit unit = null)
    {
        // Dead-unit counterpart of GetRandUnitForAlive, with the same side rule and null on an
        // empty side.
        List<GameBattleUnit> units = isEnemy ? this.GetUnitByDeadPlayers() : this.GetUnitByDeadEnemies();
        if (units.Count < 1) {
            return null;
        }
        if (unit != null) {
            return units[unit.randomAct.NextInt32(0, units.Count)];
        }
        return units[UnityEngine.Random.Range(0, units.Count)];
    }
    /// <summary>
    /// ランダムに重複格納なしで死亡ユニットを取得
    /// </summary>
    /// <param name="count">取得したい数</param>
    public List<GameBattleUnit> GetRandUnitForDeads(bool isEnemy = true, int count = 1, GameBattleUnit unit = null, bool isOnce = true)
	{
		// Mirrors GetRandUnitForAlives over dead units, with the same count, isOnce and empty-list
		// behaviour.
		List<GameBattleUnit> units = isEnemy ? this.GetUnitByDeadPlayers() : this.GetUnitByDeadEnemies();
        List<GameBattleUnit> targetUnits = new List<GameBattleUnit>();
        if (CustomList.IsEmpty(units)) {
            return targetUnits;
        }
        for (int i = 0; i < count; i++) {
            if (CustomList.IsEmpty(units)) {
                break;
            }
            int r = unit != null ? unit.randomAct.NextInt32(0, units.Count) : UnityEngine.Random.Range(0, units.Count);
            GameBattleUnit targetUnit = units[r];
            targetUnits.Add(targetUnit);
            if (isOnce) {
                units.Remove(targetUnit);
            }
        }
        return targetUnits;
    }
    /// <summary>
    /// 条件を無視してランダムに選んだ生存ユニットを返す。
    /// </summary>
    private GameBattleUnit GetRandAllUnitForAlive(GameBattleUnit unit = null)
    {
        // Ignores side and requires only IsAlive.
        List<GameBattleUnit> units = this.GetUnitByAlive();
        if (units.Count < 1) {
            return null;
        }
        if (unit != null) {
            return units[unit.randomAct.NextInt32(0, units.Count)];
        }
        return units[UnityEngine.Random.Range(0, units.Count)];
    }
    /// <summary>
    /// <para>倒された数が一番多い敵か味方を取得する</para>
    /// <para>isEnemy:trueが敵。falseが味方</para>
    /// </summary>
    public GameBattleUnit GetLastUnitForDead(bool isEnemy)
    {
        List<GameBattleUnit> units = null;
        // Here isEnemy names the side returned directly: true lists enemies, false lists IsPlayer
        // units, the reverse of the random pickers' sense.
        if (isEnemy) {
			units = this.GetUnitByEnemies();
		} else {
			units = this.GetUnitByPlayersAndHelper();
		}
		if (CustomList.IsEmpty(units)) {
			return null;
        }   
        // Sorts the copy by deadNum, highest first: deadNum values 1, 4, 2 become 4, 2, 1 and the
        // unit with 4 is returned. Living and dead units both compete, and List.Sort is not
        // stable, so among equal deadNum values the winner is not fixed.
        units.Sort((x, y) => y.deadNum - x.deadNum);
        return units[0];
    }

    public List<string> GenerateSave()
    {
        List<string> _saveDatas = new List<string>();
        // One JSON string per unit, in stored order, each from the unit's own GenerateJsonString.
        foreach (var _unit in units) {
            _saveDatas.Add(_unit.GenerateJsonString());
        }
        return _saveDatas;
    }

    public string GenerateSave2()
    {
        // JsonUtility.ToJson needs an object at the top level rather than a bare list, so the list
        // is wrapped first and the whole list comes out as a single string.
        JsonUtilitySerialization<GameBattleUnit> _data = new JsonUtilitySerialization<GameBattleUnit>(units);
        return UnityEngine.JsonUtility.ToJson(_data);
    }

    #region Helper Unit

    /// <summary>
    /// オンラインプレイの助っ人ユニットの保存場所
    /// </summary>
    protected string savePathHelperUnit
    {
        get {
            // The file name is passed through CustomString.EncryptString and then URL-escaped
            // before being joined under "other/", so the path holds the escaped encrypted name,
            // not the plain one.
            return "other/" + WWW.EscapeURL(CustomString.EncryptString("helper_unit.txt"));
        }
    }
    /// <summary>
    /// 助っ人ユニットをjson化した文字列を返す。保存前に使っていたが、常に選択された助っ人データを使用するようになったため使用を終了
    /// </summary>
    private string GenerateSaveHelperUnit( )
    {
        // Reads the currently selected helper; with none selected the result is an empty string,
        // which SaveHelperUnit still writes.
        GameUnitModel _helperUnit = HelperUnitModels.Instance.GetSelectHelperUnit;
        if (_helperUnit == null) {
            return string.Empty;
        }
        string _base64Str = _helperUnit.GetJsonString();
        return _base64Str;
    }
    /// <summary>
    /// 助っ人ユニットデータの保存
    /// </summary>
    public void SaveHelperUnit(string key, object data)
    {
        // Only null is skipped; an empty string is stored, which is how DeleteHelperUnit clears
        // the entry.
        if (data == null) {
            return;
        }
        UniSave.Save<string>(key, data, this.savePathHelperUnit);
    }
    /// <summary>
    /// 助っ人ユニットリストのデータをキーから取り出す
    /// </summary>
    private string LoadHelperUnit(string key)
    {
        try {
            // Read failures are logged and turned into an empty string, so callers cannot tell a
            // missing entry from a failed read.
            return UniSave.Load<string>(key, this.savePathHelperUnit, string.Empty);
        } catch(Exception ex) {
            Debug.Log(ex);
            return string.Empty;
        }
    }
    /// <summary>
    /// 助っ人ユニットをjson化し保存する。
    /// 保存前に使っていたが、常に選択された助っ人データを使用するようになったため使用を終了
    /// </summary>
    public void SaveHelpterUnit()
    {
        try {
            // Building and writing share one try, so a failure in either is only logged.
            string _base64Str = GenerateSaveHelperUnit();
            SaveHelperUnit("unit", _base64Str);
        } catch(Exception ex) {
            Debug.Log(ex);
        }
    }
    /// <summary>
    /// 助っ人ユニットを読み込む。
    /// 保存前に使っていたが、常に選択された助っ人データを使用するようになったため使用を終了
    /// </summary>
    public GameUnitModel LoadHelperGameUnitModel()
    {
        string _unitData = LoadHelperUnit("unit");
        // An empty result covers a missing entry, a failed read and a cleared entry alike, and all
        // of them give null.
        if (CustomString.IsNullOrEmpty(_unitData)) {
            return null;
        } else {
            // The stored string is parsed as JSON and a GameUnitModel is built from the parsed
            // object.
            JsonObject _jsonObj = new JsonObject(_unitData);
            if (_jsonObj != null) {
                GameUnitModel _gameUnit = new GameUnitModel(_jsonObj);
                return _gameUnit;
            }
            return null;
        }
    }
    /// <summary>
    /// 助っ人ユニットのデータ削除（新規データと入れ替える）
    /// </summary>
    public void DeleteHelperUnit()
    {
        try {
            // Clears by overwriting the "unit" key with an empty string rather than removing it.
            this.SaveHelperUnit("unit", string.Empty);
        } catch(Exception ex) {
            // If overwriting throws, the whole helper file is deleted instead, and only then is
            // the exception logged.
            UniSave.DeleteFile(this.savePathHelperUnit);
            Debug.Log(ex);
        }
    }
    #endregion
    /// <summary>保持しているユニットデータ</summary>
    [SerializeField]
    private List<GameBattleUnit> units = new List<GameBattleUnit>();

}
