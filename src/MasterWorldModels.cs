/*
 * Looks up master world records by type through one lazily created shared store. The queries come
 * in pairs: one keeps every match, locked ones included, and the other keeps only records whose
 * IsShow is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterWorldModels : BaseModelDics<MasterWorldModel>
{
    public static MasterWorldModels Instance
    {
        get
        {
			if (instance == null)
			{
                instance = new MasterWorldModels();
			}
			return instance;
        }
    }
    protected static MasterWorldModels instance = null;

    protected MasterWorldModels() { }

	/// <summary>
    /// タワーで利用するものを取得する
	/// </summary>
	/// <returns>オープン情報</returns>
	public List<MasterWorldModel> GetOpensForTower()
	{
        return FindAll(x => x.IsShow && x.IsType(MasterWorldModel.DefineType.TOWER));
	}

    /// <summary>
    /// タワーで利用するものを取得する
    /// </summary>
    /// <returns>オープン情報</returns>
    public List<MasterWorldModel> GetForTower()
    {
        // Unlike GetOpensForTower, this does not check IsShow, so tower worlds that are not shown
        // are included.
        return FindAll(x => x.IsType(MasterWorldModel.DefineType.TOWER));
    }
	/// <summary>
	/// 指定したタイプでロックも含めワールド一覧を取得する
	/// </summary>
	/// <param name="type">タイプ <see cref="MasterWorldModel.IsType"/></param>
	/// <returns>オープン情報</returns>
	public List<MasterWorldModel> GetWorldList(int type)
	{
        // The type is passed straight to MasterWorldModel.IsType, so its meaning is whatever that
        // check gives it.
        return FindAll(x => x.IsType(type));
	}

    /// <summary>
    /// 指定したタイプでロック無しのみのワールド一覧を取得する
    /// </summary>
    /// <param name="type">タイプ <see cref="MasterWorldModel.IsType"/></param>
    /// <returns>オープン情報</returns>
    public List<MasterWorldModel> GetOpenWorldList(int type)
    {
        // The IsShow check runs first, so IsType is only evaluated for shown records.
        return FindAll(x => x.IsShow && x.IsType(type));
    }



}
