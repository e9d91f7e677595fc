/*
 * Shows the user's friend point count beside a fixed friend point icon, reading the stored value
 * in Start and then again every 10 frames until the object is destroyed.
 */
using UnityEngine;
using UniRx;

// 保有数表示用加工クラス。数字だけがirregularに変化する場合には
// CoinController内で、コントローラー経由で取得した数字で
// セッティングすること。
public class FriendPointNumAction : MonoBehaviour
{
	public UISprite icon;
	public UILabel itemNum;

	private void Start()
	{
		// アイコン固定。
		if(icon != null)
		{
			MasterItemModel.ChangeSprite(icon, (int)ItemCode.FriendPoint);
		}
		SetNum();

		Observable.IntervalFrame(10).Subscribe(_ => {
			SetNum();
		}).AddTo(gameObject);
	}

	private void SetNum()
	{
		// 数字部分、常に最新情報参照更新
		int num = UserModel.myUser.UserStatus.friendPoint;
		if(itemNum != null)
		{
			itemNum.text = num.ToString();
		}
	}

	/// <summary>
	/// Editor-time binding of the "Icon" and "Num" children when the fields are empty.
	/// </summary>
	private void Reset()
	{
		if(icon == null)
		{
			icon = CustomGameObject.FindComponent<UISprite>(gameObject, "Icon");
		}
		if(itemNum == null)
		{
			itemNum = CustomGameObject.FindComponent<UILabel>(gameObject, "Num");
		}
	}
}
