/*
 * Keeps enemy behaviour routines in a singleton list, picks the routine that fits a battle unit's
 * current damage rate, and asks it for the turn's actions. Save and Load write and read the list
 * as compressed JSON.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵キャラ行動マスターデータ
/// </summary>
public class MasterEnemyRoutineModels : BaseModels<MasterEnemyRoutineModel>
{
	protected MasterEnemyRoutineModels()
	{
	}
	public static MasterEnemyRoutineModels Instance
	{
		get{
			if( instance == null )
			{
				instance = new MasterEnemyRoutineModels();
			}
			return instance;
		}
	}

	public void AllClear()
	{
		list.Clear();
	}

	/// <summary>
	/// 敵アクション実行
	/// </summary>
	/// <returns>The actions.</returns>
	/// <param name="unit">Unit.</param>
	/// <param name="turn">Turn.</param>
	public List< int > ExecuteActions( GameBattleUnit unit , int turn )
	{
		MasterEnemyRoutineModel model = GetExecuteRoutine( unit );
		if( model == null )
		{
			// No routine matches this unit, so no actions run.
			return new List<int>();
		}

		return model.GetRandActions( turn , unit );
	}

	/// <summary>
	/// 実行するモンスターの取得
	/// </summary>
	/// <returns>The execute routine.</returns>
	/// <param name="unit">Unit.</param>
	public MasterEnemyRoutineModel GetExecuteRoutine( GameBattleUnit unit )
	{
		// Keeps routines for this unit's routine id whose hp threshold the damage rate has
		// reached; the one with the highest threshold wins, and ties go to the later entry. For
		// example, DamageRate 60 with thresholds 0, 50 and 80 selects 50, and if none qualify the
		// result is null.
		List<MasterEnemyRoutineModel> models = 
			         Instance.FindAll(delegate(MasterEnemyRoutineModel x) {
				return x.masterEnemyId == unit.unitRoutine  && x.hp <= unit.DamageRate;
			});
		MasterEnemyRoutineModel result = null;
		int maxHp = 0;
		foreach( var item in models )
		{
			if( item.hp <= unit.DamageRate && maxHp <= item.hp )
			{
				result = item;
				maxHp  = item.hp;
			}
		}
		return result;
	}

	string GetSavePath()
	{
		return  "contents/" + 
			WWW.EscapeURL( CustomString.EncryptString( "mer"+".text") );
	}
	public void Save( )
	{
		// JsonUtility cannot serialize a bare list, so the list is wrapped first.
		var save = new JsonUtilitySerialization< MasterEnemyRoutineModel >( list );
		string json = JsonUtility.ToJson( save );
		byte[] s = CustomString.Compress( json );
		UniSave.SaveRaw( s , GetSavePath() );
	}
	public void Load( )
	{
		list.Clear();
		byte[] bytes = UniSave.LoadRawBytes( GetSavePath() );
		string json = CustomByteArray.UnCompress( bytes );
		var save = JsonUtility.FromJson< JsonUtilitySerialization< MasterEnemyRoutineModel > >( json );
		list = save.ToList();
	}

	protected static MasterEnemyRoutineModels instance = null;
}
