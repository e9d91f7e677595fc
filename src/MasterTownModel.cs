/*
 * Describes one town facility read from JSON and decides whether it is unlocked, plus its lock
 * text, confirm texts and icon. The unlock rule depends on needType: NeedTypeRank supplies the
 * value compared against needRank, and IsOpen and IsNextOpen apply that comparison. For dungeon
 * requirements, needRank is used as a dungeon id.
 */
using UnityEngine;

public class MasterTownModel : BaseModel {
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

	private int _type;
	public int type {
		get {
			return _type;
		}
	}

	private int _needType;
	public int needType {
		get {
			return _needType;
		}
	}
	
	private int _needRank;
	public int needRank {
		get {
			return _needRank;
		}
	}
	
	private int _priority;
	public int priority {
		get {
			return _priority;
		}
	}

	public int NeedTypeRank {
		get {
			// For a player-rank need this returns the user's level. For a dungeon need it passes
			// needRank through as the dungeon id. Any other type, arena rank included, returns 0.
			if( needType == TownNeedType.UserRank ) {
				return UserModel.myUser.level;
			}
			else if( needType == TownNeedType.DungeonClear ) {
				return needRank;
			}
			return 0;
		}
	}

	public string NeedDisplay {
		get {
			if( needType == TownNeedType.ArenaRank ) {
				return CustomString.Formats( Localization.Get( "ShopButton_Lock_Label_ArenaRank" ), needRank );
			}
			else if( needType == TownNeedType.UserRank ) {
				return CustomString.Formats( Localization.Get( "ShopButton_Lock_Label_PlayerRank" ), needRank );
			}
			else if( needType == TownNeedType.DungeonClear ) {
				return CustomString.Formats( Localization.Get( "ShopButton_Lock_Label_ArenaRank" ), MasterDungeon.name );
			}
			
			return string.Empty;
		}
	}

	private MasterDungeonModel _dungeon = null;
	private MasterDungeonModel MasterDungeon {
		get {
			if( _dungeon == null ) {
				// needRank is used as a dungeon id here. A found dungeon is cached, but a null
				// lookup is retried on the next read.
				_dungeon = MasterDungeonModels.Instance.FindId( needRank );
			}
			return _dungeon;
		}
	}

	public bool IsOpen {
		get {
			if( needType == TownNeedType.DungeonClear ) {
				return UserDungeonModels.Instance.CheckClear( NeedTypeRank ); 
			}
			// Example: a need rank of 10 with user level 12 gives 12 >= 10, so the town is open.
			// For arena-rank needs NeedTypeRank is 0, so this is open only when needRank is 0 or
			// less.
			return NeedTypeRank >= needRank;
		}
	}

	public bool IsNextOpen {
		get {
			if( needType == TownNeedType.DungeonClear ) {
				return !IsOpen;
			}
			// needRank > NeedTypeRank is the exact negation of the IsOpen test, so IsNextOpen
			// equals !IsOpen for every needType.
			return ( needRank > NeedTypeRank );
		}
	}

	public bool IsStrength {
		get {
			return ( type == TownType.WepSt
					|| type == TownType.AccesarySt
					|| type == TownType.MaterialSt
			);
		}  
	}

	public string ConfirmTitle {
		get {
			if( IsStrength ) {
				return Localization.Get( "ComposeConfirm_Window_Title_Str" );
			}
			return Localization.Get( "ComposeConfirm_Window_Title" );
		}  
	}
	
	public string ConfirmDetail {
		get {
			if( IsStrength ) {
				return Localization.Get( "ComposeConfirm_Window_Detail_Str" );
			}
			return Localization.Get( "ComposeConfirm_Window_Detail" );
		}  
	}


	public string IconSpriteKey {
		get {
			// Types 11 to 15 get the material icon, types 6, 8 and 10 the strengthen icon, and any
			// other type the create icon.
			switch( type ) {
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
				// 素材アイコン
				return "icon_equip_sozai";
			case 6:
			case 8:
			case 10:
				// 強化アイコン
				return "icon_equip_kyouka";
			default:
				// Create Icon
				return "icon_equip_create";
			}
		}
	}


	public MasterTownModel( object jsonString ) {
		SetData( jsonString );
	}
	public MasterTownModel() {
	}

	public override void SetData( object jsonString ) {
		JsonObject json = new JsonObject( jsonString );
		
		_id = json.GetInt( "id" );
		_name = json.GetString( "name" );
		_type = json.GetInt( "type" );
		_needType = json.GetInt( "need_type" );
		_needRank = json.GetInt( "need_rank" );
		_priority = json.GetInt( "priority" );
	}
}
