/*
 * ItemCategory names the item category codes and groups them into equipment, battle and material
 * tests. MasterItemModel holds one item row read from JSON. SetData routes master_effect_id into
 * battleEffectId or equipEffectId according to category. The Add* getters pass fixed effect ids to
 * GetAddEffectValues, and ShortDisplayDetail and PassiveSkillDetail turn the effects into text.
 * Sprites come from an atlas keyed by imageId through GameUIDefine and GameCore.
 */
using UnityEngine;

public class ItemCategory
{
	/// <summary> 戦闘スキル </summary>
	public const int BattleItem = (1); 
	/// <summary> 武器 </summary>
	public const int Weapon = (4); 
	/// <summary> 盾 </summary>
	public const int Shield = (5);
	/// <summary> 頭 </summary>
	public const int Head = (6); 
	/// <summary> 鎧 </summary>
	public const int Armor = (7); 
	/// <summary> アクセサリー </summary>
	public const int Accesory = (8);

	/// <summary> 進化素材 </summary>
	public const int EvolutionMaterial = (2);
	/// <summary> 強化素材 </summary>
	public const int StrengthMaterial = (10);
	/// <summary> 作成素材 </summary>
	public const int MakeMaterial = (11);

	/// <summary> 回復アイテム </summary>
	public const int PointHeal = (98);

	/// <summary> ユニット所持強化アイテム（セルビナを作る）キャラ用 </summary>
	public const int UnitUse = 99;

	public static bool IsEquip(int category)
	{
        // Categories 4 through 8 count as equipment; BattleItem (1) and the material codes do not.
        return category == Accesory || 
			category == Weapon ||
			category == Shield || 
			category == Head || 
			category == Armor;
	}
	public static bool IsBattle(int category)
	{
		return category == BattleItem;
	}
	public static bool IsMaterial(int category)
	{
		return category == EvolutionMaterial || 
			category == StrengthMaterial ||
			category == MakeMaterial;
	}
}

public class MasterItemModel : BaseSkillModel
{
	/// <summary>Values of sell (the sale price) with a meaning of their own.</summary>
	public static class SellType
	{
		/// <summary>No price: the item cannot be sold.</summary>
		public const int FORBID = 0;
	}

	// Get
	protected int			_id;
	protected string		_name;
	protected string		_detail;
	protected int			_battleEffectId;
	protected int			_equipEffectId;
	protected ushort		_elemnt;
	private ushort			_category;
	private int				_sell;
	private ushort			_rare;
	private ushort			_imageId;
	private ushort			_extendCount;
	private ushort  		_cost;

	public MasterItemModel(object jsonString)
	{
		SetData(jsonString);
	}
	public MasterItemModel()
	{
	}

	public static MasterItemModel FindId(int id)
	{
		return MasterItemModels.Instance.FindId (id);
	}

	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		_id								= json.GetInt("id");
		_name							= json.GetString("name");
		_detail                         = json.GetString("detail");
		_elemnt                         = (ushort)json.GetInt("element");
		_category						= (ushort)json.GetInt("category");
		_sell							= json.GetInt("sell");
		_rare							= (ushort)json.GetInt("rare");
		_imageId						= (ushort)json.GetInt("image_id");
		// Defaults to 0 when absent, and 0 makes PlusName return an empty string.
		_extendCount					= (ushort)json.GetInt("extend_count", 0);
		_cost							= (ushort)json.GetInt("equip_cost");

