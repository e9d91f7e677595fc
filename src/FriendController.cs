/*
 * Coroutines for the friend features: search, recommendations, requests, accept, reject, remove,
 * favourites, and friend requests made around dungeon battles. Most build a GameApi with scene,
 * game_key, user_token and a target id, then await ExecuteAndNowLoad. They pass the response to
 * CheckErrorForJson, where a null result ends the coroutine. Some of them then show a
 * network-error dialog if gameApi.IsShowWindow is false. Successful responses are often merged
 * with GameDataModel.SetDataForUser, followed by a dialog and OnRequestComplete or
 * OnFreindComplete for listeners. The battle variants finish by starting DungeonController.Route,
 * and FriendRequest, FriendRecommend and BattleRequestOnly report result codes to their caller.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using UniRx;

public class FriendController : CommonController
{
	/// <summary>
	/// Raised by Apply and FriendRequestReject after their outcome dialog; it is not raised when
	/// the API call fails.
	/// </summary>
	public UnityEvent OnRequestComplete = new UnityEvent();
	/// <summary>
	/// Raised by FriendRemove, ApplyFavorite and RemoveFavorite once the response has been merged
	/// into user data.
	/// </summary>
	public UnityEvent OnFreindComplete = new UnityEvent();

	public IEnumerator BattleRoute( int id, MasterDungeonModel masterDungeon )
	{
		GameCore.instance.ActiveClick( false );

		//フレンドを取得
		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "friend/battle" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "from_user_id", id );

		yield return ExecuteAndNowLoad( gameApi );

		JsonObject result = CheckErrorForJson( gameApi );
		if( result == null )
		{
			// Only when IsShowWindow is false does a failure go straight on to the dungeon route.
			if(gameApi.IsShowWindow == false )
			{
				GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().Route( masterDungeon ) );
			}
			yield break;
		}

		// Runs as a nested coroutine, so BattleRoute finishes only when the confirm step has
		// finished.
		yield return this.BattleFriendConfirm( result.GetObject("search"), masterDungeon );
	}

	public IEnumerator BattleFriendConfirm( object search, MasterDungeonModel masterDungeon )
	{
		GameCore.instance.ActiveClick(false);

		// A null search entry skips the dialog and starts the dungeon route directly, leaving
		// clicks disabled for that route.
		if( search != null )
		{
			UserFriendModel userFriend = new UserFriendModel( search );
			FriendConfirmAction.CreateForBattle( GameCore.instance.Main, 1000, userFriend, masterDungeon );
		}
		else
		{
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().Route( masterDungeon ) );
			yield break;
		}

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator BattleFriendRequest( int userId, MasterDungeonModel masterDungeon )
	{
		GameCore.instance.ActiveClick( false );

		//フレンドを依頼
		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "mail/friend" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "to_user_id", userId );

		yield return ExecuteAndNowLoad( gameApi );

		JsonObject result = CheckErrorForJson( gameApi );
		if( result == null )
		{
			if(gameApi.IsShowWindow == false )
			{
				GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().Route( masterDungeon ) );
			}
			yield break;
		}

		GameObject window = null;
		// A positive param leaves window null, so the wait loop is skipped and the route starts at
		// once. A zero param opens a dialog and enables clicks while it is shown. A negative param
		// behaves like a positive one.
		if( result.GetInt("param") > 0 )
		{
		}
		else if( result.GetInt("param") == 0 )
		{
			window = WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendApplyDetail_Prev"), Localization.Get("CLOSE"), 1000);
			GameCore.instance.ActiveClick(true);
		}

		// Polls once per frame; Unity's overloaded equality makes a destroyed GameObject compare
		// equal to null, so the loop ends when the dialog is closed.
		while( window != null )
		{
			yield return null;
		}

		GameCore.instance.ActiveClick( false );
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().Route( masterDungeon ) );
	}

	public IEnumerator Top( byte enterFriendMode )
	{
		GameCore.instance.ActiveClick( false );

		//フレンド画面に遷移する
		GameCore.instance.EnterFriendMode = enterFriendMode;
		Transition.SceneLoader.LoadScene( "FriendList" );
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM( GameSoundDefine.BGM_MENU );

		GameCore.instance.ActiveClick( true );
	}

	public IEnumerator SearchID( string value )
	{
		GameCore.instance.ActiveClick( false );

		//IDからユーザーを検索
		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "friend/search" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "friend_id", value );

		yield return ExecuteAndNowLoad( gameApi, true );

		JsonObject result = CheckErrorForJson( gameApi );
		if( result == null )
		{
			if(gameApi.IsShowWindow == false )
			{
				WarningAction.CreateSingle( Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}
			yield break;
		}

		// Nonzero failure types map to messages: 4 means the user searched for their own id, 2
		// means the user has been rejected, and any other value, e.g. 3, shows the "None" message.
		int failureType = result.GetInt("failure_type");
		if( failureType != 0 )
		{
			if( failureType == 4 )
			{
				//自分が検索された
				WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendSearchIdDetail_Mine"), Localization.Get("CLOSE"), 1000);
			}
			else if( failureType == 2 )
			{
				//拒否されている
				WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendSearchIdDetail_Reject"), Localization.Get("CLOSE"), 1000);
			}
			else
			{
				WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendSearchIdDetail_None"), Localization.Get("CLOSE"), 1000);
			}
			GameCore.instance.ActiveClick( true );
			yield break;
		}

		object search = result.GetObject("search");
		// Started as a separate coroutine rather than yielded, so SearchID ends here and
		// FriendConfirm re-enables clicks.
		GameCore.instance.StartCoroutine( FriendConfirm( search ) );
	}

	public IEnumerator FriendConfirm( object search )
	{
		GameCore.instance.ActiveClick(false);

		yield return null;

		// A null search shows the "None" message instead of the confirm dialog.
		if( search != null )
		{
			UserFriendModel userFriend = new UserFriendModel( search );
			FriendConfirmAction.Create( GameCore.instance.Main, 1000, userFriend );
		}
		else
		{
			WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendSearchIdDetail_None"), Localization.Get("CLOSE"), 1000);
		}

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// closecb receives -1 and null on failure, with clicks left disabled, or 1 and the
	/// "recommend_list" object on success.
	/// </summary>
	public IEnumerator FriendRecommend( Action<int, object> closecb = null )
	{
		GameCore.instance.ActiveClick( false );

		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "friend/get_recommend_list" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );

		yield return ExecuteAndNowLoad( gameApi, true );

		JsonObject result = CheckErrorForJson( gameApi );
		if( result == null )
		{
			if( closecb != null )
			{
				closecb( -1, null );
			}
			yield break;
		}

		object recommends = result.GetObject("recommend_list");
		if( closecb != null )
		{
			closecb( 1, recommends );
		}

		GameCore.instance.ActiveClick(true);
	}

	//フレンド申請・依頼を実行する
	public IEnumerator FriendRequest( int userId, bool notShowSuccWarn = false, Action<int, string> closecb = null )
	{
		GameCore.instance.ActiveClick( false );

		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "mail/friend" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "to_user_id", userId );
		gameApi.AddParam( "type", 1 );
		yield return ExecuteAndNowLoad( gameApi, true );

		JsonObject result = CheckErrorForJson( gameApi);

		GameObject obj = null;
		if( result == null )
		{
			if(gameApi.IsShowWindow == false )
			{
				obj = WarningAction.CreateSingle( Localization.Get("NET_ERROR"), Localization.Get("Warning_FriendRequestDetail_Failed"), Localization.Get("CLOSE"), 10000);
				obj.GetComponent<WarningAction>().SetCloseCbData( new CloseCbData( closecb, -99, userId.ToString() ) );
			}
			else if( closecb != null )
			{
				closecb( -98, userId.ToString() );
			}
			yield break;
		}

		if( result.GetInt("param") > 0 )
		{
			if( notShowSuccWarn == true )
			{
				if( closecb != null )
				{
					closecb( result.GetInt("param"), userId.ToString() );
				}
			}
			else
			{
				obj = WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendRequestDetail_End"), Localization.Get("CLOSE"), 1000);
			}
		}
		else if( result.GetInt("param") == 0 )
		{
			if( notShowSuccWarn == true )
			{
				if( closecb != null )
				{
					closecb( result.GetInt("param"), userId.ToString() );
				}
			}
			else
			{
				obj = WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendApplyDetail_Prev"), Localization.Get("CLOSE"), 1000);
			}
		}
		else
		{
			// A negative param always shows the failure dialog, whatever notShowSuccWarn is.
			obj = WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendRequestDetail_Failed"), Localization.Get("CLOSE"), 1000);
		}

		// obj is null only when notShowSuccWarn was true and param was zero or more, because
		// closecb has then already been called.
		if( obj != null )
		{
			obj.GetComponent<WarningAction>().SetCloseCbData( new CloseCbData( closecb, result.GetInt("param"), userId.ToString() ) );
		}

		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator ResponseConfirm( UserMailModel userMail )
	{
		GameCore.instance.ActiveClick(false);

		// When castObject is null, no dialog is created and the coroutine just waits a frame.
		object obj = userMail.castObject;
		if( obj != null )
		{
			UserFriendModel userFriend = new UserFriendModel( obj );
			FriendConfirmAction.CreateForApply( GameCore.instance.Main, 1000, userFriend );
		}

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator RejectConfirm( UserFriendModel userFriend )
	{
		GameCore.instance.ActiveClick(false);

		FriendConfirmAction.CreateForReject( GameCore.instance.Main, 1000, userFriend );

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Apply( int userId )
	{
		GameCore.instance.ActiveClick( false );

		int maxFriend = UserModel.myUser.maxFriendCount;
		int nowFriend = UserModel.myUser.nowFriendCount;

		// The friend limit is checked locally before any request. For example, 30 friends with a
		// maximum of 30 shows the "MyMax" message without calling the API, and OnRequestComplete
		// is still raised.
		if( nowFriend < maxFriend )
		{
			GameApi gameApi = new GameApi();
			gameApi.AddParam( "scene", "friend/apply" );
			gameApi.AddParam( "game_key", GameValue.gameKey );
			gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
			gameApi.AddParam( "friend_user_id", userId );

			yield return ExecuteAndNowLoad( gameApi, true );
			JsonObject result = CheckErrorForJson( gameApi);
			if( result == null )
			{
				if(gameApi.IsShowWindow == false )
				{
					WarningAction.CreateSingle( Localization.Get("NET_ERROR"), Localization.Get("Warning_FriendApplyDetail_Failed"), Localization.Get("CLOSE"), 10000);
				}
				yield break;
			}

			GameDataModel.SetDataForUser( result );

			// A false "recieved" value shows the "YourMax" message.
			if( result.GetBool("recieved") == true )
			{
				WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendApplyDetail_End"), Localization.Get("CLOSE"), 1000);
			}
			else
			{
				WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendApplyDetail_YourMax"), Localization.Get("CLOSE"), 1000);
			}
		}
		else
		{
			WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendApplyDetail_MyMax"), Localization.Get("CLOSE"), 1000);
		}

		// Reached after either branch of the limit check, but not when the API call failed.
		OnRequestComplete.Invoke();

		GameCore.instance.ActiveClick( true );
	}

	public IEnumerator FriendRequestReject(int userId)
	{
		GameCore.instance.ActiveClick( false );

		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "friend/reject" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "friend_user_id", userId );
		
		yield return ExecuteAndNowLoad( gameApi, true );

		JsonObject result = CheckErrorForJson( gameApi );
		if( result == null )
		{
			if(gameApi.IsShowWindow == false )
			{
				WarningAction.CreateSingle( Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}
			yield break;
		}

		GameDataModel.SetDataForUser( result );
		yield return null;

		WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendRequestDetail_Reject"), Localization.Get("CLOSE"), 1000);
		OnRequestComplete.Invoke();

		GameCore.instance.ActiveClick( true );
	}

	public IEnumerator Detail( UserFriendModel userFriend )
	{
		GameCore.instance.ActiveClick(false);

		FriendConfirmAction.CreateForDetail( GameCore.instance.Main, 1000, userFriend );

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator RemoveConfirm( UserFriendModel userFriend )
	{
		GameCore.instance.ActiveClick(false);

		yield return null;
		// The delete dialog is created one frame after clicks are disabled.
		FriendConfirmAction.CreateForDelete( GameCore.instance.Main, 1000, userFriend );

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator SendConfirm(int userId)
	{
		GameCore.instance.ActiveClick(false);

		yield return null;
		// Uses 2000 as the second argument where the friend dialogs in this class pass 1000.
		MailSendAction.Create( GameCore.instance.Main, 2000, userId );

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator FriendRemove( int userId )
	{
		GameCore.instance.ActiveClick( false );

		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "friend/remove" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "friend_user_id", userId );

		yield return ExecuteAndNowLoad( gameApi, true );

		JsonObject result = CheckErrorForJson( gameApi);
		if( result == null )
		{
			if( gameApi.IsShowWindow == false )
			{
				WarningAction.CreateSingle( Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}
			yield break;
		}

		GameDataModel.SetDataForUser( result );
		yield return null;

		WarningAction.CreateSingle( Localization.Get("CONFIRMATION"), Localization.Get("Warning_FriendRemoveDetail"), Localization.Get("CLOSE"), 1000);
		OnFreindComplete.Invoke();

		GameCore.instance.ActiveClick( true );
	}

	public IEnumerator ApplyFavorite( int userId )
	{
		GameCore.instance.ActiveClick( false );

		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "friend/add_favorite" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "friend_user_id", userId );

		yield return ExecuteAndNowLoad( gameApi, true );

		JsonObject result = CheckErrorForJson( gameApi);
		if( result == null )
		{
			if( gameApi.IsShowWindow == false )
			{
				WarningAction.CreateSingle( Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}
			yield break;
		}

		GameDataModel.SetDataForUser( result );
		yield return null;
		// Adding a favourite shows no dialog; listeners learn of it only through the event.
		OnFreindComplete.Invoke();

		GameCore.instance.ActiveClick( true );
	}

	public IEnumerator RemoveFavorite( int userId )
	{
		GameCore.instance.ActiveClick( false );

		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "friend/remove_favorite" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "friend_user_id", userId );
		
		yield return ExecuteAndNowLoad( gameApi, true );

		JsonObject result = CheckErrorForJson( gameApi );
		if( result == null )
		{
			if(gameApi.IsShowWindow == false )
			{
				WarningAction.CreateSingle( Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}
			yield break;
		}

		GameDataModel.SetDataForUser( result );
		yield return null;

		OnFreindComplete.Invoke();

		GameCore.instance.ActiveClick( true );
	}

	/// <summary>
	/// フレンド依頼だけする（ダンジョンは進まない）
	/// </summary>
	/// <param name="userId">User id.</param>
	public IEnumerator BattleRequestOnly( int userId )
	{
		GameCore.instance.ActiveClick( false );

		//フレンドを依頼
		GameApi gameApi = new GameApi();
		gameApi.AddParam( "scene", "mail/friend" );
		gameApi.AddParam( "game_key", GameValue.gameKey );
		gameApi.AddParam( "user_token", UserModel.myUser.LoginToken );
		gameApi.AddParam( "to_user_id", userId );
		
		yield return ExecuteAndNowLoad( gameApi );

		JsonObject result = CheckErrorForJson( gameApi );
		if( result == null )
		{
			yield return -1;
			yield break;
		}
		
		int param = result.GetInt("param");
		GameCore.instance.ActiveClick( true );
		yield return param;
	}
}
