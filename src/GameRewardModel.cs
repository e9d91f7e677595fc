using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One reward (or cost): a type, the id of what is given (a master item or master unit id) and an
/// amount. 1 is an item, 2 gold, 3 free stones, 4 paid stones, 5 a unit, 6 crystals (the crystal
/// shop's cost), 7 arena medals, 8 friend points, 9 a title (a mission reward); the numbers follow
/// MailListType, the gacha cost checks and GachaConsumePayRewardModel.
/// </summary>
public class GameRewardModel
{
	protected const int TYPE_ITEM = 1;
	protected const int TYPE_MONEY = 2;
	protected const int TYPE_UNIT = 5;
	protected const int TYPE_CRYSTAL = 6;
	protected const int TYPE_ARENA_MEDAL = 7;
	protected const int TYPE_FRIEND_POINT = 8;
	protected const int TYPE_TITLE = 9;

	int _type;
	int _id;
	int _value;
	int _count;

	public GameRewardModel(int type, int id, int value, int count)
	{
		this._type = type;
		this._id = id;
		this._value = value;
		this._count = count;
	}

	/// <summary>
	/// A reward row as the server sends it: reward_type, reward_id and reward_value.
	/// </summary>
	public GameRewardModel(JsonObject json)
		: this(json.GetInt("reward_type"), json.GetInt("reward_id"), json.GetInt("reward_value"), 0)
	{
	}

	/// <summary>
	/// Reward data stored as a JSON list text inside a master row, each element a reward row.
	/// Empty or missing data gives an empty list.
	/// </summary>
	public static List<GameRewardModel> TraceRewardData2RewardList(string data)
	{
		var list = new List<GameRewardModel>();
		if (CustomString.IsNullOrEmpty(data))
		{
			return list;
		}
		foreach (object o in new JsonObject(data).GetList())
		{
			list.Add(new GameRewardModel(new JsonObject(o)));
		}
		return list;
	}

	public int type { get { return _type; } }
	public int id { get { return _id; } }
	public int value { get { return _value; } }
	public int count { get { return _count; } }

	public bool IsUnitReward { get { return type == TYPE_UNIT; } }
	public bool IsPayStone { get { return type == GameRewardType.PayStone; } }

	/// <summary>Unit rewards are sent to the gift box, so receiving one is told in a window.</summary>
	public bool IsReceiveShowWindow { get { return IsUnitReward; } }

	/// <summary>The master item given, or null for any other type.</summary>
	public MasterItemModel Item
	{
		get { return type == TYPE_ITEM ? MasterItemModel.FindId(id) : null; }
	}

	/// <summary>The master unit given, or null for any other type.</summary>
	public MasterUnitModel Unit
	{
		get { return IsUnitReward ? MasterUnitModels.Instance.FindId(id) : null; }
	}

	/// <summary>The title given, or null for any other type.</summary>
	public MasterTitleModel MasterTitle
	{
		get { return type == TYPE_TITLE ? MasterTitleModels.Instance.FindId(id) : null; }
	}

	public virtual string name { get { return DisplayNormalName; } }

	public string DisplayNormalName
	{
		get
		{
			switch (type)
			{
				case TYPE_ITEM: return Item != null ? Item.name : string.Empty;
				case TYPE_UNIT: return Unit != null ? Unit.name : string.Empty;
				case TYPE_MONEY: return Localization.Get("GOLD");
				case GameRewardType.Stone: return Localization.Get("STONE");
				case GameRewardType.PayStone: return Localization.Get("PAY_STONE");
				case TYPE_FRIEND_POINT: return Localization.Get("FRIEND_POINT");
				case TYPE_ARENA_MEDAL: return Localization.Get("ARENA_MEDAL");
				case TYPE_CRYSTAL: return Localization.Get("CRYSTAL");
				case TYPE_TITLE: return MasterTitle != null ? MasterTitle.name : string.Empty;
			}
			return string.Empty;
		}
	}

