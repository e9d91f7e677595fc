/*
 * Adds to the list container a dictionary keyed by each model's id. It is rebuilt from the list
 * after every full Set and after Replace finishes, so FindId is a hash lookup rather than a scan.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BaseModelDics<T> : BaseModels<T> where T : BaseModel, new() {
	protected Dictionary<int,T> dic = new Dictionary<int, T>();

	public Dictionary<int,T> GetDictionary() {
		return this.dic;
	}

	/// <summary>
	/// IDを指定してModelを探してくる.
	/// </summary>
	/// <returns>The identifier.</returns>
	/// <param name="id">Identifier.</param>
	public T FindId( int id ) {
		T f = null;
		var ret = this.dic.TryGetValue(id, out f);
		if (ret) {
			return f;
		}
		return null;
	}

	protected override bool IsReplaceWait( int count ) {
		return true;
	}

	protected override void ModelReplaceEnd() {
		// ToDictionary throws on a repeated id, so the list must hold unique ids when this runs.
		dic = this.list.ToDictionary(x => x.id);
	}

	/// <summary>
	/// Sets the model end. 
	/// </summary>
	protected override void ModelSetEnd() {
		dic = this.list.ToDictionary(x => x.id);
        
	}
}
