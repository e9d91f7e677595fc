/*
 * Represents one owned item stack read from JSON, with its master definition looked up on first
 * access and cached. The count label adds a localized suffix when a party has this item equipped.
 * Selling is refused only for the forbidding sell type, and TotalValues adds up the master stat
 * bonuses for sorting.
 */
using UnityEngine;

public class UserItemModel : BaseModel {
	
	//variable
    int _id;				//user_item.id
    int  _masterItemId;		//user_item.master_item_id
    short _status;			//user_item.status
    ushort _count;			//user_item.count

    MasterItemModel _masterItem;

	//constructor
	public UserItemModel( object jsonString ){	SetData( jsonString );	}
	public UserItemModel() {}

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="jsonString">Json string.</param>
    public override void SetData(object jsonString)
    {
        JsonObject json = new JsonObject(jsonString);
        _id = json.GetInt("id");
        // status and count are narrowed with plain casts, so in the default unchecked context an
        // out-of-range value wraps. For example, a count of 65536 becomes 0.
        _status = (short)json.GetInt("status");
        _masterItemId = json.GetInt("master_item_id");
        _count = (ushort)json.GetInt("count");
    }

	//accessor
	public override int id{get{return _id;}}
	public override int status{get{return _status;}}
	public int masterItemId { get { return _masterItemId; } }
	public int count { get { return _count; } }

	public MasterItemModel MasterItem {
		get {
			// The result is cached only when the lookup is non-null, so a miss is looked up again
			// on the next access.
			if( _masterItem == null ) {
				_masterItem = MasterItemModel.FindId( masterItemId );
			}

			return _masterItem;
		}
	}

	/// <summary>
	/// 装備中か否か
	/// </summary>
	/// <value><c>true</c> if this instance is equip; otherwise, <c>false</c>.</value>
	public bool IsEquip {
		get {
			// The check is made with this user item's own id, not with masterItemId.
			return UserPartyModels.Instance.CheckEquipItem( id );
		}
	}

    /// <summary>
    /// アイテム個数のテキスト表示
    /// </summary>
    /// <returns></returns>
    public string ItemCountLabel()
    {
        // 接尾語
        string suffix = string.Empty;

        if( IsEquip )
        {
            suffix = Localization.Get("SellItem_Equip", true);
        }

        // For example, a count of 3 that is not equipped gives "×3". When equipped, the localized
        // suffix follows the number.
        return string.Format("×{0}{1}", count, suffix);
    }

    /// <summary>
    /// 売却行えるか
    /// </summary>
    /// <returns></returns>
    public bool IsEnableSell()
    {
        // Only the FORBID sell type blocks selling; every other type allows it.
        if ( MasterItem.sell == MasterItemModel.SellType.FORBID ) { return false; }

        return true;
    }

    /// <summary>
    /// アイテムの合計値を出す（主にソート用関数の引数で使う）
    /// </summary>
    /// <returns></returns>
    public int TotalValues()
    {
        var item = MasterItem;
        var totalValue = 0;

        // When there is no master data the total stays 0, so such items sort as if they had no
        // stat bonuses.
        if (item != null)
        {
            totalValue += item.AddHp;
            totalValue += item.AddAtk;
            totalValue += item.AddDef;
            totalValue += item.AddMat;
            totalValue += item.AddMdf;
        }

        return totalValue;
    }
}
