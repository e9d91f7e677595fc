/**
 * UserFlagModels
 * UserFlagModelのモデルリスト
 */
public class UserFlagModels : BaseModels<UserFlagModel>
{
    /** シングルトン利用 */
    protected static UserFlagModels instance = null;
    /** コンストラクタ */
    protected UserFlagModels() { }
    /** 静的インスタンス取得 */
    public static UserFlagModels Instance
    {
        // Created on first read and then reused, so every caller shares one flag list.
        get {
            if (instance == null) {
                instance = new UserFlagModels();
            }
            return instance;
        }
    }
    /** フラグキーチェック */
    public bool IsKey(int key, bool def = false)
    {
        UserFlagModel result = Find(x => x.key == key);
        // With no flag for this key the caller's default is returned, so IsKey(7, true) is true
        // while flag 7 is absent.
        if (result == null) {
            return def;
        }
        return result.IsEnable;
    }

    /** 有効なキーであるか判別する */
    public bool IsFindEnableKey(int key)
    {
        UserFlagModel result = Find(x => x.key == key);
        // Unlike IsKey, an absent key always counts as disabled.
        return result != null && result.IsEnable;
    }

    /// <summary>
    /// キーが見つからない、またはフラグが無効であればtrue
    /// </summary>
    /// <param name="key">Key.</param>
    public bool IsFindFirstKey(int key)
    {
        UserFlagModel model = Find(x => x.key == key);
        // This is the exact negation of IsFindEnableKey: an absent or a disabled flag both give
        // true.
        if(model == null) return true;
        return false == model.IsEnable;
    }

    /*******************************************************/
    // Set a new flag value for a specific key.
    // Overwrites an existing flag with the new value, or adds a new one.
    public void SetFindEnableKey(int key, bool flag)
    {
        // True becomes 1 and false becomes 0, so both overloads write through one path.
        int val = flag ? 1 : 0;
        SetFindEnableKey(key, val);
    }

    public void SetFindEnableKey(int key, int val)
    {
        UserFlagModel result = Find(x => x.key == key);

        // An existing flag is updated in place; otherwise a new entry is appended with 0 as its
        // first constructor argument.
        if (result != null) {
            result.value = val;
        } else {
            UserFlagModel model = new UserFlagModel(0, key, val);
            this.list.Add(model);
        }
    }
    /*******************************************************/

    /** リプレース終了時 */
    protected override void ModelReplaceEnd()
    {
        // The base end-of-replace work runs before the id-0 purge below.
        base.ModelReplaceEnd();
        // idが0のものは削除ししまう
        this.list.RemoveAll( x => x.id == 0);
    }
}
