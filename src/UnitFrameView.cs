/*
 * References to a unit frame's sprites, labels and objects, assigned in the inspector and read by
 * every frame component through view.
 */
using UnityEngine;

public class UnitFrameView: MonoBehaviour
{
	public UISprite unitIcon;
	public UISprite element;
	public UISprite unitFrame;
	public UISprite batch;
	public UILabel levelLabel;
	public UILabel plusLabel;
	public UILabel powerCountLabel;
	public UILabel centerText;

	public GameObject favoriteObj;

	public GameObject selectObj;

	public GameObject buttonObj;

	public UIDragScrollView buttonScrollView;

	public RankStars rankStars;

	void Start()
	{
		// Falls back to the drag handler on buttonObj when none was assigned.
		if(buttonObj != null && buttonScrollView == null){
			buttonScrollView = buttonObj.GetComponent<UIDragScrollView>();
		}
	}
}
