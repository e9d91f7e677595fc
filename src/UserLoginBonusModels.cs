/**
 * UserLoginBonusModels
 * UserLoginBonusModelのモデルリスト
 */
public class UserLoginBonusModels : BaseModels<UserLoginBonusModel>
{
    /** シングルトン利用 */
    protected static UserLoginBonusModels instance = null;
    /** コンストラクタ */
    protected UserLoginBonusModels() { }
    /** 静的インスタンス取得 */
    public static UserLoginBonusModels Instance
    {
        get {
            if (null == instance) {
                instance = new UserLoginBonusModels();
            }
            return instance;
        }
    }

    /** 全クリア */
    public new void AllClear()
    {
        // Because this is declared with new, it runs only through a UserLoginBonusModels
        // reference; a call through the base type runs the base AllClear instead.
        this.list.Clear();
    }
}
