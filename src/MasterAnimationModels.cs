/*
 * Holds the animation master models as a singleton. On the first AsyncLoad call it reads every
 * model's AnimActions and AnimReferences on a background thread, then logs once on the Unity main
 * thread. AllClear empties both the inherited list and dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

using UniRx;

/// <summary>
/// アニメーション　※調整用　anim/anim_cutin/cutin_01
/// </summary>
public class MasterAnimationModels : BaseModelDics<MasterAnimationModel>
{
	#region SingletonMethodsAndFields
	/// <summary>Singleton Pattern</summary>
	protected static MasterAnimationModels instance = null;
	protected MasterAnimationModels () { }
	
	/// <summary>Singleton Pattern</summary>
	public static MasterAnimationModels Instance {
		get {
			if ( instance == null ) {
				instance = new MasterAnimationModels();
			}
			return instance;
		}
	}
	#endregion

	//=========================================================================
	// Public Methods
	//=========================================================================
	/// <summary>
	/// Alls the clear.
	/// </summary>
	public void AllClear()
	{
		list.Clear();
		dic.Clear();
	}

	/// <summary>
	/// Set before the background pass starts, so later AsyncLoad calls return at once even while
	/// the first pass runs; AllClear does not reset it.
	/// </summary>
	bool              isOnce        = false;

	/// <summary>
	/// AsyncLoad.
	/// </summary>
	public void AsyncLoad()
	{
		if( isOnce )
		{
			return;
		}

		isOnce                     = true;

		// Observable.Start runs the loop off the main thread, and ObserveOnMainThread moves the
		// completion callback back onto Unity's main thread.
		Observable
			.Start( () => {

				for( int n = list.Count, i = 0; i < n; i++)
				{
					MasterAnimationModel    mdl    = list.GetAt<MasterAnimationModel>(i);
					List<MasterAnimationModel.AnimEvent> ak = mdl.AnimActions;
					Dictionary<string,MasterAnimationModel.AnimEvent> rf = mdl.AnimReferences;
				}	
			})
			.ObserveOnMainThread()
			.Subscribe( _ => {
				Debug.Log("END」");
				// マスターデータのロード終了　to Debug

			} );	
	}
}
