/*
 * Holds recommended friends as mail models in a singleton, along with a loaded flag, a next-show
 * index and a display list; Reset returns all of these to their empty starting state.
 */
using System.Collections.Generic;

/**
 * UserRecommendFriends
 * おすすめフレンドのモデルリスト
 */
public class UserRecommendFriends : BaseModels<UserMailModel>
{
    /** シングルトン利用 */
    protected static UserRecommendFriends instance = null;

    public bool hasLoaded = false;
    public int showNextIdx = 0;
    public List<UserMailModel> showList = new List<UserMailModel>();

    /** コンストラクタ */
    protected UserRecommendFriends() { }
    /** 静的インスタンス取得 */
    public static UserRecommendFriends Instance
    {
        get {
            if (instance == null) {
                instance = new UserRecommendFriends();
            }
            return instance;   
        }
    }

    // リセット
    public void Reset()
    {
        this.list.Clear ();
        this.hasLoaded = false;
        this.showNextIdx = 0;
        this.showList.Clear();
    }
}
