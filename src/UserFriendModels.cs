/**
 * UserFriendModels
 * UserFriendModelのモデルリスト
 */
public class UserFriendModels : BaseModels<UserFriendModel>
{
    /** シングルトン利用 */
    protected static UserFriendModels instance = null;
    /** コンストラクタ */
    protected UserFriendModels() { }
    /** 静的インスタンス取得 */
    public static UserFriendModels Instance
    {
        get {
            if (instance == null) {
                instance = new UserFriendModels();
            }
            return instance;   
        }
    }

    /// <summary>
    /// 指定IDのフレンドがいるかチェックする
    /// </summary>
    /// <param name="userId">User identifier.</param>
    public bool CheckFriend(int userId)
    {
        return this.GetFriend(userId) != null;
    }

    /// <summary>
    /// 指定IDのフレンドのデータを取得する
    /// </summary>
    /// <returns>The friend.</returns>
    /// <param name="userId">User identifier.</param>
    public UserFriendModel GetFriend(int userId)
    {
        // Null when no friend has this user id; CheckFriend relies on that.
        return Find(x => x.friendUserId == userId);
    }

    /// <summary>
    /// お気に入りのフレンドがいるか
    /// </summary>
    /// <returns>The favorite friend.</returns>
    public UserFriendModel GetFavoriteFriend()
    {
        // Returns only the first favorite found, or null when there is none.
        return Find(x => x.IsFriendFavorite == true);
    }
}
