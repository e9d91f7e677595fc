/*
 * Holds the player's owned items in a shared singleton and answers inventory questions about them.
 * It reports which items are owned, which can be sold, which can be used on units, how many of one
 * master item are held in total or free for composing, and which equipment falls in given
 * categories. Each query runs FindAll over the base collection and builds its own result list.
 * GetComposeCount also asks the party singleton about each equippable entry.
 */
using System.Collections.Generic;

/**
 * UserItemModels
 * UserItemModelのモデルリスト
 */
public class UserItemModels : BaseModelDics<UserItemModel>
{
    /** シングルトン利用 */
    protected static UserItemModels instance = null;
    /** コンストラクタ */
    protected UserItemModels() { }
    /** 静的インスタンス取得 */
    public static UserItemModels Instance
    {
        get {
            if (instance == null) {
                instance = new UserItemModels();
            }
            return instance;   
        }
    }
    /// <summary>
    /// リプレースのインターバルを決める
    /// </summary>
    /// <returns><c>true</c>, if replace wait was ised, <c>false</c> otherwise.</returns>
    /// <param name="count">Count.</param>
    protected override bool IsReplaceWait(int count)
    {
        // Every count divisible by 3 (0, 3, 6, …) returns true; all other counts return false.
        return count % 3 == 0;
    }
    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        this.list.Clear ();
    }
    /// <summary>
    /// アイテム数が0以上なら所持リストを所得する
    /// </summary>
    public List<UserItemModel> GetHaves()
    {
        List<UserItemModel> list = FindAll(x => x.count > 0);
        // Sorts ascending by masterItemId using subtraction as the comparison; for example, ids 12
        // and 5 give 7, so 5 comes first.
        list.Sort( (x, y) => x.masterItemId - y.masterItemId );
        return list;
    }

    /// <summary>
    /// アイテムを売るリストを作成する
    /// </summary>
    /// <returns>The sell list.</returns>
    public List<UserItemModel> GetSellList()
    {
        // Starts from GetHaves, so entries are already owned and ordered by masterItemId before
        // IsEnableSell narrows them.
        List<UserItemModel> list = GetHaves().FindAll( x => x.count > 0 && x.IsEnableSell() );
        list.Sort( (x, y) => x.masterItemId - y.masterItemId );
        return list;
    }

    /// <summary>
    /// ユニットに使用するリストを作成する
    /// </summary>
    /// <returns>The unit use list.</returns>
    public List<UserItemModel> GetUseUnit()
    {
        // Unlike the two lists above, this result is left unsorted.
        return FindAll( x => x.count > 0 && x.MasterItem.IsUnitUse );
    }

    public int GetItemsCount(int masterItemId)
    {
        // Several entries can share one master item id; their counts are summed, and 0 is returned
        // when none match.
        List<UserItemModel> items = FindAll(x => x.masterItemId == masterItemId);
        int count = 0;

        foreach (UserItemModel item in items) {
            count += item.count;
        }

        return count;
    }

    /// <summary>
    /// 指定IDの数を取得する
    /// </summary>
    /// <returns>The items count.</returns>
    /// <param name="masterItemId">Master item identifier.</param>
    public int GetComposeCount(int masterItemId)
    {
        List<UserItemModel> items = FindAll(x => x.masterItemId == masterItemId);
        int count = 0;
        UserItemModel item = null;

        foreach (UserItemModel model in items) {
            item = model;
            count += model.count;
            // For equippable items, the value CheckMaxEquipItem reports for this entry's id is
            // subtracted from its count; for example, 5 held with a reported 2 gives 3.
            if (null != item && item.MasterItem.IsEquip) {
                count -= UserPartyModels.Instance.CheckMaxEquipItem(item.id);
            }
        }

        return count;
    }

    /// <summary>
    /// listを取得する
    /// ※有効なもの
    /// </summary>
    /// <returns>The valid equip user item.</returns>
    /// <param name="category">Category.</param>
    public List<UserItemModel> GetValidEquipUserItem(int category)
    {
        List<UserItemModel> list = List();
        // A category of 0 or below skips filtering and returns every item.
        if(category > 0) {
            return list.FindAll(x => x.MasterItem.category == category);
        }
        return list;
    }

    /// <summary>
    /// 装備を取得する
    /// </summary>
    /// <returns>The equip user item.</returns>
    public List<UserItemModel> GetEquipUserItem()
    {
        // 武器、頭、腕、身体、足を種類ID
        List<UserItemModel> list = new List<UserItemModel>();
        // Categories are gathered in this order, so the result lists all category 4 items first,
        // then 5, and so on up to 8.
        int[] category = { 4, 5, 6, 7, 8 };
        for (int i = 0; i < category.Length; ++i) {
            int c = category[i];
            List<UserItemModel> id = this.FindAll (w => w.MasterItem.category == c);
            if (CustomList.IsEmpty(id) == false) {
                list.AddRange(id);
            }
        }
        return list;
    }

    //BP回復アイテムの所持数を取得
    public int GetBpItemCount()
    {
        // Sums the counts for the BP recovery item id from MasterDefineModel, giving 0 when none
        // is held.
        int bpId = MasterDefineModel.GetBpRecoveryItemId();
        List<UserItemModel> items = FindAll(x => x.masterItemId == bpId);
        
        int count = 0;
        
        foreach (UserItemModel item in items) {
            count += item.count;
        }
        
        return count;
    }

    // AP回復結晶の所持数を取得
    public int GetApStoneCount()
    {
        // Uses the same summing as GetItemsCount, applied to the AP stone id.
        int apId = MasterDefineModel.GetItemIdApStone();
        List<UserItemModel> items = FindAll(x => x.masterItemId == apId);

        int count = 0;

        foreach (UserItemModel item in items) {
            count += item.count;
        }

        return count;
    }
}
