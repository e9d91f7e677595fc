/*
 * Keeps arena event master models in a singleton, sorted by descending priority once loading ends.
 * It answers which event is open, which one ended most recently, and whether the arena is in its
 * weekly aggregation window. AreneOpenTime computes the cutoff that IsArenaOpen compares against
 * the current XDate time.
 */
using System;
using System.Collections.Generic;


using UniRx;
using UnityEngine;

public class MasterArenaEventModels : BaseModels<MasterArenaEventModel>
{
	#region SingletonMethodsAndFields
	/// <summary>Singleton Pattern</summary>
	protected static MasterArenaEventModels instance = null;
	protected MasterArenaEventModels () { }
	
	/// <summary>Singleton Pattern</summary>
	public static MasterArenaEventModels Instance {
		get {
			if ( instance == null ) {
				instance = new MasterArenaEventModels();
			}
			return instance;
		}
	}
	#endregion

	protected override void ModelSetEnd()
	{
		// Highest priority comes first; for example, priorities 1, 5, 3 become 5, 3, 1, so
		// FindOpen picks the highest-priority open event.
		list.Sort(
			(x, y) => {
	        return (y.priority - x.priority);
	    	}
		);
		
		base.ModelSetEnd();
	}

	/// <summary>
	/// Finds the open.
	/// </summary>
	/// <returns>The open.</returns>
	public MasterArenaEventModel FindOpen()
	{
		MasterArenaEventModel    model    = Find( x => { return x.IsOepn; });
		return model;
	}

	/// <summary>
	/// Finds the previous event.
	/// </summary>
	/// <returns>The previous event.</returns>
	public MasterArenaEventModel FindPrevEvent()
	{
		// すでに終了済みのもの
		List<MasterArenaEventModel>    lst    = FindAll( x => { return x.IsEvent && x.IsPrevOpen; });

		// 直近の「終了」したもの
		lst.Sort(
			(x, y) => {
	        // A later endDate sorts first, so index 0 is the most recently ended event.
	        if( x.endDate < y.endDate )
	        {
	        	return 1;
	        }
	        else if( x.endDate > y.endDate )
	        {
	        	return -1;
	        }
	        return 0;
	    	}
		);

		if( lst.IsEmpty() )
		{
			return null;
		}

		// １こ目
		MasterArenaEventModel    model    = lst.GetAt(0);
		return model;
	}

	/// <summary>
	/// Ares the open.
	/// </summary>
	/// <returns><c>true</c>, if open was aresed, <c>false</c> otherwise.</returns>
	public bool IsArenaOpen()
	{
		bool    ret    = true;

		DateTime    now          = XDate.NowDate;
		// The arena is reported closed only on the week-start day and only before that day's
		// cutoff.
		DateTime    aggregateTime       = AreneOpenTime(now);
		// 集計中時間
		if( 
			now.Day == aggregateTime.Day
			&& now < aggregateTime
		)
		{
			// 集計中
			ret        = false;
		}
		
		return ret;
	}

	public DateTime AreneOpenTime(DateTime nowDate)
	{
		// If nowDate falls on the Monday week start, compared by day of month, the result is
		// midnight plus GetArenaAggregateTime seconds (3600 gives 01:00). Otherwise the XDate
		// week-start value is returned.
		DateTime    aggregateTime  = XDate.CalcBeginingWeekDate(nowDate, DayOfWeek.Monday);

		// 表示更新タイミング
		if( nowDate.Day == aggregateTime.Day )
		{
			aggregateTime   = nowDate.Date;
			aggregateTime   = aggregateTime.AddSeconds(MasterDefineModel.GetArenaAggregateTime());
		}

		return aggregateTime;
	}
}