	/// <summary>"×3" style amount.</summary>
	public string DisplayCount
	{
		get { return CustomString.Formats("×{0}", value); }
	}

	/// <summary>Name with the amount, e.g. "Potion×3".</summary>
	public string DisplayName
	{
		get { return DisplayNormalName + DisplayCount; }
	}

	/// <summary>How many of it the player holds now.</summary>
	public int NowHaveCount
	{
		get
		{
			switch (type)
			{
				case TYPE_ITEM: return UserItemModels.Instance.GetItemsCount(id);
				case TYPE_MONEY: return UserModel.myUser.money;
				case GameRewardType.Stone: return UserModel.myUser.totalStone;
				case GameRewardType.PayStone: return UserModel.myUser.payStone;
				case TYPE_FRIEND_POINT: return UserModel.myUser.friendPoint;
				case TYPE_ARENA_MEDAL: return UserModel.myUser.UserStatus.arenaMedal;
				case TYPE_CRYSTAL: return UserModel.myUser.UserStatus.crystal;
				case TYPE_UNIT: return UserUnitModels.Instance.FindAll(x => x.masterUnitId == id).Count;
			}
			return 0;
		}
	}

	/// <summary>The master item id whose icon stands for this reward.</summary>
	protected int IconItemId
	{
		get
		{
			switch (type)
			{
				case TYPE_ITEM: return id;
				case TYPE_MONEY: return (int)ItemCode.Gold;
				case GameRewardType.Stone:
				case GameRewardType.PayStone: return (int)ItemCode.Stone;
				case TYPE_FRIEND_POINT: return (int)ItemCode.FriendPoint;
				// The medal icon is master item 41, as ArenaMedalNumAction shows it.
				case TYPE_ARENA_MEDAL: return 41;
				case TYPE_CRYSTAL: return (int)ItemCode.Crystal;
			}
			return -1;
		}
	}

	/// <summary>Icon: the item's icon, a unit's small icon, or the currency's icon.</summary>
	public void ChangeIconSprite(UISprite sprite)
	{
		if (sprite == null) return;
		if (IsUnitReward)
		{
			MasterUnitModel unit = Unit;
			if (unit == null) return;
			sprite.atlas = unit.unitAtlas;
			sprite.spriteName = unit.unitSpriteKey;
			return;
		}
		MasterItemModel.ChangeSprite(sprite, IconItemId);
	}

	/// <summary>Like ChangeIconSprite, sized to the sprite's own size.</summary>
	public void ChangeIconSprite2(UISprite sprite)
	{
		ChangeIconSprite(sprite);
		if (sprite != null) sprite.MakePixelPerfect();
	}

	public string UnitFrameName
	{
		get { return Unit != null ? GameUIDefine.UnitElementFrameSpriteKey(Unit.element) : string.Empty; }
	}

	public bool IsEquip()
	{
		return Item != null && Item.IsEquip;
	}

	public int ExtendCount()
	{
		return Item != null ? (int)Item.extendCount : 0;
	}

	public int Rare
	{
		get
		{
			if (Item != null) return Item.rare;
			if (Unit != null) return Unit.rare;
			return 0;
		}
	}

	public int RareMax
	{
		get { return Unit != null ? Unit.rareMax : Rare; }
	}

	public string ElementName
	{
		get
		{
			if (Item != null) return Item.ElementSpriteName();
			if (Unit != null) return Unit.elementSpriteName();
			return string.Empty;
		}
	}

	/// <summary>
	/// Unit: the book detail; item: the item detail; anything else: a window with its name and
	/// amount.
	/// </summary>
	public void ShowRewardDetailWindow(int depth = 1000)
	{
		if (Unit != null)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().Detail(Unit, depth));
		}
		else if (Item != null)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(Item, depth));
		}
		else
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), DisplayName, Localization.Get("CLOSE"), depth);
		}
	}
}
