/*
 * Keeps the player's item-shop entries in a singleton and rebuilds the lookup dictionary, keyed by
 * masterItemShopId, whenever the list is replaced or set.
 */
using System.Linq;

/**
 * UserItemShopModels
 * UserItemShopModelのモデルリスト
 */
public class UserItemShopModels : BaseModelDics<UserItemShopModel>
{
    /** シングルトン利用 */
    protected static UserItemShopModels instance = null;
    /** コンストラクタ */
    protected UserItemShopModels() { }
    /** 静的インスタンス取得 */
    public static UserItemShopModels Instance
    {
        get {
            if (instance == null) {
                instance = new UserItemShopModels();
            }
            return instance;   
        }
    }
    /// <summary>
    /// リプレイス終了処理
    /// 	現状listのmasterItemShopIdからdictを作っている
    /// </summary>
    protected override void ModelReplaceEnd()
    {
        // ToDictionary throws ArgumentException if two entries share a masterItemShopId.
        dic = this.list.ToDictionary(x => x.masterItemShopId);
    }

    protected override void ModelSetEnd()
    {
        dic = this.list.ToDictionary(x => x.masterItemShopId);
    }
}
