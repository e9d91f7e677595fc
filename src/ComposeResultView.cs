/*
 * Holds inspector references for the compose result screen. ComposeResultAction reads its buttons,
 * sprite, status rows, banners and labels, while the nested serializable helpers fill their own
 * labels and skip any that are unassigned. Awake moves the attack icon's label once on load.
 */
using System;
using UnityEngine;

public class ComposeResultView : MonoBehaviour
{
	[Serializable]
	public class TextLimitView
    {
		public GameObject parent = null;
		public UILabel lv = null;
		public UILabel upNum = null;
		public void SetInfo(int lvNum, int num)
		{
			if (this.parent != null)
			{
				this.parent.SetActive(true);
			}
			if (lv != null)
			{
				this.lv.text = lvNum.ToString();
			}
			if (this.upNum != null)
			{
				this.upNum.text = num.ToString();
			}
		}
	}

	[Serializable]
	public class UnitLvView
	{
		public UILabel beforeLv = null;
		public UILabel afterLv = null;
		public UILabel needExp = null;
		public UILabel needExpNum = null;
		public UILabel maxLv = null;
		public UILabel powerUpNum = null;
		public UISlider baseExpSlider = null;
		public UISlider afterExpSlider = null;
		/// <summary>
		/// Writes the after count over the max, wrapped in an NGUI color tag when it exceeds the
		/// before count; with no label assigned, the call does nothing.
		/// </summary>
		public void SetPowerUp(int bNum, int aNum, int max)
		{
			if (this.powerUpNum == null)
			{
				return;
			}
			if (aNum > bNum)
			{
				this.powerUpNum.text = CustomString.Formats("[ffff00]{0}[-]/{1}", aNum, max);
			}
			else
			{
				this.powerUpNum.text = CustomString.Formats("{0}/{1}", aNum, max);
			}
		}
	}

	[Serializable]
	public class TextEvolutionView
	{
		public GameObject parent = null;
		public RankStars rankStars = null;
		public void SetInfo(int rare, int maxRare)
		{
			if (this.parent != null)
			{
				this.parent.SetActive(true);
			}
			if (this.rankStars != null)
			{
				this.rankStars.SetRankStars(rare, maxRare);
			}
		}
	}

	public UIButton baseBtn = null;
	public UIButton materialBtn = null;

	/// <summary>
	/// ComposeResultAction uses index 0 for HP, 2 for attack or Mat, 3 for Def, 5 for Mdf, 7 for
	/// level and 8 for total power.
	/// </summary>
	public UnitStatusValueView[] unitStatus = null;

	public UISprite unitSprite = null;
	public TextLimitView limitView = null;
	/// <summary>
	/// UpdateText activates index 0, 1 or 2 from the result code and never deactivates the others.
	/// </summary>
	public GameObject[] animTexts = null;
	public TextEvolutionView evolutionView = null;
	public UILabel plusLabel = null;
	public UnitAttackIcon unitAttackIcon = null;

    void Awake()
	{
		//攻撃タイプの位置調整
		var gobj = CustomGameObject.FindChild(unitAttackIcon.transform.parent.gameObject, "Label");
		gobj.transform.localPosition = new Vector3(-184, 4, 0);
	}
}
