/*
 * Shows the user's total stone count beside a fixed stone icon, refreshed every 10 frames, and
 * wires an optional charge button to the CoinController list.
 */
using UnityEngine;
using UniRx;

// 保有数表示用加工クラス。数字だけがirregularに変化する場合には
// CoinController内で、コントローラー経由で取得した数字で
// セッティングすること。
public class StoneNumAction : MonoBehaviour
{
	public UISprite icon;
	public UILabel itemNum;
	public GameObject chargeButton;


	private void Start()
	{
		// アイコン固定。
		if(icon != null)
		{
			MasterItemModel.ChangeSprite(icon, (int)ItemCode.Stone);
		}

		SetNum ();

		Observable.IntervalFrame(10).Subscribe(_ => {
			SetNum();
		}).AddTo(gameObject);

		if (chargeButton != null)
		{
			// The button is hidden here yet still bound below, so its handler can only run once
			// the button is shown again.
			chargeButton.gameObject.SetActive(false);
		}

		GameView.UpdateButtonAction(chargeButton, () => {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList(0));
		});
	}

	private void SetNum()
	{
		// 数字部分、常に最新情報参照更新
		int num = UserModel.myUser.UserStatus.TotalStone;
		if(itemNum != null)
		{
			itemNum.text = num.ToString();
		}
	}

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
