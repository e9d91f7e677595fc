/*
 * Holds a mission row's UI references for OrderButtonAction. Most properties fall back to a child
 * lookup by path, such as "Percent/Bar", when their serialized field is unassigned, and cache the
 * result in that field. Once a lookup finds something it is not repeated. Button is the row object
 * itself. ReceiveLabel, NoClearObj and the properties after them return their serialized fields
 * with no lookup, so they are null unless assigned in the prefab.
 */
using UnityEngine;

public class OrderButtonView : MonoBehaviour
{
	[SerializeField]
	private UILabel nameLabel;

	[SerializeField]
	private UILabel rewardLabel;

	[SerializeField]
	private GameObject clearObj;

	/// <summary>
	/// Public so OrderButtonAction can parent the reward icon here; a null value skips the icon.
	/// </summary>
	public GameObject iconPos;

	[SerializeField]
	private UILabel _timeLabel;

	[SerializeField]
	private UISprite _barSprite;

	[SerializeField]
	private UILabel _barNumLabel;

	[SerializeField]
	private GameObject recieveCompleteObj;

	[SerializeField]
	private UILabel receiveLabel;

	[SerializeField]
	private GameObject _noClearObj;

	[SerializeField]
	private GameObject percentObj;

	[SerializeField]
	private GameObject rewardTitleObj;

	[SerializeField]
	private BoxCollider bgCollider;

	[SerializeField]
	private UISprite rewardBgSprite;

	public UILabel OrderName
	{
		get
		{
			if (nameLabel == null)
			{
				// If the child lookup also returns null, the next access searches again.
				nameLabel = CustomGameObject.FindComponent<UILabel>(base.gameObject, "Name");
			}
			return nameLabel;
		}
	}

	public UILabel RewardLabel
	{
		get
		{
			if (rewardLabel == null)
			{
				rewardLabel = CustomGameObject.FindComponent<UILabel>(base.gameObject, "RewardLabel");
			}
			return rewardLabel;
		}
	}

	public GameObject Clear
	{
		get
		{
			if (clearObj == null)
			{
				clearObj = CustomGameObject.FindChild(base.gameObject, "Clear");
			}
			return clearObj;
		}
	}

	public GameObject Button
	{
		get
		{
			return base.gameObject;
		}
	}

	public UILabel timeLabel
	{
		get
		{
			if (_timeLabel == null)
			{
				_timeLabel = CustomGameObject.FindComponent<UILabel>(base.gameObject, "Deadline");
			}
			return _timeLabel;
		}
	}

	public UISprite BarSprite
	{
		get
		{
			if (_barSprite == null)
			{
				_barSprite = CustomGameObject.FindComponent<UISprite>(base.gameObject, "Percent/Bar");
			}
			return _barSprite;
		}
	}

	public UILabel BarNumLabel
	{
		get
		{
			if (_barNumLabel == null)
			{
				_barNumLabel = CustomGameObject.FindComponent<UILabel>(base.gameObject, "Percent/Num");
			}
			return _barNumLabel;
		}
	}

	public GameObject RecieveComplete
	{
		get
		{
			if (recieveCompleteObj == null)
			{
				recieveCompleteObj = CustomGameObject.FindChild(base.gameObject, "RecieveComplete");
			}
			return recieveCompleteObj;
		}
	}

	/// <summary>
	/// No lookup fallback here; UpdateUI writes to this label, so it has to be assigned in the
	/// prefab.
	/// </summary>
	public UILabel ReceiveLabel
	{
		get
		{
			return receiveLabel;
		}
	}

	public GameObject NoClearObj
	{
		get
		{
			return _noClearObj;
		}
	}

	public GameObject PercentObj
	{
		get
		{
			return percentObj;
		}
	}

	public GameObject RewardTitleObj
	{
		get
		{
			return rewardTitleObj;
		}
	}

	public BoxCollider BgCollider
	{
		get
		{
			return bgCollider;
		}
	}

	public UISprite RewardBgSprite
	{
		get
		{
			return rewardBgSprite;
		}
	}
}
