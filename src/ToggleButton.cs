/*
 * Groups a tab's toggle, badge object and button for OrderListAction.
 */
using System;
using UnityEngine;

[Serializable]
public class ToggleButton
{
	public UIToggle toggle;

	public GameObject countObj;

	public UIButton button;
}
