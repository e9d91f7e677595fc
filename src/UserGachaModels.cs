/**
 * UserGachaModels
 * UserGachaModelのモデルリスト
 */
public class UserGachaModels : BaseModels<UserGachaModel>
{
    /** シングルトン利用 */
    protected static UserGachaModels instance = null;
    /** コンストラクタ */
    protected UserGachaModels() { }
    /** 静的インスタンス取得 */
    public static UserGachaModels Instance
    {
        get {
            if (instance == null) {
                instance = new UserGachaModels();
            }
            return instance;   
        }
    }

    /// <summary>
    /// 指定されたIDを探して返す
    /// </summary>
    /// <returns>The gacha.</returns>
    /// <param name="id">Identifier.</param>
    public UserGachaModel FindGachaId(int id)
    {
        UserGachaModel model = Find(x => x.infoGachaId == id);
        // When no entry matches, a fresh UserGachaModel for this id is returned but not added to
        // the list, so repeated calls give separate objects and changes to them are not kept.
        if (null == model) {
            model = new UserGachaModel(id);
        }
        return model;
    }
}
