using UnityEngine;
using System;

/// <summary>
/// フレンドソートウィンドウアクション.
/// </summary>
public class FriendSortWindowAction : CommonWindowAction {
	// Action格納用
	private Action onCallback;

	/// <summary>
	/// 生成.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="depth">Depth.</param>
	public static GameObject Create(GameObject parent, int depth, Action callback)
	{
		GameObject obj = GameView.CreateObject ("UI/Friend/FriendSortWindow", parent, depth);
		FriendSortWindowAction act = obj.AddComponentSafe<FriendSortWindowAction> ();
		
		act.onCallback = callback;
		act.OnStartAct.AddListener (() =>
		{
			act.Init ();
			act.UpdateUI ();
		});
		
		act.PlayWindow ();
		return obj;
	}

	/// <summary>
	/// 文言を返却.
	/// </summary>
	protected override string ButtonTextNG {
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// 文言を返却.
	/// </summary>
	protected override string ButtonTextOK {
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// UIの更新.
	/// </summary>
	public void UpdateUI ()
	{
	}

	/// <summary>
	/// アクション.
	/// </summary>
	public void ActSort (int type)
	{
		// The key must match the one read by FriendListPageAction, typo included, or the sort will
		// not apply.
		UserModel.myUser.SetSaveDataTable ("FirendSortType", type);
		if (onCallback != null) onCallback ();
		// The window closes after the callback runs, so the list is redrawn while the window still
		// exists.
		Destroy (gameObject);
	}
}
