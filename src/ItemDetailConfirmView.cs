using UnityEngine;

/// <summary>
/// アイテムのステータス確認時のViewのまとめオブジェクト
/// </summary>
public class ItemDetailConfirmView : MonoBehaviour
{
    /// <summary>
    /// モーダルのパネル
    /// </summary>
    public UIPanel panel;

    /// <summary>
    /// 名前
    /// </summary>
    public UILabel itemName;

    /// <summary>
    /// 詳細
    /// </summary>
    public UILabel itemDetail;

    /// <summary>
    /// 売値
    /// </summary>
    public UILabel itemConsume;

    /// <summary>
    /// アイテムアイコンの表示位置
    /// </summary>
    public GameObject iconPos;
    /// <summary>
    /// アイテムのステータス表示用オブジェクト
    /// </summary>
    public ItemStatusDetailSet itemStatusDetailSet;
}
