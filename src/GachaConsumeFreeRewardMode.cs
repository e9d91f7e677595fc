/*
 * Marks a gacha consume option as free: the value text is the localized free label, the detail
 * text is formatted with the stored count, and IsFree is always true.
 */
using UnityEngine;

public class GachaConsumeFreeRewardMode : GameConsumeRewardModel
{
	int count;
	
	public GachaConsumeFreeRewardMode(int type, int id, int value, int c) : base(type, id, value)
	{
		this.count = c;
	}
	
	public override string ValueText {
		get {
			return Localization.Get("GachaForm2_Button1_Text_Free");
		}
	}
	
	public override string GachaDetail {
		get {
			return CustomString.Formats(Localization.Get("GachaForm2_Button1_Text"),count);
		}
	}
	
	public override bool IsFree
	{
		get {
			return true;
		}
	}
}
