/*
 * Shows the user's item count against the item limit, for example "35/100 個", refreshed every 12
 * frames.
 */
using System;
using UnityEngine;
using UniRx;

public class ItemTotalHaveNumAction : MonoBehaviour
{
	public UILabel itemNum;

	private void Start()
	{
		SetNum();

		//毎フレーム更新はさすがに負担なので、12フレームごといみたいにしておく
		Observable.IntervalFrame(12).Subscribe(_ =>
			{
				SetNum();
			}).AddTo(gameObject);
	}

	private void SetNum()
	{
		// 数字部分、常に最新情報参照更新
		if (itemNum != null)
		{
			itemNum.text = CustomString.Formats("{0}/{1} 個", UserModel.myUser.nowItemCount, UserModel.myUser.maxItemCount);
		}
	}

	private void Reset()
	{
		// Editor-time binding of the "Num" child label when the field is empty.
		if (itemNum == null)
		{
			itemNum = CustomGameObject.FindComponent<UILabel>(gameObject, "Num");
		}
	}
}
