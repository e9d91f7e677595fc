/*
 * Gives helper-button behaviour components a base that forwards friend, friend-point and
 * unit-status display calls to a BaseHelperButtonView and exposes that view's widgets as protected
 * properties. The view reference is either serialized or filled by SetBaseView from the same
 * GameObject, and most members dereference it, so it must be set before they are used.
 */
using UnityEngine;

public class BaseHelperButtonAction : MonoBehaviour {
	
	[SerializeField]
	protected BaseHelperButtonView	baseView;
	
	/// <summary>
	/// Looks up the view on this GameObject; if none is attached, baseView ends up null and later
	/// forwarding calls would throw.
	/// </summary>
	protected void SetBaseView()
	{
		baseView = GetComponent<BaseHelperButtonView>();
	}
	
	protected GameObject FriendObj { get { return baseView.friend; } }
	protected UILabel PlayerNameLabel { get { return baseView.playerName; } }
	protected UILabel St3Label { get { return baseView.st3Label; } }
	protected GameObject StarObj { get { return null; } }
	protected UILabel StarUpLabel { get { return null; } }
	protected UILabel FpLabel { get { return baseView.fpLabel; } }
	protected UILabel DateLabel { get { return baseView.date; } }
	protected virtual GameObject UnitDollPosObj { get { return baseView.unitPos; } }
	protected GameObject FriendFavoriteObj { get { return baseView.favorite; } }
	
	
	public void SetFirnd (GameUnitModel gameUnit)
	{
		baseView.SetFirnd (gameUnit);
	}
	
	public void FriendPointShow(bool show)
	{
		baseView.FriendPointShow(show);
	}
	
	public void SetUnitStatus(GameUnitModel gameUnit)
	{
		baseView.SetUnitStatus (gameUnit);
	}
}
