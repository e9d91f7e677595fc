/*
 * Shows a single-button tip window whose title and body come from a data dictionary, and runs an
 * optional callback when it is closed. Unlike the other windows, Create calls Init and UpdateUI
 * straight away instead of waiting for OnStartAct.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using MiniJSON;

public class InfoTipsWindowAction : CommonWindowAction
{
	System.Action onClose;
	public static GameObject Create(GameObject parent, int depth, object data, System.Action close = null)
	{
		var window = GameView.CreateObject ("UI/Window/WarningFit", parent, depth);
		var act = window.AddComponentSafe <InfoTipsWindowAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.onClose = close;
		act.Init(data);
		act.UpdateUI();
		act.PlayWindow();

		return window;
	}

	/// <summary>
	/// Title and Detail index the dictionary directly, so the data passed to Init must be a
	/// string-keyed dictionary with "title" and "detail" entries.
	/// </summary>
	protected override string Title { get { return list["title"].ToString(); } }
	protected override string Detail { get { return list["detail"].ToString(); } }
	protected override string ButtonTextNG         { get { return Localization.Get ("CLOSE"); } }

	Dictionary<string, System.Object> list = new Dictionary<string, System.Object >();
	public void Init(object data)
	{
		list = data as Dictionary<string, System.Object >;
		SingleMode ();
		base.Init();
	}

	public void UpdateUI()
	{
	}

	public override void ActionNG()
	{
		// The callback runs before the window is destroyed.
		if(onClose != null) onClose();
		GameObject.Destroy(this.gameObject);
	}
}
