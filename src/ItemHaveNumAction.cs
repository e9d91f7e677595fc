/*
 * Shows how many of one master item the user holds, with its icon, refreshed every 11 frames.
 */
using System;
using UnityEngine;
using UniRx;

public class ItemHaveNumAction : MonoBehaviour
{
	public UISprite itemIcon;
	public UILabel itemNum;
	public int itemId;
	private MasterItemModel masterItem;

	private void Start()
	{
		//idからアイテム検索
		masterItem = MasterItemModels.Instance.FindId(itemId);
		// An unknown itemId leaves the icon and count untouched and starts no polling.
		if (masterItem == null)
		{
			return;
		}

		// アイコン固定。
		if(itemIcon != null)
		{
			masterItem.ChangeSprite(itemIcon);
		}
		SetNum();

		//毎フレーム更新はさすがに負担なので、11フレームごといみたいにしておく
		Observable.IntervalFrame(11).Subscribe(_ =>
			{
				SetNum();
			}).AddTo(gameObject);
	}

	private void SetNum()
	{
		// 数字部分、常に最新情報参照更新
		if (itemNum != null)
		{
			// Reads HaveCount from the master item found in Start.
			itemNum.text = masterItem.HaveCount.ToString();
		}
	}

	private void Reset()
	{
		if (itemNum == null)
		{
			itemNum = CustomGameObject.FindComponent<UILabel>(gameObject, "Num");
		}
	}
}
