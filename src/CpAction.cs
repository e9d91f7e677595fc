/*
 * Shows the current co-op points as a row of on/off sprites, with a "+n" label for points beyond
 * the row, rechecked every second while the object lives.
 */
using System;
using UnityEngine;
using UniRx;

public class CpAction : MonoBehaviour
{
	[SerializeField]
	private CpView view;
	[Serializable]
	public class CpView
	{
		public GameObject parent;
		public UISprite[] cpObj;
		public UILabel plus;
		public UILabel time;
	}

	private void Start()
	{
		//見えていても何もないので非表示にしておく
		if(view.parent != null && !MasterDefineModel.IsActiveCoopBattle())
		{
			// The row is hidden here yet still updated below.
			view.parent.SetActive(false);
		}

		SetCp();

		if (view.parent != null)
		{
			//1秒ごとに確認する
			Observable.Interval(TimeSpan.FromSeconds(1.0f))
				.Subscribe(_ =>
					{
						SetCp();
					})
				.AddTo(gameObject);
		}
	}

	public void SetCp()
	{
		if (view.parent != null)
		{
			int num = UserModel.myUser.CoopUserStatus.CalcCoopNowCp;
			int total = view.cpObj.Length;
			// Sprite i is on when num > i, so num 3 with five sprites lights the first three. Num
			// 7 lights all five and shows "+2".
			for(int i = 0; i < total; ++i)
			{
				//今が現在availablecpなら、オン、違うならオフ
				view.cpObj[i].spriteName = num > i ?
					"header_bp_on" :
					"header_bp_off";
			}

			if (view.plus != null)
			{
				if (num > total)
				{
					//オーバーしていた場合、一番右にProvisionが表示できないので
					//+で表示する。

					view.plus.gameObject.SetActive(true);
					view.plus.text = CustomString.Formats("+{0}", (num - total));
				}
				else
				{
					view.plus.gameObject.SetActive(false);
				}
			}
		}
	}
}
