/*
 * Stores unit voice clip names in two forms. One is a serializable per-unit record with six fixed
 * names, kept in a ScriptableObject list. The other is a JSON-parsed model holding one array of
 * candidate names per voice situation. MasterUnitVoice fills dataList in SetData in the same order
 * as the VoiceID constants, and each getter picks a random name from the array at its constant's
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MasterUnitVoiceModelData {
	public int masterUnitId;
	public string voiceName1 = string.Empty;
	public string voiceName2 = string.Empty;
	public string voiceName3 = string.Empty;
	public string voiceName4 = string.Empty;
	public string voiceName5 = string.Empty;
	public string voiceName6 = string.Empty;
	public MasterUnitVoiceModelData() {
	}
	
	public string NormalAttack() {
		// Unity's integer Random.Range excludes the upper bound, so only 0, 1 and 2 come back.
		// Only the first three names are ever used, and no value reaches the empty-string return.
		switch( Random.Range( 0, 3 ) ) {
		case 0: return voiceName1;
		case 1: return voiceName2;
		case 2: return voiceName3;
		}
		return string.Empty;
	}
}

[System.Serializable]
public class MasterUnitVoiceModel : ScriptableObject {
	public List<MasterUnitVoiceModelData> UnitVoiceList;

}

public class MasterUnitVoice : BaseModel {
	private int _masterUnitId;
	/// <summary>
	/// Holds one array per VoiceID index. It is filled only by SetData, and the parameterless
	/// constructor leaves it null.
	/// </summary>
	private List<string[]> dataList;

	/// <summary>
	/// Each constant is an index into dataList and must match the position where SetData adds that
	/// column: 0 for unit_detail through 16 for all_dead.
	/// </summary>
	public class VoiceID {
		public const int UnitDetail = 0;
		public const int GetGacha = 1;
		// level
		public const int LevelUp = 2;
		public const int Evolution = 3;
		public const int LimitBreak = 4;
		// battle
		public const int DungeonBegin = 5;
		public const int BattleBegin = 6;
		public const int QuizRight = 7;
		public const int QuizWrong = 8;
		public const int BattleAttack = 9;
		public const int AnswerSkill = 10;
		public const int Sp1Skill = 11;
		public const int Sp2Skill = 12;
		public const int Dead = 13;
		public const int Damage = 14;
		public const int DungeonClear = 15;
		public const int AllDead = 16;
	}

	public int masterUnitId {
		get {
			return _masterUnitId;
		}
	}
	
	public string unitDetail {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.UnitDetail] );
		}
	}
	
	public string getUnitGacha {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.GetGacha] );
		}
	}
	
	public string levelUp {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.LevelUp] );
		}
	}
	
	public string evolution {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.Evolution] );
		}
	}
	
	public string limitBreak {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.LimitBreak] );
		}
	}
	
	public string dungeonBegin {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.DungeonBegin] );
		}
	}
	
	public string battleBegin {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.BattleBegin] );
		}
	}
	
	public string quizRight {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.QuizRight] );
		}
	}
	
	public string quizWrong {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.QuizWrong] );
		}
	}
	
	public string battleAttack {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.BattleAttack] );
		}
	}
	
	public string answerSkill {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.AnswerSkill] );
		}
	}
	
	public string sp1Skill {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.Sp1Skill] );
		}
	}
	
	public string sp2Skill {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.Sp2Skill] );
		}
	}
	
	public string dead {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.Dead] );
		}
	}
	
	public string damage {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.Damage] );
		}
	}
	
	public string allDead {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.AllDead] );
		}
	}
	
	public string dungeonClear {
		get {
			return CustomArray.GetRandom( dataList[VoiceID.DungeonClear] );
		}
	}

	/// <summary>
	/// Any index from 0 to 16 reaches a filled array, so callers can pass a VoiceID constant
	/// directly.
	/// </summary>
	public string GetData( int index ) {
		return CustomArray.GetRandom( dataList[index] );
	}

	public List<string[]> DataList {
		get {
			return dataList;
		}
	}
	
	public MasterUnitVoice( object jsonString ) {
		SetData( jsonString );
	}
	
	public MasterUnitVoice() {
	}
	
	public override void SetData( object jsonString ) {
		JsonObject json = new JsonObject( jsonString );
		
		_masterUnitId = json.GetInt( "master_unit_id" );
		// The capacity of 17 matches the seventeen columns added below. Each Add's position is its
		// VoiceID value; for example, the atack column lands at 9, which is BattleAttack.
		dataList = new List<string[]>( 17 );
		dataList.Add( Split( json.GetString( "unit_detail" ) ) );
		dataList.Add( Split( json.GetString( "get_unit_gacha" ) ) );
		dataList.Add( Split( json.GetString( "level_up" ) ) );
		dataList.Add( Split( json.GetString( "evolution" ) ) );
		dataList.Add( Split( json.GetString( "limit_break" ) ) );
		dataList.Add( Split( json.GetString( "dungeon_begin" ) ) );
		dataList.Add( Split( json.GetString( "battle_begin" ) ) );
		dataList.Add( Split( json.GetString( "quiz_right" ) ) );
		dataList.Add( Split( json.GetString( "quiz_wrong" ) ) );
		dataList.Add( Split( json.GetString( "atack" ) ) );
		dataList.Add( Split( json.GetString( "answer_skill" ) ) );
		dataList.Add( Split( json.GetString( "sp1_skill" ) ) );
		dataList.Add( Split( json.GetString( "sp2_skill" ) ) );
		dataList.Add( Split( json.GetString( "dead" ) ) );
		dataList.Add( Split( json.GetString( "damage" ) ) );
		dataList.Add( Split( json.GetString( "dungeon_clear" ) ) );
		dataList.Add( Split( json.GetString( "all_dead" ) ) );
	}
	
	private string[] Split( string data ) {
		// Empty pieces are dropped, so "a,,b," gives two names and an empty column gives an empty
		// array.
		return data.Split( new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries );
	}
}
