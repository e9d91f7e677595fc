/*
 * Holds the player's mail in a singleton and splits it into two views, each returned in reverse of
 * stored order. One view is shown mail of type 1 or the operation type; the other is friend
 * requests.
 */
using System;

/**
 * UserMailModels
 * UserMailModelのモデルリスト
 */
public class UserMailModels : BaseModels<UserMailModel>
{
    /** シングルトン利用 */
    protected static UserMailModels instance = null;
    /** コンストラクタ */
    protected UserMailModels() { }
    /** 静的インスタンス取得 */
    public static UserMailModels Instance
    {
        get {
            if (instance == null) {
                instance = new UserMailModels();
            }
            return instance;   
        }
    }

    /// <summary>
    /// メール配列で取得する
    /// </summary>
    /// <returns>The list.</returns>
    public System.Collections.Generic.List<UserMailModel> GetList()
    {
        System.Collections.Generic.List<UserMailModel> result = FindAll(x => (x.type == 1 || x.type == (int)MasterMailModel.MailType.OPERATION) && x.IsShow == true );
        // The filtered result is reversed, so the last stored mail comes first.
        result.Reverse();
        return result;
    }

    /// <summary>
    /// リクエスト配列で取得する
    /// </summary>
    /// <returns>The request.</returns>
    public System.Collections.Generic.List<UserMailModel> GetRequest()
    {
        System.Collections.Generic.List<UserMailModel> result = FindAll(x => x.type == (int)GameDefine.UserMailType.FRIEND );
        result.Reverse();
        return result;
    }

    public void Remove(UserMailModel userMail)
    {
        // Matches by reference, so only this exact object is removed and not another one with the
        // same id.
        this.list.RemoveAll(
            delegate(UserMailModel x) { return (object)x == (object)userMail; });
    }

    public void RemoveAtId(int id)
    {
        this.list.RemoveAll(
            delegate(UserMailModel x) { return x.id == id; });
    }

    // リセット
    public void Reset()
    {
        this.list.Clear ();
    }

    public int GetMailCount()
    {
        // Counts only what GetList shows, so requests and hidden mail are not included.
        return GetList().Count;
    }

}
