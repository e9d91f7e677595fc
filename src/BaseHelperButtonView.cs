/*
 * Fills a helper button from a GameUnitModel: the friend-point label and friend or favorite badge
 * come from the user's friend list and status, and a separate label shows the unit's passive
 * skills.
 */
using UnityEngine;

public class BaseHelperButtonView : MonoBehaviour {

	public UILabel playerName;
	public UILabel st3Label;
	public UILabel fpLabel;
	public UILabel date;
	public UILabel degreeName;
	
	public GameObject favorite;
	public GameObject friend;
	public GameObject unitPos;
	
	public GameObject button;
	
	public void SetFirnd (GameUnitModel gameUnit)
	{
		if (gameUnit == null) {
            return;
        }
		
		// Both badges are hidden first so a reused button shows at most one of them, and neither
		// for a non-friend.
		friend.SetActive (false);
		favorite.SetActive (false);
		
		
		// The text is overwritten in priority order: first the amount for friend or non-friend,
		// then the already-helped amount, then the localized MAX text, which wins over both when
		// the user's friend points are full.
		string friendText = string.Empty;
		UserFriendModel friends = UserFriendModels.Instance.GetFriend (gameUnit.userId);
		if (friends == null) {
			friendText = string.Format ("+{0}", MasterDefineModel.GetFriendPointByOther());
		} else {
			friendText = string.Format ("+{0}", MasterDefineModel.GetFriendPointByFriend());
			if (friends.IsFriendFavorite) {
				favorite.SetActive (true);
			} else {
				friend.SetActive (true);
			}
		}
		
		// 既にヘルプした人.
		if (UserModel.myUser.UserStatus.IsHelpOnceUser (gameUnit.userId)) {
			friendText = string.Format ("+{0}", MasterDefineModel.GetFriendPointByAlready ());
		}
		
		// フレンドポイントmax
		if (UserModel.myUser.IsMaxFriendPoint) {
			friendText = Localization.Get("MAX");
		}
		
		if (fpLabel != null) {
			fpLabel.text = friendText;
		}
		
	}
	
	public void FriendPointShow(bool show)
	{
		if (fpLabel != null) {
			fpLabel.gameObject.SetActive (show);
		}
	}
	
	public void SetUnitStatus(GameUnitModel gameUnit)
	{
		// A null unit returns early and leaves the label's previous text in place.
		if (gameUnit == null) {
            return;
        }
		
		if (st3Label != null) {
			string st3 = string.Empty;
			// Skill details are joined with no separator; null entries are skipped, and an empty
			// list sets the label to an empty string.
			foreach (MasterSkillModel skill in gameUnit.PassiveSkillList) {
				if (skill == null) {
                    continue;
                }
				st3 += skill.detail;
			}
			st3Label.text = st3;
		}
	}
	
}
