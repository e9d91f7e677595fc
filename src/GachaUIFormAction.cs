/*
 * Builds the side panel for a gacha from a prefab and fills it from an InfoGachaModel. UpdateUI
 * hands each draw button its cost model through BtnView.Set, which hides a button with no cost. It
 * also shows or hides the bonus-count, pity-text and end-date labels according to their content.
 * Click handling is separate: the caller attaches callbacks with SetAction after Create.
 */
using System;
using UnityEngine;

/// <summary>
/// ガチャのイベントで見る右側のやつ
/// </summary>
public class GachaUIFormAction : MonoBehaviour
{
	/// <summary>
	/// Create
	/// </summary>
	/// <param name="parent">parent</param>
	/// <param name="gacha">gacha</param>
	/// <returns>GachaUIFormAction</returns>
	public static GachaUIFormAction Create(GameObject parent, InfoGachaModel gacha)
	{
        var ret = GameView.CreateObject(
            "UI/Gacha/GachaForm2",
            parent);

		// アタッチ
		var act = ret.AddComponentSafe<GachaUIFormAction>();
		// The UI is filled right away; no button has an action until SetAction is called.
		act.UpdateUI(gacha);

		return act;
	}

    // ボタンが無かったらnull
    public GameObject GetBtn()
    {
        // Returns the single-draw button's object, or null when that button is not assigned.
        if (this.view.btnFree1.btn == null)
        {
            return null;
        }
        return this.view.btnFree1.btn.gameObject;
    }

	/// <summary>
	/// 画面の部品
	/// </summary>
	[Serializable]
	public class View
	{
		/// <summary>購入ボタンオブジェクト</summary>
		public BtnView btnPayment;

		/// <summary>ガチャ1回ボタンオブジェクト</summary>
		public BtnView btnFree1;

		/// <summary>ガチャ10回ボタンオブジェクト</summary>
		public BtnView btnFree10;

		/// <summary>10回目で出る系の文</summary>
		public UILabel free10Count;

		/// <summary>おまけの回数</summary>
		public UILabel omakeCount;

		/// <summary>詳細ボタン</summary>
		public UIButton btnDetail;

		/// <summary>ここにガチャの期間入れる(限定ガチャ用)</summary>
		public UILabel endDate;
	}
	
	[Serializable]
	public class BtnView
	{
		/// <summary>button.</summary>
		public UIButton btn;

		/// <summary>消費するもののアイコン</summary>
		public UISprite icon;

		/// <summary>ガチャ回す枚数</summary>
		public UILabel num;

		/// <summary>
		/// ガチャの説明文
		/// </summary>
		public UILabel text;

		public void Set(GameConsumeRewardModel reward)
		{
			// A slot with no button assigned is left untouched.
			if (this.btn == null)
			{
				return;
			}
			// A null cost hides the button, so a gacha without that cost shows no button for it.
			if (reward == null)
			{
				this.btn.gameObject.SetActive(false);
				return;
			}
			
			this.btn.gameObject.SetActive(true);
			// The button may be visible yet disabled, depending on IsBtnEnabled.
			this.btn.isEnabled = reward.IsBtnEnabled;
			
			if (this.num != null)
			{
				this.num.text = reward.ValueText;
			}
			
			if (this.icon != null)
			{
				// For type 1 the icon sprite is cleared instead of being set from the cost.
				if( reward.type != 1 ) {
					reward.ChangeIconSprite(this.icon);
				} else {
					this.icon.spriteName = string.Empty;
				}
			}

			if (this.text != null)
			{
				this.text.text = reward.GachaDetail;
			}
		}
	}
	
	/// <summary>Viwe</summary>
	[SerializeField]
	private View view = null;
	
	/// <summary>既存ガチャ</summary>
	private InfoGachaModel infoGacha;
	
