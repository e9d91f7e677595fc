/*
 * Queues mission-clear windows and shows them one at a time. AddShowMission records mission ids in
 * a static list kept sorted with normal missions first. After waiting for any fade, the
 * CheckMissionClearWindow coroutine pops the head, shows its window and waits for isEnd before
 * showing the next. A static flag stops a second run of the coroutine while one is draining the
 * queue. Pressing OK closes a window and reloads mission data; Update closes it once it has faded
 * out, for missions that are not detail windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderDetailWindowAction : CommonWindowAction
{
	[Serializable]
	public class View
	{
		public UILabel missionDetail;

		public UILabel otherDetail;

		public GameObject[] charaList;
	}

	protected MasterMissionModel masterMission;

	/// <summary>
	/// Set when the window closes; CheckMissionClearWindow polls it to know when to show the next
	/// queued window.
	/// </summary>
	protected bool isEnd;

	[SerializeField]
	private View view;

	/// <summary>
	/// Shared by all instances; true while CheckMissionClearWindow is draining nextList.
	/// </summary>
	private static bool isMissionClearWindow = false;

	private static List<int> nextList = new List<int>();

	/// <summary>
	/// Orders ids by the normal-mission flag, then by id. Normal id 12 and non-normal id 5 sort as
	/// 12, 5, while normal ids 8 and 3 sort as 3, 8. Ids without a model compare equal.
	/// </summary>
	private static int sort(int x, int y)
	{
		MasterMissionModel masterMissionModel = MasterMissionModels.Instance.FindId(x);
		MasterMissionModel masterMissionModel2 = MasterMissionModels.Instance.FindId(y);
		if (masterMissionModel == null || masterMissionModel2 == null)
		{
			return 0;
		}
		if (masterMissionModel.IsNormalMission != masterMissionModel2.IsNormalMission)
		{
			return masterMissionModel.IsNormalMission ? (-1) : 1;
		}
		return masterMissionModel.id - masterMissionModel2.id;
	}

	public static void AddShowMission(int missionId)
	{
		MasterMissionModel masterMissionModel = MasterMissionModels.Instance.FindId(missionId);
		// Ids whose model is missing are still queued; only known missions that are not shown as a
		// window are dropped.
		if (masterMissionModel != null && !masterMissionModel.IsShowWindow)
		{
			return;
		}
		nextList.Add(missionId);
		if (nextList.Count >= 2)
		{
			List<int> list = nextList;
			list.Sort(sort);
		}
	}

	private static OrderDetailWindowAction CreateNextMissionList()
	{
		if (CustomList.IsEmpty(nextList))
		{
			return null;
		}
		int id = nextList[0];
		MasterMissionModel mission = MasterMissionModels.Instance.FindId(id);
		OrderDetailWindowAction orderDetailWindowAction = Create(7100, mission);
		// The head is removed even when Create returns null, and a null result ends the caller's
		// loop while later ids stay queued.
		nextList.RemoveAt(0);
		if (orderDetailWindowAction == null)
		{
			return null;
		}
		return orderDetailWindowAction;
	}

	public static IEnumerator CheckMissionClearWindow(bool initEnd = false)
	{
		if (UserModel.myUser.IsTutorial)
		{
			yield break;
		}
		// initEnd bypasses the isEnableMissionClear switch, but the tutorial and already-running
		// checks still apply.
		if (!initEnd && !SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear)
		{
			yield break;
		}
		if (isMissionClearWindow)
		{
			yield break;
		}
		if (UserModel.myUser.IsTutorial)
		{
			yield break;
		}
		// The flag is raised only after the fade ends, so a second call made during the fade is
		// not blocked by it.
		yield return new WaitUntil(() => !GameCore.instance.IsFade());
		isMissionClearWindow = true;
		OrderDetailWindowAction act = CreateNextMissionList();
		while (act != null)
		{
			yield return new WaitUntil(() => act.isEnd);
			act = CreateNextMissionList();
		}
		isMissionClearWindow = false;
	}

	public static OrderDetailWindowAction Create(int depth = -1, MasterMissionModel mission = null)
	{
		// Without a mission, a warning window is returned with this component attached, but Init
		// and PlayWindow are not called on it.
		if (mission == null)
		{
			GameObject gameObject = WarningAction.Create(Localization.Get("Warning_MissionRewardTitle"), Localization.Get("Warning_MissionRewardDetail"), depth);
			OrderDetailWindowAction result = CustomGameObject.AddComponentSafe<OrderDetailWindowAction>(gameObject);
			return result;
		}
		if (!mission.IsShowWindow)
		{
			return null;
		}
		GameObject gameObject2 = GameView.CreateObject("UI/Window/OrderDetailWindow", GameCore.instance.Front, depth);
		OrderDetailWindowAction orderDetailWindowAction = gameObject2.GetComponent<OrderDetailWindowAction>();
		if (orderDetailWindowAction != null)
		{
			orderDetailWindowAction.masterMission = mission;
			orderDetailWindowAction.OnStartAct.AddListener(delegate
			{
				orderDetailWindowAction.Init();
			});
			orderDetailWindowAction.SingleMode();
			orderDetailWindowAction.PlayWindow();
		}
		return orderDetailWindowAction;
	}

	~OrderDetailWindowAction()
	{
		isEnd = true;
	}

	public override void Init()
	{
		base.Init();
		callbackOK = OnPressPresent;
		if (masterMission != null)
		{
			string text = CustomString.ToYellow(CustomString.Formats(Localization.Get("OrderDetailWindow_MissionDetail_Detail"), masterMission.CategoryName));
			text = CustomString.ToItalic(text);
			text = text + " " + CustomString.RemoveNewLine(masterMission.name);
			view.missionDetail.text = text;
			view.otherDetail.text = OtherDetailText;
			InitChara();
			PlayVoice();
		}
	}

	private void InitChara()
	{
		view.charaList[0].SetActive(false);
		if (masterMission != null)
		{
			// category is 1-based, so category 1 uses charaList[0]; element 0 is hidden first and
			// shown again only if chosen.
			GameObject at = CustomArray.GetAt(view.charaList, masterMission.category - 1);
			if (at != null)
			{
				at.SetActive(true);
			}
		}
	}

	private void PlayVoice()
	{
		if (!(masterMission == null))
		{
			List<string> list = new List<string>();
			// Categories 1 and 5 share one voice, and category 3 picks one of three at random; any
			// other category plays none.
			switch (masterMission.category)
			{
			case 1:
			case 5:
				list.Add("voice_unit_1_0037");
				break;
			case 2:
				list.Add("voice_unit_3_0039");
				break;
			case 3:
				list.Add("voice_unit_2_0005");
				list.Add("voice_unit_2_0006");
				list.Add("voice_unit_2_0007");
				break;
			}
			if (!CustomList.IsEmpty(list))
			{
				SoundManager.Instance.PlayUnitBattleVoice(CustomList.GetRandom(list));
			}
		}
	}

	public void OnPressPresent()
	{
		ActionClose();
		// Closing first sets isEnd and destroys the window, then MissionDataLoad(1) reloads
		// mission data.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MissionController>().MissionDataLoad(1));
	}

	public override void ActionClose()
	{
		isEnd = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Update()
	{
		// For missions that are not detail windows, the window closes itself once its sprite alpha
		// reaches zero.
		if (masterMission != null && !masterMission.IsDetailWindow && Window.GetComponent<UISprite>().alpha <= 0f)
		{
			ActionClose();
		}
	}

	private string OtherDetailText
	{
		get
		{
			return string.Empty;
		}
	}

	protected override string ButtonTextOK
	{
		get
		{
			return string.Empty;
		}
	}

	protected override string ButtonTextNG
	{
		get
		{
			return string.Empty;
		}
	}
}
