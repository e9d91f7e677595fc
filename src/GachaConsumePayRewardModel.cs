/*
 * A paid gacha consume option capped by count. Once the player's pay count in the UserGachaModel
 * for the stored gacha id reaches count, both CheckConsume and IsBtnEnabled return false. Below
 * that, they defer to the base checks. The user gacha is looked up again on each read.
 */
using UnityEngine;

public class GachaConsumePayRewardModel : GameConsumeRewardModel
{
	int count;
	int infoGachaId;
	
	public GachaConsumePayRewardModel(int type, int id, int value, int c, int gachaId) : base(type, id, value)
	{
		count = c;
		infoGachaId = gachaId;
	}	
	
	private UserGachaModel userGacha {
		get {
			return UserGachaModels.Instance.FindGachaId(this.infoGachaId);
		}
	}
	
	public override string GachaDetail {
		get {
			return CustomString.Formats(Localization.Get("GachaForm2_ButtonToll1_Text"), this.count);
		}
	}
	
	public override bool IsPay {
		get {
			return true;
		}
	}
	
	public override bool CheckConsume ()
	{
		if (this.userGacha.PayCount >= this.count) {
			return false;
		}
		return base.CheckConsume ();
	}
	
	public override bool IsBtnEnabled {
		get {
			if (this.userGacha.PayCount >= this.count) {
				return false;
			}
			return base.IsBtnEnabled;
		}
	}
}