	/// <summary>
	/// ガチャの設定
	/// </summary>
	public void UpdateUI(InfoGachaModel info)
	{
		this.infoGacha = info;
		
		// Each button view is optional, and the cost it receives may be null, which hides it.
		if (this.view.btnPayment != null)
		{
            // 有料ボタンの設定
            var ret = infoGacha.ConsumePay;

            this.view.btnPayment.Set(ret);
		}
		
		if (this.view.btnFree1 != null)
		{
			// 1回ボタンの設定
			var ret = infoGacha.ConsumeSingle;
			this.view.btnFree1.Set(ret);
		}
		
		if (this.view.btnFree10 != null)
		{
			// 10回ボタンの設定
			var ret = infoGacha.ConsumeMulti;
			this.view.btnFree10.Set(ret);
		}
		
		// 何回まわしたらおまけがつくよ
		if (this.view.omakeCount != null)
		{
            // A bonus count of 0 or less hides the label's parent; for example 2 shows the
            // formatted text with the parent visible.
            int addCnt = infoGacha.multiAddCount;
			this.view.omakeCount.text = CustomString.Formats(Localization.Get("GachaForm2_Omake_Label"), addCnt);
			GameObject gObj = this.view.omakeCount.transform.parent.gameObject;
			if( gObj != null ) {
				if( addCnt <= 0 ) {
					gObj.SetActive (false);
				} else {
					gObj.SetActive (true);
				}
			}
		}
		
		// 何回まわしたら天井発動まで何回かかるよ
		if (this.view.free10Count != null)
		{
			// Without UserGacha data the label and its parent keep their current state.
			var gachaInfo = infoGacha.UserGacha;
			if (gachaInfo != null)
			{
				this.view.free10Count.text = gachaInfo.MultiText;
				
				GameObject gObj = this.view.free10Count.transform.parent.gameObject;
				if( gObj != null ) {
					// The parent is shown only when MultiText is non-empty.
					if( CustomString.IsNullOrEmpty(this.view.free10Count.text) ) {
						gObj.SetActive (false);
					} else {
						gObj.SetActive (true);
					}
				}
			}
		}
		
		// ガチャ期間限定モノ表示用
		if (this.view.endDate != null)
		{
			// Visibility follows IsShowLimit, and the date text is only written while the label is
			// active, formatted as month/day hour:minute.
			this.view.endDate.gameObject.SetActive(info.IsShowLimit);
			
			if (this.view.endDate.gameObject.activeSelf)
			{
				this.view.endDate.text = CustomString.Formats(Localization.Get("GachaForm2_EndTime_Label"),  this.infoGacha.endDate.ToString("MM/dd HH:mm"));
			}
		}
	}
	
	/// <summary>
	/// ボタンにアクションを振る
	/// </summary>
	public void SetAction(Action onPay, Action onFree1, Action onFree10, Action onDetail)
	{
		// 有料ガチャ購入ボタン
		if (this.view.btnPayment != null && this.view.btnPayment.btn != null)
		{
			// SetAction hides the payment button even when UpdateUI showed it, so the usual order
			// of Create and then SetAction leaves it hidden while still giving it a handler.
			this.view.btnPayment.btn.gameObject.SetActive(false);
			GameView.UpdateButtonAction(this.view.btnPayment.btn.gameObject, () => onPay(), 1);
		}
		
		// ガチャ回すボタン
		if (this.view.btnFree1 != null && this.view.btnFree1.btn != null)
		{
			GameView.UpdateButtonAction(this.view.btnFree1.btn.gameObject, () => onFree1(), 1);
		}
		
		// ガチャ10回ボタン
		if (this.view.btnFree10 != null && this.view.btnFree10.btn != null)
		{
			GameView.UpdateButtonAction(this.view.btnFree10.btn.gameObject, () => onFree10(), 1);
		}
		
		// 詳細見れるよ
		if (this.view.btnDetail != null)
		{
			GameView.UpdateButtonAction(this.view.btnDetail.gameObject, () => onDetail(), 1);
		}
	}
}
