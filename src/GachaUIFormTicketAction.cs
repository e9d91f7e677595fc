/*
 * Builds the side panel for a ticket gacha and fills it from an InfoGachaModel. The panel shows
 * the ticket icon, name, detail text, owned ticket count and end date, plus single and multi draw
 * buttons. Each button is filled through BtnView.Set, which hides a button when the cost is null.
 * The caller attaches the draw and detail callbacks with SetAction after Create.
 */
using System;
using UnityEngine;

/// <summary>
/// ガチャのイベントで見る右側のやつ(チケットガチャ用)
/// </summary>
public class GachaUIFormTicketAction : MonoBehaviour
{
	/// <summary>
	/// Create
	/// </summary>
	/// <param name="parent">parent</param>
	/// <param name="gacha">gacha</param>
	/// <returns>GachaUIFormTicketAction</returns>
	public static GachaUIFormTicketAction Create(GameObject parent, InfoGachaModel gacha)
	{
        var ret = GameView.CreateObject("UI/Gacha/GachaFormTicket", parent);

		// アタッチ
		var act = ret.AddComponentSafe<GachaUIFormTicketAction>();
		// The UI is filled on creation; the buttons have no action until SetAction is called.
		act.UpdateUI(gacha);

		return act;
	}
	
	/// <summary>
	/// 画面の部品
	/// </summary>
	[Serializable]
	public class View
	{
		/// <summary>1回ボタン</summary>
		public BtnView btn1;

		/// <summary>10回ボタン</summary>
		public BtnView btn10;

		/// <summary>チケットのアイコン</summary>
		public UISprite icon;

		/// <summary>詳細表示</summary>
		public UIButton btnDetail;

		/// <summary>ガチャ詳細の文</summary>
		public UILabel detail;

		/// <summary>持っているチケットの枚数</summary>
		public UILabel nowNum;

		/// <summary>ガチャの名前書く</summary>
		public UILabel name;

		/// <summary>期間限定ガチャの期間表示用</summary>
		public UILabel endDate;
	}
	
	[Serializable]
	public class BtnView
	{
		/// <summary>button.</summary>
		public UIButton btn;

		/// <summary>使うチケットのアイコン</summary>
		public UISprite icon;

		/// <summary>使う枚数</summary>
		public UILabel num;

		public void Set(GameConsumeRewardModel reward)
		{
			// A slot with no button assigned is left untouched.
			if (this.btn == null) { return; }
			if (reward == null)
			{
				// SetActive is called only when the state actually changes, both here and when
				// showing.
				if (this.btn.gameObject.activeSelf)
				{
					this.btn.gameObject.SetActive(false);
				}
				return;
			}
			
			if (!this.btn.gameObject.activeSelf)
			{
				this.btn.gameObject.SetActive(true);
			}
			// The button may stay visible but disabled, depending on IsBtnEnabled.
			this.btn.isEnabled = reward.IsBtnEnabled;
			
			// 使う枚数
			if (this.num != null)
			{
				this.num.text = reward.ValueText;
			}
			
			// 使うチケットのアイコン
			if (this.icon != null)
			{
				// Type 1 clears the button icon instead of setting it from the cost.
				if( reward.type != 1 ) {
					reward.ChangeIconSprite(this.icon);
				} else {
					this.icon.spriteName = string.Empty;
				}
			}
		}
	}
	
	/// <summary>View</summary>
	[SerializeField]
	private View view = null;
	
	/// <summary>
	/// ガチャのクラス
	/// </summary>
	private InfoGachaModel infoGacha;
	
	/// <summary>
	/// ガチャの設定
	/// </summary>
	/// <param name="info">Info.</param>
	public void UpdateUI(InfoGachaModel info)
	{
		this.infoGacha = info;
		
		// ガチャに使うチケットのアイコン
		if (this.view.icon != null)
		{
			// The panel's ticket icon always comes from the single cost, even when only the multi
			// button applies.
			GameConsumeRewardModel ret = this.infoGacha.ConsumeSingle;
			ret.ChangeIconSprite(this.view.icon);
		}

		if (this.view.btn1 != null)
		{
			// 回す1回
			GameConsumeRewardModel ret = this.infoGacha.ConsumeSingle;
			this.view.btn1.Set(ret);
		}
		
		if (this.view.btn10 != null)
		{
			// 回す10回
			GameConsumeRewardModel ret = this.infoGacha.ConsumeMulti;
			this.view.btn10.Set(ret);
		}
		
		// ガチャの名前
		if (this.view.name != null)
		{
			this.view.name.text = info.name;
		}
		
		// ガチャの詳細
		if (this.view.detail != null)
		{
			this.view.detail.text = info.detail;
		}
		
		// 持っているチケットの枚数
		if (this.view.nowNum != null)
		{
			// The owned count is also read from the single cost, so ConsumeSingle must be present
			// for this gacha.
			this.view.nowNum.text = this.infoGacha.ConsumeSingle.NowHaveCount.ToString();
		}
		
		// 期間
		if (this.view.endDate != null)
		{
			// A gacha without a limit shows the NONE text instead of hiding the label.
			if (info.IsShowLimit)
			{
				this.view.endDate.text = CustomString.Formats(Localization.Get("GachaForm2_EndTime_Label"),  this.infoGacha.endDate.ToString("MM/dd HH:mm"));
			}
			else
			{
				this.view.endDate.text = Localization.Get("NONE");
			}
		}
	}
	
	/// <summary>
	/// ボタンにアクションを振る
	/// </summary>
	public void SetAction(Action onFree1, Action onFree10, Action onDetail)
	{
		// ガチャ回すボタン
		if (this.view.btn1 != null)
		{
			// Unlike BtnView.Set, this expects btn to be assigned whenever the view itself is
			// present.
			GameView.UpdateButtonAction(this.view.btn1.btn.gameObject, () => onFree1(), 1);
		}
		
		// ガチャ10回ボタン
		if (this.view.btn10 != null)
		{
			GameView.UpdateButtonAction(this.view.btn10.btn.gameObject, () => onFree10(), 1);
		}
		
		// 詳細見れるよ
		if (this.view.btnDetail != null)
		{
			GameView.UpdateButtonAction(this.view.btnDetail.gameObject, () => onDetail(), 1);
		}
	}
}