		// バトル（回復）か装備かで効果IDのタイプは変わります.
		var masterEffectId				= json.GetInt("master_effect_id");
		// Only a battle or equipment category keeps the effect id. For any other category, such as
		// materials, both effect ids stay 0.
		if ( ItemCategory.IsBattle(category) )
		{
			_battleEffectId = masterEffectId;
		} 
		if ( ItemCategory.IsEquip(category) )
		{
			_equipEffectId = masterEffectId;
		}
	}

	//********************************
	// Get/Set.
	//********************************
	public override int id 
	{
		get { return _id; }
	}
	public override string name 
	{
		get { return _name; }
	}

	public override string detail{
		get { return _detail; }
	}

	public override string displayName 
	{
		get { 
			return _name;
		}
	}

	public override int element 
	{
		get { 
			return _elemnt;
		}
	}

	public override int battleEffectId {
		get { return _battleEffectId; }
	}
	public override int equipEffectId {
		get { return _equipEffectId; }
	}

	//********************************
	// Get.
	//********************************
	public ushort category {
		get { return _category; }
	}
	public int sell {
		get { return _sell; }
	}
	public ushort rare {
		get { return _rare; }
	}
	public ushort imageId {
		get { return _imageId; }
	}
	public ushort extendCount {
		get { return _extendCount; }
	}

    public ushort cost {
        get { return _cost; }
    }

	/// <summary> 装備アイテム </summary>
	public bool IsEquip {
		get { return ItemCategory.IsEquip (category); }
	}
	public bool IsUnitUse {
		get { return category == ItemCategory.UnitUse; }
	}
	public override bool IsBattle {
		// Decided by whether BattleEffect resolves, not by category, so it can differ from
		// ItemCategory.IsBattle.
		get { return !(BattleEffect == null); }
	}
	/// <summary> 素材アイテム </summary>
	public bool IsMaterial {
		get { return ItemCategory.IsMaterial (category); }
	}

	/// <summary> レア値を表示するかどうか </summary>
	public bool IsShowRare
	{
		get { return IsEquip || IsMaterial; }
	}

	/// <summary> 所持数 </summary>
	public int HaveCount
	{
		get { return UserItemModels.Instance.GetItemsCount(id); }
	}

	/// <summary> 装備効果詳細-短文（リストなどのスペース短縮系で利用)(同時4つまで適用) </summary>
	/// <remarks>
	/// 攻撃力+XX 魔法力+XX 防御力+XX 魔防力+XX HP+XX
	/// </remarks>
	public string ShortDisplayDetail
	{
		get {
			// index counts the entries appended so far. A fourth nonzero value stops the getter
			// and appends "…", so at most three values show, and HP, checked last, is the first to
			// be cut. Zero values are skipped. Positive values are green with "+", negative values
			// are red with their magnitude after "-", all in NGUI color markup and separated by a
			// full-width space. Example: atk 5 and def -3 give attack +5, then defence -3 in red.
			var index = 0;
			var result = string.Empty;

			var v = 0;

			v = AddAtk;
			if (v > 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [00FF00]+{0}[-]", v, Localization.Get("PATTACK", true));
				index++;
			}
			else if (v < 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [FF0000]-{0}[-]", -v, Localization.Get("PATTACK", true));
				index++;
			}

			v = AddMat;
			if (v > 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [00FF00]+{0}[-]", v, Localization.Get("MATTACK", true));
				index++;
			}
			else if (v < 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [FF0000]-{0}[-]", -v, Localization.Get("MATTACK", true));
				index++;
			}

			v = AddDef;
			if (v > 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [00FF00]+{0}[-]", v, Localization.Get("DEFENCE", true));
				index++;
			}
			else if (v < 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [FF0000]-{0}[-]", -v, Localization.Get("DEFENCE", true));
				index++;
			}

			v = AddMdf;
			if (v > 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [00FF00]+{0}[-]", v, Localization.Get("MDEFENCE", true));
				index++;
			}
			else if (v < 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [FF0000]-{0}[-]", -v, Localization.Get("MDEFENCE", true));
				index++;
			}

			v = AddHp;
			if (v > 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [00FF00]+{0}[-]", v, Localization.Get("HP", true));
				index++;
			}
			else if (v < 0) {
				if (index > 2) { return result + "…"; }
				if (index > 0) { result += "　"; }
				result += CustomString.Formats("{1} [FF0000]-{0}[-]", -v, Localization.Get("HP", true));
				index++;
			}

			return result;
		}
	}

	/// <summary> 装備効果詳細 </summary>
	public string PassiveSkillDetail
	{
		get
		{
			var detail = string.Empty;
			var index = 0;

			// Every battle status is listed. An id of 0 or below skips that effect without
			// touching BattleEffect.
			if (battleEffectId > 0) {
				var effect = BattleEffect.EffectStatusList;
				foreach ( var status in effect )
				{
					if (index > 0) { detail += "　"; }
					detail += GameWord.GetEffectStatusDetail (status);
					index++;
				}
			}
			if (equipEffectId > 0) {
				var effect = EquipEffect.EffectStatusList;
				// Ids 201 to 207 are the ones AddHp through AddMdf read, so those stat additions
				// are left out of this text.
				foreach ( var status in effect )
				{
					// パラメータ倍率は除外
					if (status.effect >= 201 && status.effect <= 207) {
						continue;
					}
					if (index > 0) { detail += "　"; }
					detail += GameWord.GetEffectStatusDetail (status);
					index++;
				}
			}

			return detail;
		}
	}

	public int AddHp
	{
		get { return GetAddEffectValues(201); }
	}
	public int AddMp
	{
		get { return GetAddEffectValues(202); }
	}
	public int AddAtk
	{
		get { return GetAddEffectValues(203); }
	}
	public int AddDef
	{
		get { return GetAddEffectValues(204); }
	}
	public int AddSpd
	{
		get { return GetAddEffectValues(205); }
	}
	public int AddMat
	{
		get { return GetAddEffectValues(206); }
	}
	public int AddMdf
	{
		get { return GetAddEffectValues(207); }
	}
	public int AddAvoid
	{
		get { return GetAddEffectValues(209); }
	}
	public int AddHit
	{
		get { return GetAddEffectValues(208); }
	}
	public int AddCritical
	{
		get { return GetAddEffectValues(210); }
	}

	public int AddBlock
	{
		get { return GetAddEffectValues(219); }
	}

	//********************************
	// Public.
	//********************************
	public bool IsEnableEquip ( int user_element )
	{
		// Element 0 or 1, and any negative element, can be equipped by every user; any other
		// element must equal user_element. Example: element 3 fits user_element 3 only.
		return element <= 1 || element == user_element;
	}

	/// <summary> UIAtlas生成 </summary>
	public INGUIAtlas CreateAtlas()
	{
		// Atlas and sprite keys come from imageId, not from the item id.
		return CreateAtlas ((int)imageId);
	}

	public string GetAtlasKey()
	{
		return GetAtlasKey ((int)imageId);
	}

	/// <summary> アイテムアイコンのスプライトキー取得 </summary>
	public string ItemIconSpriteName2()
	{
		return imageId.ToString();
	}

	/// <summary> スプライト変更 </summary>
	public void ChangeSprite(UISprite sprite)
	{
		if (sprite == null) {
			return;
		}
		
		// Assigns whatever CreateAtlas returns, null included. The static overload instead leaves
		// the sprite untouched when no atlas is created.
		sprite.atlas = CreateAtlas();
		sprite.spriteName = ItemIconSpriteName2();
	}

	/// <summary> 属性名スプライトキー </summary>
	public string ElementSpriteName()
	{
		return GameUIDefine.IconElementSpriteKey(element);
	}

	/// <summary> +1等の強化値文字列を返却 </summary>
	public string PlusName()
	{
		var s = string.Empty;
		for( var i = 0; i < extendCount; ++i )
		{
			// Example: extendCount 3 gives "+++".
			s += "+";
		}
		return s;
	}

	//********************************
	// Static Public.
	//********************************

	/// <summary> UIAtlas生成 </summary>
	private static INGUIAtlas CreateAtlas(int itemId)
	{
		return GameCore.instance.CreateUIAtlas(GetAtlasKey(itemId), true);
	}

	/// <summary> アイテムの拡張キー取得 </summary>
	private static string GetAtlasKey(int id)
	{
		return GameUIDefine.ItemCalcAssetKey (id);
	}

	public static void ChangeSprite(UISprite sprite, int itemId)
	{
		// A null sprite or a negative id returns without changes. Here the sprite name is the item
		// id itself, not an image id.
		if (sprite == null || itemId < 0) {
			return;
		}
		var atlas = CreateAtlas(itemId);
		if (atlas != null) {
			sprite.atlas = atlas;
			sprite.spriteName = itemId.ToString();
		}
	}
}
