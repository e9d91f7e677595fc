/*
 * Runs the guild screens as Unity coroutines that talk to the game server and then change scene.
 * Almost every request method follows the same pattern. It blocks input with ActiveClick(false),
 * builds a GameApi with a "scene" path plus game_key and user_token, and waits on
 * ExecuteAndNowLoad. It then validates the reply with CheckErrorForJson and hands the JSON to a
 * static model such as GuildModel, GuildMemberModel, GuildUserListModel or GuildChatModel. After
 * that it either starts a Create* coroutine, which loads the matching scene and re-enables input,
 * or shows a confirmation dialog whose close callback starts a refresh such as GuildTop or
 * GuildMemberList. Removing members, leaving and destroying are first gated by the arena-event
 * restriction check at the end of the class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using Transition;

/// <summary>
/// ExecuteAndNowLoad, CheckErrorForJson and CheckOnlyForJson are not declared here, so they come
/// from CommonController; the methods below depend on them for sending requests and turning replies
/// into a JSON model.
/// </summary>
public class GuildController : CommonController {
	/// <summary>
	/// Entry point for the guild area: fetches the player's guild state and picks one of two
	/// scenes. A reply carrying is_joined:false loads GuildTopPre without storing any guild data.
	/// Any other successful reply, including one with no is_joined key at all, is treated as
	/// joined: GuildModel and GuildSelfModel are filled and GuildTop is loaded.
	/// </summary>
	public IEnumerator GuildTop()
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/get_guild_top");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		// Yielding the enumerator makes this coroutine resume only after the request has finished.
		// The literal true sits where SearchGuild and ApplyList pass their isErrorShow flag.
		yield return ExecuteAndNowLoad(gameApi, true);
		// A null result means the request or its payload failed. The method adds its own NET_ERROR
		// dialog only when gameApi.IsShowWindow is false, and in every case stops without touching
		// any model.
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		// Defers the model update and scene change by one frame after the response is handled.
		yield return null;
		if(jsonModel.CheckKey("is_joined") && !jsonModel.GetBool("is_joined"))
		{
			// Started on GameCore.instance instead of being yielded, so this coroutine finishes
			// right away while the scene transition runs on GameCore's own MonoBehaviour.
			GameCore.instance.StartCoroutine(CreateGuildTopPre());
		}
		else
		{
			// The second argument is true only here; the search results, self-invite list and
			// self-apply list all pass false into the same GuildModel.Set.
			GuildModel.Set(jsonModel, true);
			GuildSelfModel.Set(jsonModel);
			GameCore.instance.StartCoroutine(CreateGuildTop());
		}
	}

	/// <summary>
	/// Creates a guild from the entered texts, the emblem id and the four option values carried in
	/// data. A blank name is rejected before input is blocked or any request is sent. On success
	/// the user data is refreshed and, once the dialog closes, GuildTop runs again so the is_joined
	/// branch picks the next scene.
	/// </summary>
	public IEnumerator GuildCreate(string GuildName, string GuildSummary, string GuildMessage, int EmblemId, GuildOptionModel.ModeTypeData data)
	{
		// Both checks are needed: IsNullOrEmpty catches null and "", while IsNullOrWhiteSpece also
		// catches a name like "   ", which would otherwise be sent.
		if(CustomString.IsNullOrEmpty(GuildName) || CustomString.IsNullOrWhiteSpece(GuildName))
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildCreateDetail_NoName"), Localization.Get("CLOSE"), 1000);
			yield break;
		}
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/create_guild");
		// The four option values are sent as is; SearchGuild and EditGuildSetting use the same
		// parameter keys.
		gameApi.AddParam("is_join_free", data.isJosinFree);
		gameApi.AddParam("active_type", data.activeType);
		gameApi.AddParam("mood_type", data.moodType);
		gameApi.AddParam("core_time_type", data.coreTimeType);
		gameApi.AddParam("guild_name", GuildName);
		gameApi.AddParam("guild_summary", GuildSummary);
		gameApi.AddParam("guild_message", GuildMessage);
		gameApi.AddParam("emblem_id", EmblemId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		// The user data is stored before input is re-enabled, so it is already in place when the
		// dialog callback starts GuildTop.
		GameDataModel.SetDataForUser(jsonModel);
		yield return null;
		GameCore.instance.ActiveClick(true);
		// Input is re-enabled before the dialog opens so it can be closed; the callback starts
		// GuildTop on this instance rather than resolving a controller through LoadC.
		WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildCreateDetail_End"), Localization.Get("CLOSE"), ()=>
		{
			GameCore.instance.StartCoroutine(GuildTop());
		}, 1000);
	}


	/// <summary>
	/// Loads the member list into GuildMemberModel. With isChange true it switches to the
	/// GuildMemberList scene, which re-enables input after the transition. With false it stays on
	/// the current scene and re-enables input here, which suits callers that only need the data
	/// refreshed.
	/// </summary>
	public IEnumerator GuildMemberList(bool isChange = true)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/get_guild_members");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GuildMemberModel.Set(jsonModel);
		if(isChange)
		{
			GameCore.instance.StartCoroutine(CreateMemberList());
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
		// Unity treats a plain int yield as a one-frame wait. A caller stepping the enumerator
		// itself can read SUCCESS as the last Current value, whereas the failure path ends with no
		// value at all.
		yield return (int)GameDefine.iCONST.SUCCESS;
	}

	/// <summary>
	/// Changes one member's job by user_id and job_id and reports the outcome in a dialog. What
	/// happens after the dialog closes depends on JobId: 2 is the only value that reloads GuildTop,
	/// and every other id reloads the member list.
	/// </summary>
	public IEnumerator UpdateMemberJob(int UserId, int JobId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/update_guild_member_job");
		gameApi.AddParam("user_id", UserId);
		gameApi.AddParam("job_id", JobId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildJobDetail_End"), Localization.Get("CLOSE"), ()=>
		{
			if(JobId == 2)
			{
				// The refresh goes through GameCore.instance.LoadC<GuildController>() rather than
				// this, as do most of the dialog callbacks below.
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildMemberList());
			}
		}, 1000);
	}

	/// <summary>
	/// Removes a member by user id, then reloads the member list once the dialog closes.
	/// </summary>
	public IEnumerator RemoveGuildMember(int UserId)
	{
		// When the arena event restriction applies, CheckRestrictToArenaEvent has already shown
		// its dialog, so the method returns before blocking input or sending anything.
		if( CheckRestrictToArenaEvent() )
		{
			yield break;
		}

		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/remove_guild_member");
		gameApi.AddParam("user_id", UserId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildJobLeaveDetail_End"), Localization.Get("CLOSE"), ()=>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildMemberList());
		}, 1000);
	}

	/// <summary>
	/// Searches guilds by the four filter values. isErrorShow is passed to ExecuteAndNowLoad and
	/// also gates the fallback NET_ERROR dialog, so a caller can run the search quietly. Results go
	/// to GuildModel.Set with false. isChange then either loads GuildSearchResult or simply
	/// re-enables input.
	/// </summary>
	public IEnumerator SearchGuild(int joinFree, int activeType, int moodType, int coreTimeType, bool isChange = true, bool isErrorShow = true)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/search_guild");
		gameApi.AddParam("is_join_free", joinFree);
		gameApi.AddParam("active_type", activeType);
		gameApi.AddParam("mood_type", moodType);
		gameApi.AddParam("core_time_type", coreTimeType);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, isErrorShow);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow && isErrorShow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			// This is the only failure path in the class that yields a value before stopping, so a
			// caller reading the final Current sees 2 here and SUCCESS on success.
			yield return 2;
			yield break;
		}
		yield return null;
		GuildModel.Set(jsonModel, false);
		if(isChange)
		{
			GameCore.instance.StartCoroutine(CreateSearchGuildResult());
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
		yield return (int)GameDefine.iCONST.SUCCESS;
	}

	/// <summary>
	/// Searches guilds by name and always opens GuildSearchResult on success. A null or empty name
	/// makes the method return silently, with no dialog and no change to input. Unlike GuildCreate
	/// there is no whitespace check, so a name like "  " is sent.
	/// </summary>
	public IEnumerator SearchGuildName(string guildName)
	{
		if(CustomString.IsNullOrEmpty(guildName))
		{
			yield break;
		}
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/search_guild_by_name");
		gameApi.AddParam("name", guildName);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GuildModel.Set(jsonModel, false);
		GameCore.instance.StartCoroutine(CreateSearchGuildResult());
	}


	/// <summary>
	/// Joins a guild directly by id; GuildName is used only in the success text. The reply is
	/// stored with SetDataForUser, as in GuildCreate, and GuildTop is rerun from the dialog
	/// callback.
	/// </summary>
	public IEnumerator Join(int GuildId, string GuildName)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/join_guild");
		gameApi.AddParam("guild_id", GuildId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		GameDataModel.SetDataForUser(jsonModel);
		yield return null;
		GameCore.instance.ActiveClick(true);
		string desc = Localization.Get("Warning_GuildJoin_End");
		// The localized text takes the guild name through a {0} placeholder, as in AcceptInvite.
		// SendApply prepends the name instead, so its string is built differently.
		desc = string.Format(desc, GuildName);
		// When IsShowWindow is already true after a successful reply, no confirmation appears and
		// nothing in this method starts GuildTop.
		if(!gameApi.IsShowWindow)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), desc, Localization.Get("CLOSE"), ()=>
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
			}, 1000);
		}
	}

	/// <summary>
	/// Sends a join application for a guild. No model is updated and no scene changes.
	/// </summary>
	public IEnumerator SendApply(int GuildId, string GuildName)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/add_apply_guild");
		gameApi.AddParam("guild_id", GuildId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		// The dialog has no close callback, so the current scene stays as it is; the method then
		// yields SUCCESS for a caller stepping the enumerator.
		WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), GuildName + Localization.Get("Warning_GuildApply_End"), Localization.Get("CLOSE"), 1000);
		yield return (int)GameDefine.iCONST.SUCCESS;
	}

	/// <summary>
	/// Invites a user by id. The confirmation is skipped when IsShowWindow is already true, and no
	/// callback refreshes anything, so the caller keeps the current scene.
	/// </summary>
	public IEnumerator SendInvite(int UserId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/add_invite_user");
		gameApi.AddParam("user_id", UserId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		if(!gameApi.IsShowWindow)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildInviteDetail_End"), Localization.Get("CLOSE"), 1000);
		}
		yield return (int)GameDefine.iCONST.SUCCESS;
	}


	/// <summary>
	/// Fetches invite candidates into GuildUserListModel and yields SUCCESS. It neither loads a
	/// scene nor calls ActiveClick(true); CreateSearchInvite is the separate loader for the
	/// matching scene and re-enables input after its transition.
	/// </summary>
	public IEnumerator SearchInvite()
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/search_invite_users");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		// SearchInvite, InviteList and ApplyList all pass their replies to this same
		// GuildUserListModel.Set, so the scene opened next reads whichever list was fetched last.
		GuildUserListModel.Set(jsonModel);
		yield return (int)GameDefine.iCONST.SUCCESS;
	}

	/// <summary>
	/// Fetches the guild's outstanding invites into GuildUserListModel. isChange picks between
	/// loading GuildInviteList and just re-enabling input, as in GuildMemberList.
	/// </summary>
	public IEnumerator InviteList(bool isChange = true)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/get_invite_list");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GuildUserListModel.Set(jsonModel);
		if(isChange)
		{
			GameCore.instance.StartCoroutine(CreateInviteList());
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
		yield return (int)GameDefine.iCONST.SUCCESS;
	}

	/// <summary>
	/// Fetches applications to the guild. isErrorShow both reaches ExecuteAndNowLoad and gates the
	/// fallback dialog, but unlike SearchGuild the failure path yields no value.
	/// </summary>
	public IEnumerator ApplyList(bool isChange = true, bool isErrorShow = true)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/get_apply_list");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, isErrorShow);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow && isErrorShow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GuildUserListModel.Set(jsonModel);
		if(isChange)
		{
			GameCore.instance.StartCoroutine(CreateApplyList());
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
		yield return (int)GameDefine.iCONST.SUCCESS;
	}

	/// <summary>
	/// Fetches the invites the player has received. They are stored through GuildModel.Set with
	/// false, the same store the search results use, and are shown in the GuildSelfInviteList scene
	/// when isChange is true.
	/// </summary>
	public IEnumerator SelfInviteList(bool isChange = true, bool isErrorShow = true)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/get_self_invite_list");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, isErrorShow);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow && isErrorShow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GuildModel.Set(jsonModel, false);
		if(isChange)
		{
			GameCore.instance.StartCoroutine(CreateSelfInviteList());
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
		yield return (int)GameDefine.iCONST.SUCCESS;
	}

	/// <summary>
	/// Accepts an invite from a guild. This mirrors Join, but the success dialog is shown
	/// unconditionally instead of depending on IsShowWindow, and its callback reruns GuildTop.
	/// </summary>
	public IEnumerator AcceptInvite(int GuildId, string GuildName)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/accept_invite_guild");
		gameApi.AddParam("guild_id", GuildId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		GameDataModel.SetDataForUser(jsonModel);
		yield return null;
		GameCore.instance.ActiveClick(true);
		WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), string.Format(Localization.Get("Warning_GuildJoin_End"), GuildName), Localization.Get("CLOSE"), ()=>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
		}, 1000);		
	}

	/// <summary>
	/// Declines an invite. The dialog callback calls SelfInviteList with its defaults, so the
	/// self-invite scene reloads with fresh data.
	/// </summary>
	public IEnumerator RejectInvite(int GuildId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/reject_invite_guild");
		gameApi.AddParam("guild_id", GuildId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildSelfInviteDetail_CancelEnd"), Localization.Get("CLOSE"), ()=>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().SelfInviteList());
		}, 1000);		
	}

	/// <summary>
	/// Fetches the player's own pending applications into GuildModel with false and always opens
	/// GuildSelfApplyList, with no isChange option.
	/// </summary>
	public IEnumerator SelfApplyList()
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/get_self_apply_list");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GuildModel.Set(jsonModel, false);
		GameCore.instance.StartCoroutine(CreateSelfApplyList());
	}

	/// <summary>
	/// Withdraws an invite sent to a user. The dialog's callback is empty, so no list is refetched;
	/// a caller that needs fresh data can use the SUCCESS result to trigger its own refresh.
	/// </summary>
	public IEnumerator CancelInvite(int UserId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/cancel_invite_user");
		gameApi.AddParam("user_id", UserId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		if(!gameApi.IsShowWindow)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildInviteDetail_CancelEnd"), Localization.Get("CLOSE"), ()=>
			{
			}, 1000);
		}
		yield return (int)GameDefine.iCONST.SUCCESS;
	}

	/// <summary>
	/// Accepts a user's application. Once the dialog closes, the member list is refreshed so the
	/// new member appears.
	/// </summary>
	public IEnumerator AcceptApply(int UserId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/accept_apply_user");
		gameApi.AddParam("user_id", UserId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		if(!gameApi.IsShowWindow)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildApplyDetail_OkEnd"), Localization.Get("CLOSE"), ()=>
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildMemberList());
			}, 1000);
		}
	}

	/// <summary>
	/// Rejects a user's application. Once the dialog closes, ApplyList runs with its defaults and
	/// reloads the GuildApplyList scene.
	/// </summary>
	public IEnumerator RejectApply(int UserId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/reject_apply_user");
		gameApi.AddParam("user_id", UserId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		if(!gameApi.IsShowWindow)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildApplyDetail_NoEnd"), Localization.Get("CLOSE"), ()=>
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().ApplyList());
			}, 1000);
		}
	}

	/// <summary>
	/// Withdraws the player's own application to a guild, then reruns GuildTop from the dialog
	/// callback.
	/// </summary>
	public IEnumerator CancelApply(int GuildId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/cancel_apply_guild");
		gameApi.AddParam("guild_id", GuildId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		if(!gameApi.IsShowWindow)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildSelfApplyDetail_CancelEnd"), Localization.Get("CLOSE"), ()=>
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
			}, 1000);
		}
	}

	/// <summary>
	/// Leaves the current guild after the arena event check. SetDataForUser stores the reply before
	/// input returns, and GuildTop then re-evaluates is_joined.
	/// </summary>
	public IEnumerator LeaveGuild()
	{
		if( CheckRestrictToArenaEvent() )
		{
			yield break;
		}

		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/leave_guild");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		GameDataModel.SetDataForUser(jsonModel);
		yield return null;
		GameCore.instance.ActiveClick(true);
		if(!gameApi.IsShowWindow)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildLeaveDetail_End"), Localization.Get("CLOSE"), ()=>
			{
				GameCore.instance.StartCoroutine(GuildTop());
			}, 1000);
		}
	}

	/// <summary>
	/// Disbands the guild. The flow is the same as LeaveGuild, with its own endpoint and success
	/// text.
	/// </summary>
	public IEnumerator DestroyGuild()
	{
		if( CheckRestrictToArenaEvent() )
		{
			yield break;
		}

		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/destroy_guild");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		GameDataModel.SetDataForUser(jsonModel);
		yield return null;
		GameCore.instance.ActiveClick(true);
		if(!gameApi.IsShowWindow)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildDestroyDetail_End"), Localization.Get("CLOSE"), ()=>
			{
				GameCore.instance.StartCoroutine(GuildTop());
			}, 1000);
		}
	}

	/// <summary>
	/// Quiet chat fetch that skips the loading flow. It uses GameApi(false), calls Execute directly
	/// instead of ExecuteAndNowLoad, and never blocks input. It validates the reply with
	/// CheckOnlyForJson and fails silently with no dialog. On success it stores up to the requested
	/// limit of 90 messages around OffsetMessageId in direction dir.
	/// </summary>
	public IEnumerator GetGuildChat(int OffsetMessageId, int dir)
	{
		GameApi gameApi = new GameApi(false);
		gameApi.AddParam("scene", "guild/get_guild_chat");
		gameApi.AddParam("offset_message_id", OffsetMessageId);
		gameApi.AddParam("dir", dir);
		gameApi.AddParam("limit", 90);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return gameApi.Execute(7f);
		var jsonModel = CheckOnlyForJson(gameApi);
		if(jsonModel == null)
		{
			yield break;
		}
		GuildChatModel.Set(jsonModel);
		// Clears the IS_GUILD_CHAT entry in the user's save table once chat data has been loaded.
		UserModel.myUser.SetSaveDataTable("IS_GUILD_CHAT", false);
		// Yielded inline rather than started on GameCore, so this coroutine ends only after
		// CreateGuildChat has handed dir to GuildChatAction.
		yield return CreateGuildChat(dir);
	}

	/// <summary>
	/// Foreground version of GetGuildChat with the same request parameters. It blocks input and
	/// passes false to ExecuteAndNowLoad. On failure it shows no fallback dialog and simply stops;
	/// on success input comes back through CreateGuildChat.
	/// </summary>
	public IEnumerator GuildChat(bool IsFirst, int OffsetMessageId, int dir)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/get_guild_chat");
		gameApi.AddParam("offset_message_id", OffsetMessageId);
		gameApi.AddParam("dir", dir);
		gameApi.AddParam("limit", 90);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, false);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			yield break;
		}
		GuildChatModel.Set(jsonModel);
		UserModel.myUser.SetSaveDataTable("IS_GUILD_CHAT", false);
		yield return CreateGuildChat(dir);
	}

	/// <summary>
	/// Posts a chat message with a chatType that defaults to 0. After success it re-enables input
	/// and fetches again with the last id held by GuildChatModel and dir 1. Because that fetch is
	/// yielded inline, SendChat finishes only after the chat view has been updated.
	/// </summary>
	public IEnumerator SendChat(string Message, int chatType = 0)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/send_guild_chat");
		gameApi.AddParam("message", Message);
		gameApi.AddParam("chat_type", chatType);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		yield return GuildChat(false, GuildChatModel.GetLastMessageId(), 1);
	}

	/// <summary>
	/// Opens the settings screen without a server call. It copies the guild's four option values
	/// into the static GuildOptionModel and sets its Mode to SETTING, which the GuildSetting scene
	/// can read. A null guildModel does nothing.
	/// </summary>
	public IEnumerator GetGuildSetting(GuildModel guildModel)
	{
		if(guildModel == null)
		{
			yield break;
		}
		GuildOptionModel.IsJoinFree = guildModel.isJoinFree;
		GuildOptionModel.ActiveType = guildModel.activeType;
		GuildOptionModel.MoodType = guildModel.moodType;
		GuildOptionModel.CoreTimeType = guildModel.coreTimeType;
		GuildOptionModel.Mode = GuildOptionModel.MODE.SETTING;
		GameCore.instance.StartCoroutine(CreateGuildSetting());
		yield return null;
	}

	/// <summary>
	/// Saves guild settings. The name, texts and emblem come from guildModel, while the four
	/// options come from data. As in GuildCreate, a blank name is rejected before any request. On
	/// success nothing is stored locally; GuildTop is rerun directly, with no dialog, to fetch the
	/// updated guild.
	/// </summary>
	public IEnumerator EditGuildSetting(GuildModel guildModel, GuildOptionModel.ModeTypeData data)
	{
		if(guildModel == null)
		{
			yield break;
		}
		if(CustomString.IsNullOrEmpty(guildModel.GuildName) || CustomString.IsNullOrWhiteSpece(guildModel.GuildName))
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_GuildSettingDetail_NoName"), Localization.Get("CLOSE"), 1000);
			yield break;
		}
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "guild/edit_guild_setting");
		gameApi.AddParam("is_join_free", data.isJosinFree);
		gameApi.AddParam("active_type", data.activeType);
		gameApi.AddParam("mood_type", data.moodType);
		gameApi.AddParam("core_time_type", data.coreTimeType);
		gameApi.AddParam("guild_name", guildModel.GuildName);
		gameApi.AddParam("guild_summary", guildModel.GuildSummary);
		gameApi.AddParam("guild_message", guildModel.GuildMessage);
		gameApi.AddParam("emblem_id", guildModel.EmblemId);
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi, true);
		var jsonModel = CheckErrorForJson(gameApi);
		if(jsonModel == null)
		{
			if(!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"));
			}
			yield break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GuildController>().GuildTop());
	}

	/// <summary>
	/// Loads the GuildTop scene and waits on SceneLoader.OnTransitionFinished through UniRx's
	/// ToYieldInstruction, keeping input blocked throughout. After the transition, if
	/// IsFindFirstKey(107) is true, it sets user flag 107 and starts the "tutorial_guild"
	/// first-access flow; otherwise it re-enables input. In the tutorial branch ActiveClick(true)
	/// is not called here, so input is left to those started coroutines.
	/// </summary>
	public IEnumerator CreateGuildTop()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildTop", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		if (UserFlagModels.Instance.IsFindFirstKey(107))
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().SetUserFlag(107, true));
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("tutorial_guild"));
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
	}

	/// <summary>
	/// Same flow as CreateGuildTop but for the GuildTopPre scene, so the guild tutorial check on
	/// flag 107 runs whichever of the two scenes GuildTop picks.
	/// </summary>
	public IEnumerator CreateGuildTopPre()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildTopPre", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		if (UserFlagModels.Instance.IsFindFirstKey(107))
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().SetUserFlag(107, true));
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("tutorial_guild"));
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
	}

	/// <summary>
	/// Every remaining Create* loader follows the same three steps: block input, load the named
	/// scene, and re-enable input only after OnTransitionFinished. Each relies on its caller having
	/// already filled the model the scene reads.
	/// </summary>
	public IEnumerator CreateSearchGuildResult()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildSearchResult", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// No request method in this class starts this loader; it opens the GuildCreate scene, from
	/// which GuildCreate is expected to be called with the entered values.
	/// </summary>
	public IEnumerator CreateGuildCreate()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildCreate", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator CreateMemberList()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildMemberList", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// This is the scene counterpart of SearchInvite, which fills GuildUserListModel but loads
	/// nothing itself.
	/// </summary>
	public IEnumerator CreateSearchInvite()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildSearchInviteResult", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator CreateInviteList()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildInviteList", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator CreateApplyList()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildApplyList", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator CreateSelfInviteList()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildSelfInviteList", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator CreateSelfApplyList()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildSelfApplyList", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Chat does not change scene. It passes dir to GuildChatAction.Add, which works from the data
	/// GuildChatModel already holds, and then re-enables input; both chat fetchers yield this
	/// inline.
	/// </summary>
	public IEnumerator CreateGuildChat(int dir)
	{
		GuildChatAction.Add(dir);
		GameCore.instance.ActiveClick(true);
		yield return null;
	}

	/// <summary>
	/// Opened by GetGuildSetting after GuildOptionModel has been set to SETTING mode.
	/// </summary>
	public IEnumerator CreateGuildSetting()
	{
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("GuildSetting", null, null, true);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	//! イベント制限中か
	public bool IsRestrictToArenaEvent()
	{
		// Restriction holds only when FindOpen returns a model whose IsEvent is true; with no open
		// model the result is false.
		var currentModel = MasterArenaEventModels.Instance.FindOpen();
		if( null != currentModel )
		{
			return currentModel.IsEvent;
		}
		return false;
	}

	//! イベント制限中チェック
	public bool CheckRestrictToArenaEvent()
	{
		// When restricted, the dialog text is Detail_2 followed by Detail_1 and the season date
		// text. If FindOpen now returns null, only Detail_2 is shown. The flag is returned either
		// way, so RemoveGuildMember, LeaveGuild and DestroyGuild can stop on true without showing
		// a dialog of their own.
		var flag = IsRestrictToArenaEvent();
		if( flag )
		{
			var currentModel = MasterArenaEventModels.Instance.FindOpen();

			var eventSeason = string.Empty;
			if( null != currentModel )
			{
				eventSeason = Localization.Get("Warning_ArenaEventRestrictDetail_1") + currentModel.SeasonDateText;
			}

			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"),
									   Localization.Get("Warning_ArenaEventRestrictDetail_2") + eventSeason,
				Localization.Get("CLOSE"), 1000);
		}

		return flag;
	}
}
