/*
 * Holds inspector-assigned label and collider references for a compose-item button and exposes
 * them read-only; ComposeItemAction uses iconPos as the icon parent and button as the clickable
 * object.
 */
using UnityEngine;

public class ComposeItemButtonView : MonoBehaviour {
	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UILabel _detailLabel;
	[SerializeField] private UILabel _composeInfoLabel;
	[SerializeField] private UILabel _countLabel;
	[SerializeField] private BoxCollider _buttonCollider;
	public GameObject iconPos;
	public GameObject button;

	public UILabel NameLabel {
		get {
			return _nameLabel;
		}
	}

	public UILabel DetailLabel {
		get {
			return _detailLabel;
		}
	}

	public UILabel ComposeInfoLabel {
		get {
			return _composeInfoLabel;
		}
	}

	public UILabel CountLabel {
		get {
			return _countLabel;
		}
	}

	public BoxCollider ButtonCollider {
		get {
			return _buttonCollider;
		}
	}
}
