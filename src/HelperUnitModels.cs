/*
 * Holds the single shared list of helper units: it loads them from JSON, drops repeated ids, ranks
 * friends first with the favorite friend on top, and keeps the index of the chosen helper in
 * SelectHelper.
 */
using System.Collections.Generic;
using System.Linq;

public class HelperUnitModels : BaseModels<GameUnitModel>
{
    protected static HelperUnitModels instance = null;

    protected HelperUnitModels() : base()
    {
        // -1 marks that no helper is selected, and GetSelectHelperUnitId checks for a negative
        // value.
        SelectHelper = -1;
    }

    public static HelperUnitModels Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HelperUnitModels();
            }
            return instance;
        }
    }

    // ヘルパー配列を返却します。
    public List<GameUnitModel> GetHelpers()
    {
        return list;
    }

    // ヘルパーをリセットします。
    public void ResetHelper()
    {
        list.Clear();
        SelectHelper = -1;
    }

    // ヘルパーの文字列から動的変数に設定する
    public void SetHelper(object jsonString)
    {
        base.Set(jsonString);
        // IDが被っているユーザーを抹殺
        list = list.GroupBy(p => p.id).Select(g => g.First()).ToList();

        // フレンドを上にします。
        list.Sort((x, y) =>
        {
            // Helpers whose user is a friend sort ahead of the others; List.Sort is not stable, so
            // order within each group may change.
            var f1 = UserFriendModels.Instance.GetFriend(x.userId);
            var f2 = UserFriendModels.Instance.GetFriend(y.userId);
            if (f1 != null && f2 == null)
            {
                return -1;
            }
            if (f1 == null && f2 != null)
            {
                return 1;
            }
            return 0;
        });
        // 一番上にお気に入りフレンドを持ってきます。
        UserFriendModel favoriteFriend = UserFriendModels.Instance.GetFavoriteFriend();
        // This runs after the sort, so the favorite friend's helper ends up at index 0.
        if (favoriteFriend != null)
        {
            GameUnitModel ret = list.Find(x => x.userId == favoriteFriend.friendUserId);
            if (ret != null)
            {
                list.Remove(ret);
                list.Insert(0, ret);
            }
        }
    }

    public void SetHelper(GameUnitModel helper)
    {
        // Unlike the JSON overload, this adds without removing repeated ids or reordering.
        list.Add(helper);
    }

    public int SelectHelper { get; set; }
    public GameUnitModel GetSelectHelperUnit
    {
        get { return CustomList.GetAt(list, SelectHelper); }
    }
    public int GetSelectHelperUnitId {
        get {
            // A negative index returns -1 without reading the list.
            if (SelectHelper < 0) {
                return -1;
            }
            var helper = GetSelectHelperUnit;
            return helper == null ? -1 : helper.id;
        }
    }
}
