/*
 * Shows the name, rank stars, element, level, plus value and power-up count for one member of the
 * currently selected party. The whole object is hidden when there is no selection or no member at
 * the given position.
 */
using UnityEngine;

public class HomeUnitInfo : MonoBehaviour {

	[SerializeField]
	View view;

	[System.Serializable]
	public class View {
		public UILabel name;
		public UISprite rank;
		public UISprite element;
		public UILabel level;
		public UILabel plus;
		public RankStars rankStars;
		public UILabel powerUplabel;
		public GameObject powerupObj;
	}

	public void UpdateUnitInfo(int unitp){
		UserUnitModel model = UserPartyModels.Instance.GetNowSelect() != null ? 
			UserPartyModels.Instance.GetNowSelect().GetMemeber(unitp) :
			null;
		UpdateUnitInfo(model);
	}

	void UpdateUnitInfo(UserUnitModel userUnit){
	
		GameObject self = gameObject;
		
		if(userUnit == null){
			self.SetActive(false);
			return;
		}
		
		self.SetActive(true);
		
		view.name.text = userUnit.masterUnit.name;
		view.rankStars.SetRankStars(userUnit.rare, userUnit.rareMax);
		view.element.spriteName = GameUIDefine.IconElementSpriteKey(userUnit.element);
		view.level.text = userUnit.lv.ToString();
		// The plus value is wrapped in NGUI color markup, so 3 shows as a green "+3"; zero or less
		// clears the label.
		view.plus.text = userUnit.totalPlus > 0 ? "[00FF00]+" + userUnit.totalPlus + "[-]" : string.Empty;
		
		// The power-up badge is shown only for a positive count.
		if (userUnit.powerUpCount > 0){
			view.powerupObj.SetActive(true);
			view.powerUplabel.text = userUnit.powerUpCount.ToString();
		}else{
			view.powerupObj.SetActive(false);
		}
	}
}
