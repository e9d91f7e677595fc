/*
 * Shows the remaining review count (maximum minus used), rechecked every 3 seconds.
 */
using System;
using UnityEngine;
using UniRx;

public class ReviewCountAction : MonoBehaviour
{
	public UILabel count;

	private void Start()
	{
		SetCount();

		//3秒ごとに確認する
		Observable.Interval(TimeSpan.FromSeconds(3.0f))
			.Subscribe(_ =>
				{
					SetCount();
				})
			.AddTo(gameObject);
	}

	private void SetCount()
	{
		if (count != null)
		{
			int num = UserModel.myUser.UserStatus.MaxReviewCount - UserModel.myUser.UserStatus.ReviewCount;
			// Clamped so that a used count above the maximum, such as 7 of 5, shows 0 instead of
			// -2.
			if (num < 0)
			{
				num = 0;
			}

			count.text = num.ToString();
		}
	}

	private void Reset()
	{
		if (count == null)
		{
			count = CustomGameObject.FindComponent<UILabel>(gameObject, "Num");
		}
	}
}
