/*
 * Reads one evolution recipe from JSON: a source unit id, a result unit id and four material
 * slots. The two unit ids are resolved lazily into cached unit definitions. The Lv1 stat getters
 * scale the result unit's base stats by a shared rate from MasterDefineModel.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterUnitEvolutionModel : BaseModel {
	
	public class ItemData {
		public int itemId;
		public int itemCount;

		public ItemData( int id, int count ) {
			itemId = id;
			itemCount = count;
		}
		public ItemData() {
		}

		/// <summary>
		/// A slot counts only if both its item id and its count are positive. Empty slots stay in
		/// the list with their zero values.
		/// </summary>
		public bool isEnable {
			get {
				return itemId > 0 && itemCount > 0;
			}
		}
	}

	private int _id;
	public override int id {
		get {
			return _id;
		}
	}

	private int _masterUnitId;
	public int masterUnitId {
		get {
			return _masterUnitId;
		}
	}

	private int _evelutionUnitId;
	public int evolutionUnitId {
		get {
			return _evelutionUnitId;
		}
	}

	private List<ItemData> itemDataList = new List<ItemData>();
	public List<ItemData> ItemDataList {
		get {
			return itemDataList;
		}
	}

	private MasterUnitModel _evolutionUnit = null;
	public MasterUnitModel EvolutionUnit {
		get {
			// Only a found unit is cached. A null lookup is repeated on the next read, and the
			// same holds for MasterUnit.
			if( _evolutionUnit == null ) {
				_evolutionUnit = MasterUnitModels.Instance.FindId( evolutionUnitId );
			}
			return _evolutionUnit;
		}
	}

	private MasterUnitModel _masterUnit = null;
	public MasterUnitModel MasterUnit {
		get {
			if( _masterUnit == null ) {
				_masterUnit = MasterUnitModels.Instance.FindId( masterUnitId );
			}
			return _masterUnit;
		}
	}

	public ItemData GetItemData( int index ) {
		return CustomList.GetAt<ItemData>( itemDataList, index );
	}
	
	public MasterUnitEvolutionModel( object jsonString ) {
		SetData( jsonString );
	}
	public MasterUnitEvolutionModel() {
	}

	public override void SetData( object jsonString ) {
		JsonObject json = new JsonObject( jsonString );
		
		_id = json.GetInt( "id" );
		_masterUnitId = json.GetInt( "master_unit_id" );
		_evelutionUnitId = json.GetInt( "evolution_unit_id" );
		// Each call appends exactly four slots in item_1 to item_4 order, so indexes 0 to 3 map to
		// those columns. The list is not cleared here.
		itemDataList.Add( new ItemData( json.GetInt( "item_id_1" ), json.GetInt( "item_count_1" ) ) );
		itemDataList.Add( new ItemData( json.GetInt( "item_id_2" ), json.GetInt( "item_count_2" ) ) );
		itemDataList.Add( new ItemData( json.GetInt( "item_id_3" ), json.GetInt( "item_count_3" ) ) );
		itemDataList.Add( new ItemData( json.GetInt( "item_id_4" ), json.GetInt( "item_count_4" ) ) );
	}

	public  int  GetLv1Hp
	{
		get{
			// The product is cast to int, which truncates toward zero. With a fractional rate, hp
			// 1001 at rate 0.5 gives 500.5 and becomes 500. The same scaling applies to every Lv1
			// getter below.
			return (int)(EvolutionUnit.hp * MasterDefineModel.GetUnitStatusFirstRate());
		}
	}
	public  int  GetLv1Mp
	{
		get{
			return (int)(EvolutionUnit.mp * MasterDefineModel.GetUnitStatusFirstRate());
		}
	}
	public  int  GetLv1Atk
	{
		get{
			return (int)(EvolutionUnit.atk * MasterDefineModel.GetUnitStatusFirstRate());
		}
	}
	public  int  GetLv1Def
	{
		get{
			return (int)(EvolutionUnit.def * MasterDefineModel.GetUnitStatusFirstRate());
		}
	}
	public  int  GetLv1Mat
	{
		get{
			return (int)(EvolutionUnit.mat * MasterDefineModel.GetUnitStatusFirstRate());
		}
	}
	public  int  GetLv1Mdf
	{
		get{
			return (int)(EvolutionUnit.mdf * MasterDefineModel.GetUnitStatusFirstRate());
		}
	}
	public  int  GetLv1Spd
	{
		get{
			return (int)(EvolutionUnit.spd * MasterDefineModel.GetUnitStatusFirstRate());
		}
	}
}
