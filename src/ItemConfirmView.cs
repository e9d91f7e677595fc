using UnityEngine;

/// <summary>
/// アイテム購入時の確認ViewのUnity上の該当オブジェクトをまとめるクラス
/// </summary>
[System.Serializable]
public class ItemConfirmView : MonoBehaviour
{
    /// <summary>
    /// モーダルのパネル
    /// </summary>
    public UIPanel panel;

    /// <summary>
    /// 詳細文章
    /// </summary>
    public UILabel detal;

    /// <summary>
    /// 総所持数
    /// </summary>
    public UILabel totalNum;

    /// <summary>
    /// 価格
    /// </summary>
    public UILabel coinNum;

    /// <summary>
    /// アイテム名
    /// </summary>
    public UILabel itemName;

    /// <summary>
    /// アイテム説明
    /// </summary>
    public UILabel itemDetal;

    /// <summary>
    /// 個数入力のタイトル
    /// </summary>
    public UILabel inputTiele;

    /// <summary>
    /// アイテムアイコンの表示位置のオブジェクト
    /// </summary>
    public GameObject itemPos;
    /// <summary>
    /// アイテムのステータス表示用オブジェクト
    /// </summary>
    public ItemStatusDetailSet itemStatusDetailSet;

    /// <summary>
    /// アイテムの個数入力
    /// </summary>
    public UIInput inputNum;

    /// <summary>
    /// アイテムの個数増やす
    /// </summary>
    public UIButton upBtn;

    /// <summary>
    /// アイテムの個数コントロール用のスライダー
    /// </summary>
    public UISlider slider;

    /// <summary>
    /// アイテムの個数減らす
    /// </summary>
    public UIButton downBtn;

    /// <summary>
    /// アイテムアイコンのアクションオブジェクト
    /// </summary>
    ItemIconAction itemIcon;

    /// <summary>
    /// アイテムアイコンを生成・更新するメソド
    /// </summary>
    /// <param name="item"></param>
    public void CreateIcon(MasterItemModel item)
    {
        if (item == null)
        {
            return;
        }

        if (itemIcon == null)
        {
            itemIcon = ItemIconAction.Create(itemPos, item);
        }
        else
        {
            itemIcon.UpdateUI(item);
        }
        //個数タイトル位置変動
        detal.transform.parent.gameObject.FindChild("Title").transform.localPosition = new Vector3(-275, 95f, 0);
    }
}
