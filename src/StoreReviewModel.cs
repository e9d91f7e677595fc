/*
 * Decides whether to show a store review prompt after a dungeon clear. CheckStoreReview sets the
 * shared enableStoreReview flag when a cleared dungeon is one of the configured ids.
 * CheckStartStoreReview then starts the StartStoreReview coroutine, which clears the flag and
 * waits until fades and windows are gone before opening the prompt.
 */
using System.Collections;

public static class StoreReviewModel{

	public static bool enableStoreReview = false;

	/// <summary>
	/// Returns early unless type is 1, a review URL is configured and user flag 1 is not enabled.
	/// Dungeon ids are compared as strings.
	/// </summary>
	public static void CheckStoreReview( UserDungeonModel now, int type ){
		if( type != 1 ){
			return;
		}

		if( CustomString.IsNullOrEmpty( MasterDefineModel.GetStoreReviewURL() )){
			return;
		}

		if( UserFlagModels.Instance.IsFindEnableKey( 1 ) ){
			return;
		}

		string[] eventIds = MasterDefineModel.GetStoreReviewRewordConditionIds();
		foreach( string id in eventIds ){
			if( now.masterDungeonId.ToString() == id ){
				bool isFirstStoreReview = now.IsClear ;
				if( isFirstStoreReview == true ){
					enableStoreReview = true;
					break;
				}
			}
		}
	}

	public static void CheckStartStoreReview(){
		if( enableStoreReview ){
			GameCore.instance.StartCoroutine( StartStoreReview() );
		}
	}
	/// <summary>
	/// The flag is cleared only after the mission-clear check passes, so a failed check leaves it
	/// set for a later try. Two frames pass before the fade and window waits.
	/// </summary>
	public static IEnumerator StartStoreReview(){
		if( !enableStoreReview ){
			yield break;
		}
		if( !SingletonMonoBehaviour< GameManager >.Instance.isEnableMissionClear ){
			yield break;
		}

		enableStoreReview = false;
		yield return null;
		yield return null;
		yield return new UnityEngine.WaitUntil( () => {
			return !GameCore.instance.IsFade();
		});
		yield return new UnityEngine.WaitUntil( () => {
			return !GameCore.instance.IsShowAnyWindow();
		});

		WarningAction.CreateForStoreReview( 0 ); 
	}

	public static string GetDetail0(){
		return MasterDefineModel.GetValueToString( "REVIEW_DETAIL_DUNGEON_CLEAR" );
	}
	public static string GetDetail1(){
		return MasterDefineModel.GetValueToString( "REVIEW_DETAIL_MENU" );
	}
}
