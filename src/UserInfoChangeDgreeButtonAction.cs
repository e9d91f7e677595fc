/*
 * One selectable title button. Init shows the title's name, enables the button only when
 * IsMyEnable, and keeps the title id, which SetShowSelect compares against the selected id to show
 * or hide the highlight. Reset fills any unassigned references from the object and its named
 * children.
 */
using UnityEngine;

public class UserInfoChangeDgreeButtonAction : MonoBehaviour 
{
	[SerializeField]
	GameObject selectObj;
	[SerializeField]
	UILabel degreelabel;
	[SerializeField]
	UIButton btn;
	[SerializeField]
	UIButton detailBtn;
	int titleId;

	public static UserInfoChangeDgreeButtonAction Create(GameObject parent)
	{
		GameObject obj = GameView.CreateObject("UI/UserInfo/ButtonUserInfoChangeDegree", parent);
		UserInfoChangeDgreeButtonAction script = obj.AddComponentSafe<UserInfoChangeDgreeButtonAction>();

		return script;
	}

	public void Init(MasterTitleModel title)
	{
		if(title == null) return;
		if(degreelabel != null)
		{
			degreelabel.text = title.name;
		}

		if(btn != null)
		{
			btn.isEnabled = title.IsMyEnable;
		}

		titleId = title.id;
	}

	/// <summary>
	/// Shows the highlight only on buttons whose title id matches, so passing the selected id to
	/// every button highlights just the matching ones.
	/// </summary>
	public void SetShowSelect(int id)
	{
		if(selectObj != null)
		{
			selectObj.SetActive(titleId == id);
		}
	}

	public UIButton Btn
	{
		get{return btn;}
	}

	public UIButton DetailBtn
	{
		get{ return detailBtn;}
	}

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset; references that are
	/// already assigned are kept.
	/// </summary>
	void Reset()
	{
		if(selectObj == null)
		{
			selectObj = this.gameObject.FindChild("Select");
		}

		if(degreelabel == null)
		{
			degreelabel = this.gameObject.FindComponent<UILabel>("Degree");
		}

		if(btn == null)
		{
			btn = this.gameObject.GetComponent<UIButton>();
		}

		if(detailBtn == null)
		{
			detailBtn = this.gameObject.FindComponent<UIButton>("Collider");
		}
	}
}
