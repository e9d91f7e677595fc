/*
 * Sets the sprite once in Start from imageId. Reset binds the UISprite on the same object.
 */
using UnityEngine;

// NGUIのスプライトにItemCodeまたはMasterDataItem.IDからSpriteを設定するクラス.
public class SetIconSpriteAction : MonoBehaviour
{
	// 設定するスプライト.
	[SerializeField]
	private UISprite icon;
	// MasterDataItem.ID.
	[SerializeField]
	private int imageId = -1;

	private void Start()
    {
		// アイコンのイメージを取得.
		MasterItemModel.ChangeSprite(icon, imageId);
	}

	private void Reset()
	{
		if(icon == null)
		{
			icon = gameObject.GetComponent<UISprite>();
		}
	}
}
