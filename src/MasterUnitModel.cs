/*
 * Holds one unit definition read from JSON: base stats, rarity, image id and skill ids. Skill ids
 * are resolved lazily into cached lists of skill definitions, and answerSkill reads from
 * battleSkillList. rareMax, bookFlg and the level caps consult other model collections. Atlas and
 * sprite keys are derived from imageId.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterUnitModel : BaseModel {

	private int _id;
	public override int id {
		get {
			return _id;
		}
	}

	private string _name;
	public string name {
		get {
			return _name;
		}
	}

	private int _element;
	public int element {
		get {
			return _element;
		}
	}

	private int _rare;
	public int rare {
		get {
			return _rare;
		}
	}

	private int _bonusExp;
	public int bonusExp {
		get {
			return _bonusExp;
		}
	}

	private int _bookId;
	public int bookId {
		get {
			return _bookId;
		}
	}

	private int _attackAnimationId;
	public int attackAnimationId {
		get {
			return _attackAnimationId;
		}
	}

	private int _hp;
	public int hp {
		get {
			return _hp;
		}
	}

	private int _mp;
	public int mp {
		get {
			return _mp;
		}
	}

	private int _atk;
	public int atk {
		get {
			return _atk;
		}
	}

	private int _def;
	public int def {
		get {
			return _def;
		}
	}

	private int _spd;
	public int spd {
		get {
			return _spd;
		}
	}

	private int _mat;
	public int mat {
		get {
			return _mat;
		}
	}

	private int _mdf;
	public int mdf {
		get {
			return _mdf;
		}
	}

	private string _detail = string.Empty;
	public string detail {
		get {
			return _detail;
		}
	}
	
	private int _imageId;
	public int imageId {
		get {
			return _imageId;
		}
	}

	private List<int> _masterSkillIdList = new List<int>();
	private List<int> _passiveSkillIdList = new List<int>();
	
	private int _crystal = 1;
	public int crystal {
		get {
			return _crystal;
		}
	}

	public List<int> PassiveSkillIdList {
		get {
			return _passiveSkillIdList;
		}
	}

	private List<MasterSkillModel> _passiveSkillList = null;
	public List<MasterSkillModel> passiveSkillList {
		get {
			// Built once, on the first read, from the passive ids. Ids with no matching skill are
			// skipped, so the list can hold fewer than two entries.
			if( _passiveSkillList == null ) {
				_passiveSkillList = new List<MasterSkillModel>();
				foreach( int skillId in _passiveSkillIdList ) {
					MasterSkillModel model = MasterSkillModels.Instance.FindId( skillId );
					if( model == null ) {
						continue;
					}
					_passiveSkillList.Add( model );
				}
			}
			return _passiveSkillList;
		}
	}

	private MasterSkillModel _answerSkill = null;
	public MasterSkillModel answerSkill {
		get {
			// SetData stores the answer skill id before the special one, so index 0 holds the
			// answer skill when it is found. If the answer id has no match, the special skill
			// moves to index 0 instead. An empty list leaves this null, and the check repeats on
			// each read.
			if( _answerSkill == null && !CustomList.IsEmpty( battleSkillList ) ) {
				_answerSkill = battleSkillList[0];
			}
			return _answerSkill;
		}
	}


	public bool isBonusUnit {
		get {
			return bonusExp > 0;
		}
	}
	
	public string elementSpriteName() {
		return GameUIDefine.IconElementSpriteKey( element );
	}

	public int bookFlg {
		get {
			// Scans the user's unit book for an entry with this unit's id. With no entry the flag
			// is 0.
			UserUnitBookModel model = UserUnitBookModels.Instance.Find( ( UserUnitBookModel x ) => {
				return ( x.masterUnitId == id );
			} );
			if( model != null ) {
				return model.getFlg;
			}
			return 0;
		}
	}

	// 通常上限Lvの計算
	public virtual int normalLvMax {
		get {
			return MasterDefineModel.GetUserUnitLevelMaxRare( rare );
		}
	}

	public virtual int extendLvMax{
		get{
			// The cap is the product of two define values and does not depend on rarity. For
			// example, 5 and 4 give 20.
			return MasterDefineModel.GetPowerUpCountAddLevel() * MasterDefineModel.GetPowerUpCountMax();
		}
	}

	//重複強化に依存しないレアリティ上限を取得するためのパラメータ
	private int _rareMax = -1;
	public int rareMax {
		get {
			// A value of -1 means not yet computed. The rarity of the unit MaxEvolution returns
			// for this id is used; when it returns null, this unit's own rarity is used. Either
			// way the value is cached after the first read.
			if( _rareMax < 0 ) {
				MasterUnitModel model = MasterUnitEvolutionModels.Instance.MaxEvolution( id );
				if( model != null ) {
					_rareMax = model.rare;
				}
				else {
					_rareMax = rare;
				}
			}
			return _rareMax;
		}
	}

	private List<MasterSkillModel> _battleSkillList = null;
	public List<MasterSkillModel> battleSkillList {
		get {
			if( _battleSkillList == null ) {
				_battleSkillList = new List<MasterSkillModel>();
				// The order follows _masterSkillIdList, answer then special, and ids with no
				// matching skill are dropped.
				foreach( int skillId in _masterSkillIdList ) {
					MasterSkillModel model = MasterSkillModels.Instance.FindId( skillId );
					if( model != null ) {
						_battleSkillList.Add( model );
					}
				}
			}
			return _battleSkillList;
		}
	}

	public List<int> masterSkillIdList {
		get {
			return _masterSkillIdList;
		}
	}
	
	public int AttackType {
		get {
			// A tie goes to 2: atk 50 with mat 50 gives 2, while atk 51 gives 1.
			if( atk > mat ) {
				return 1;
			}
			return 2;
		}
	}

	private string _fullKey;
	public INGUIAtlas unitAtlas {
		get {
			return GameCore.instance.CreateUIAtlas( GetAtlasKey() );
		}
	}
	public string GetAtlasKey() {
		// The atlas key is computed once and cached. GetFullAtlasKey and unitFullSpriteKey
		// recompute on every call.
		if( _fullKey == null ) {
			_fullKey = GameUIDefine.UnitAssetKey( imageId );
		}
		return _fullKey;
	}
	
	private string _unitFullKey;
	public string unitSpriteKey {
		get {
			if( _unitFullKey == null ) {
				_unitFullKey = GameUIDefine.UnitSpriteKey( imageId );
			}
			return _unitFullKey;
		}
	}
	
	public INGUIAtlas unitFullAtlas {
		get {
			return GameCore.instance.CreateUIAtlas( GetFullAtlasKey() );
		}
	}
	public string GetFullAtlasKey() {
		return GameUIDefine.UnitFullAssetKey( imageId );
	}
	
	public string unitFullSpriteKey {
		get {
			return GameUIDefine.UnitFullSpriteKey( imageId );
		}
	}
	
	public MasterUnitModel( object jsonString ) {
		SetData( jsonString );
	}
	
	public MasterUnitModel() {
	}
	
	public override void SetData( object jsonString ) {
		JsonObject json = new JsonObject( jsonString );
		
		_id = json.GetInt( "id" );
		_name = json.GetString( "name" );
		_bonusExp = json.GetInt( "bonus_exp" );
		_bookId = json.GetInt( "book_id" );
		_attackAnimationId = json.GetInt( "master_animation_id" );
		
		// Both passive columns are stored exactly as read, zero included. passiveSkillList filters
		// out ids that do not match a skill.
		int skillId = json.GetInt( "passive1_master_skill_id" );
		_passiveSkillIdList.Add( skillId );
		skillId = json.GetInt( "passive2_master_skill_id" );
		_passiveSkillIdList.Add( skillId );

		_rare = json.GetInt( "rare" );
		_hp = json.GetInt( "hp" );
		_mp = json.GetInt( "mp" );
		_atk = json.GetInt( "atk" );
		_def = json.GetInt( "def" );
		_spd = json.GetInt( "spd" );
		_mat = json.GetInt( "mat" );
		_mdf = json.GetInt( "mdf" );
		_element = json.GetInt( "element" );
		_detail = json.GetString( "detail" );
		_imageId = json.GetInt( "image_id" );

		//残り4つはゲームに使用しないので、定義なし。
		_masterSkillIdList.Add( json.GetInt( "answer_master_skill_id" ) );
		//スペシャルは1つだけを格納する。
		_masterSkillIdList.Add( json.GetInt( "special1_master_skill_id" ) );

		// The default of 1 is replaced by whatever the crystal column yields.
		_crystal = json.GetInt( "crystal" );
	}
}
