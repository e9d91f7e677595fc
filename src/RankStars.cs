/*
 * Serializable holder for the star sprites and their container, set through UnitFrameView and
 * driven by the frame components.
 */
using System;
using UnityEngine;

[Serializable]
public class RankStars
{
	public UISprite[] rankStars;

	public GameObject obj;

	public void SetShowAll (bool isShow)
	{
		if (obj == null)
			return;
		obj.SetActive (isShow);
	}

	/// <summary>
	/// Without rareMax, unfilled positions are blank rather than off: rare 3 over 5 sprites gives
	/// on, on, on, blank, blank.
	/// </summary>
	protected void SetRankStar (UISprite[] sprites, int rare)
	{
		if (sprites == null) {
			return;
		}
		int length = sprites.Length;
		for (int i = 0; i < length; i++) {
			if (i + 1 <= rare) {
				if (i + 1 == MasterDefineModel.GetRareMax()) {
					sprites [i].spriteName = "rank_star_on_5";
				} else {
					sprites [i].spriteName = "rank_star_on";
				}
			} else {
				sprites [i].spriteName = string.Empty;
			}
		}
	}

	/// <summary>
	/// Example with 5 sprites, rare 2 and rareMax 4: on, on, off, off, blank. A filled star whose
	/// position equals GetRareMax uses rank_star_on_5 instead.
	/// </summary>
	protected void SetRankStar (UISprite[] sprites, int rare, int rareMax)
	{
		if (sprites == null) {
			return;
		}
		int length = sprites.Length;
		for (int i = 0; i < length; i++) {

			if (i+1 > rareMax) {
				sprites [i].spriteName = string.Empty;
			} else if (i+1 <= rare) {
				if (i + 1 == MasterDefineModel.GetRareMax()) {
					sprites [i].spriteName = "rank_star_on_5";
				} else {
					sprites [i].spriteName = "rank_star_on";
				}
			} else {
				sprites [i].spriteName = "rank_star_off";
			}
		}
	}

	public void SetRankStars (int rare)
	{
		SetRankStar (rankStars, rare);
	}

	public void SetRankStars (int rare,int rareMax)
	{
		SetRankStar (rankStars, rare,rareMax);
	}
}
