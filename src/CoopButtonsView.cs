/*
 * Holds the widget references for one coop entry row and updates two of them: the CP cost label
 * and a single ownership mark.
 */
using UnityEngine;

public class CoopButtonsView : MonoBehaviour
	{
		public UISlider hpSlider;

		public UILabel playerNameLabel;

		public UILabel titleLabel;

		public UILabel entryLabel;

		public UILabel rewardDetailLabel;

		public UILabel numCombatLabel;

		public UILabel timeLimitLabel;

		public GameObject buttonObj;

		public GameObject detailBtn;

		public GameObject friendMarkObj;

		public GameObject guildMarkObj;

		public GameObject mineMarkObj;

		public GameObject unitParentObj;

		public GameObject winObj;

		public GameObject loseObj;

		public UILabel cpUseLabel;

		public UIButton helpBtn;

		public GameObject rewardPos;

		public UILabel timeLabel;

		public void SetUseCp(int num)
		{
			// Zero or a negative cost hides the label instead of showing "0".
			if (num <= 0)
			{
				this.cpUseLabel.gameObject.SetActive(false);
				return;
			}
			this.cpUseLabel.gameObject.SetActive(true);
			this.cpUseLabel.text = num.ToString();
		}

		public void SetMark(bool isMine, bool isGuild, bool isFriend)
		{
			this.mineMarkObj.SetActive(isMine);
			// The marks exclude each other, with mine ahead of guild and guild ahead of friend.
			// For example, isMine=false, isGuild=true and isFriend=true shows only the guild mark.
			this.guildMarkObj.SetActive(isGuild && !isMine);
			this.friendMarkObj.SetActive(isFriend && !isGuild && !isMine);
		}
	}
