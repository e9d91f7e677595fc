/*
 * Lists the titles of one type so the player can pick a new front or back title, with a button
 * that cycles a filter between all titles, enabled ones only and the rest. Init starts from the
 * player's current title of that type and builds the list in a coroutine that reuses pooled
 * buttons, adding one per frame. Taps move the highlight, and long presses open title details. OK
 * sends both title ids to UserController.ChangePlayerTitle with the chosen one replaced, or just
 * closes when nothing changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserInfoChangeDegreeWindow : CommonWindowAction
{
	[SerializeField]
	UIGrid grid;

	[SerializeField]
	GameObject filterBtn;
	[SerializeField]
	GameObject[] filterList;

	/// <summary>
	/// The title id currently highlighted; it starts as the player's title of this type and changes
	/// only when an enabled title is tapped.
	/// </summary>
	int selectId;

	/// <summary>
	/// Button pool reused by index across rebuilds; it only grows.
	/// </summary>
	List<UserInfoChangeDgreeButtonAction> objList = new List<UserInfoChangeDgreeButtonAction>();

	Coroutine corList;

	int filter = 0;
	/// <summary>
	/// 1 edits the front title and any other value edits the back title, as ActionOK shows.
	/// </summary>
	int type = 1;

	public static UserInfoChangeDegreeWindow Create(int depth, int type)
	{
		GameObject obj = GameView.CreateObject("UI/UserInfo/UserInfoChangeDegreeWindow", GameCore.instance.Main);
		UserInfoChangeDegreeWindow act = obj.AddComponentSafe<UserInfoChangeDegreeWindow>();
		obj.SetUIPanelDepthAll(depth);
		act.type = type;
		act.OnStartAct.AddListener(() =>{
			act.Init();
		});

		act.PlayWindow();
		return act;
	}

	public override void Init()
	{
		base.Init();
		SetFilterBtn();

		if(filterBtn != null)
		{
			GameView.UpdateButtonAction(filterBtn, () => ActFilter());
		}

		selectId = UserModel.myUser.UserStatus.GetTitleId(type);

		SetList(type);

	}

	void SetList(int type)
	{
		// Stopping the previous run keeps two coroutines from filling the pool at once after quick
		// filter taps.
		if(corList != null)
		{
			StopCoroutine(corList);
		}
		corList = StartCoroutine(CorList(type));
	}

	IEnumerator CorList(int type)
	{
		if(grid == null) yield break;

		// Hides every pooled button first, so buttons beyond the new list's length stay hidden.
		foreach(UserInfoChangeDgreeButtonAction obj in objList)
		{
			if(obj == null) continue;
			obj.gameObject.SetActive(false);
		}

		GameObject parent = grid.gameObject;
		List<MasterTitleModel> list = MasterTitleModels.Instance.FindTypeShow(type);
		list = FilterList(list);

		int i = 0;
		foreach(MasterTitleModel title in list)
		{
			// Takes the pooled button at index i, and creates and pools a new one when none is
			// returned.
			UserInfoChangeDgreeButtonAction act = CustomList.GetAt(objList, i);
			if(act == null)
			{
				act = UserInfoChangeDgreeButtonAction.Create(parent);
				objList.Add(act);
			}

			act.gameObject.SetActive(true);
			act.Init(title);
			act.SetShowSelect(selectId);

			// Per-iteration copies for the closures below.
			int id = title.id;
			MasterTitleModel tTitle = title;
			GameView.UpdateButtonAction(act.Btn.gameObject, 
				()=>
				{
					// Titles the player cannot use are not selectable; a valid tap repaints the
					// highlight on every pooled button.
					if(tTitle.IsMyEnable)
					{	
						selectId = id;
						foreach(UserInfoChangeDgreeButtonAction obj in objList)
						{
							obj.SetShowSelect(selectId);
						}
					}
				});

			// A long press on either the button or its detail button opens the title detail at
			// depth 4000.
			GameView.UpdateLongButtonAction(act.Btn.gameObject, _ => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().UserTitleDetail(tTitle, 4000)));
			GameView.UpdateLongButtonAction(act.DetailBtn.gameObject, _ => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().UserTitleDetail(tTitle, 4000)));

			grid.Reposition();
			++i;
			yield return null;
		}
	}

	/// <summary>
	/// Filter 1 keeps the enabled titles, 2 keeps the rest, and any other value returns the list
	/// unchanged.
	/// </summary>
	List<MasterTitleModel> FilterList(List<MasterTitleModel> list)
	{
		if(Filter == 1)
		{
			list = list.FindAll(x => x.IsMyEnable);
		}
		else if(Filter == 2)
		{
			list = list.FindAll(x => !x.IsMyEnable);
		}

		return list;
	}

	#region Filter

	/// <summary>
	/// Incrementing cycles through 0, 1 and 2, then wraps back to 0 at 3.
	/// </summary>
	int Filter
	{
		get
		{
			return filter;
		}
		set
		{
			filter = value;
			if(filter >= 3)
			{
				filter = 0;
			}
			else if(filter <= -1)
			{
				filter = 3;
			}
		}
	}

	/// <summary>
	/// Shows only the filterList entry at the current filter index and hides the others.
	/// </summary>
	void SetFilterBtn()
	{
		if(filterList != null)
		{
			foreach(GameObject obj in filterList)
			{
				if(obj != null) obj.SetActive(false);
			}

			GameObject showObj = filterList.GetAt(filter);
			if(showObj != null) showObj.SetActive(true);
		}
	}

	void ActFilter()
	{
		++Filter;
		SetList(type);
		SetFilterBtn();
	}

	#endregion

	protected override string ButtonTextOK 
	{
		get{ return string.Empty;}
	}

	protected override string ButtonTextNG
	{
		get{ return string.Empty;}
	}

	/// <summary>
	/// If the selection equals the current title of this type, the window closes without a request;
	/// e.g. type 2 with back title 7 and selectId 9 sends the current front id and 9.
	/// </summary>
	public override void ActionOK()
	{
		int titleId1 = UserModel.myUser.UserStatus.frondTitleId;
		int titleId2 = UserModel.myUser.UserStatus.backTitleId;
		if(type == 1)
		{
			if(titleId1 == selectId)
			{
				ActionClose();
				return;
			}
			else
			{
				titleId1 = selectId;
			}
		}
		else
		{
			if(titleId2 == selectId)
			{
				ActionClose();
				return;
			}
			else
			{
				titleId2 = selectId;
			}
		}

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().ChangePlayerTitle(titleId1, titleId2));
		ActionClose();
	}
}
