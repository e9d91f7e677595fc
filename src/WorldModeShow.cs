/*
 * Shows or hides one object for night mode. Both Init overloads need night mode active. The first
 * also needs at least one NORMAL_EX world; the second needs the given world to be NORMAL_EX.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ナイトモード選択画面の表示切替
/// </summary>
public class WorldModeShow : MonoBehaviour {

	[SerializeField]
	GameObject showObj;
	
	public void Init()
	{
		if (showObj == null) return;
		var active = MasterDefineModel.IsActiveNightMode();
		if (active) {
			List<MasterWorldModel> open = MasterWorldModels.Instance.GetWorldList(MasterWorldModel.DefineType.NORMAL_EX);
			active = !CustomList.IsEmpty(open);
		}
		showObj.SetActive(active);
	}

	public void Init(MasterWorldModel world)
	{
		// A missing object or a null world leaves the object as it is.
		if (showObj == null || world == null) return;
		var active = MasterDefineModel.IsActiveNightMode();
		if (active) {
			active = world.IsType(MasterWorldModel.DefineType.NORMAL_EX);
		}
		showObj.SetActive(active);
	}
}
