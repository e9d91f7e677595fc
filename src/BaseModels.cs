/*
 * Holds a list of models built from a JSON array. Set clears the list, fills it with one new T per
 * element and then calls ModelSetEnd. Replace is a coroutine that merges entries by id: it removes
 * those with status 0, adds or overwrites the rest, yields when IsReplaceWait allows, and calls
 * ModelReplaceEnd at the end. Subclasses use those two hooks to rebuild derived state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaseModels<T> where T : BaseModel, new() {
	protected List<T> list = new List<T>();

	public List<T> List() {
		return this.list;
	}

	public T Find(Predicate<T> match) {
		return this.list.Find(match);
	}

	public List<T> FindAll( Predicate<T> match ) {
        return this.list.FindAll(match);
	}

	/// <summary>
	/// Mastersに保持する値を指定してデータを生成する.
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public virtual void Set( object jsonString ) {
		var jsonObject = new JsonObject( jsonString );
		if (jsonObject == null) {
			return;
		}
		Set(jsonObject);
	}
	
	/// <summary>
	/// Mastersに保持する値を指定してデータを生成する.
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public virtual void Set( JsonObject jsonObject ) {
		if (jsonObject == null) {
			return;
		}
		// The list is cleared before the list check below, so input without a list leaves the
		// container empty.
		list.Clear();
		var getList = jsonObject.GetList();
		if (getList == null) {
			return;
		}
		var count = getList.Count;
		this.list.Capacity = count + 1;	// 予めサイズを指定してメモリ消費量を調整する
		T data = null;
		for( var i=0; i< count; i++ ) {
			data = new T();
			data.SetData(getList[i]);
			this.list.Add(data);
		}
		this.ModelSetEnd();
	}

	public virtual IEnumerator Replace( object jsonString ) {
		if (jsonString == null) {
			yield break;
		}
		var jsonObject = new JsonObject( jsonString );
		if (jsonObject == null) {
			yield break;
		}
		var getList = jsonObject.GetList();
		if (CustomList.IsEmpty(getList)) {
			yield break;
		}
		var count = getList.Count;
		for( var i=0; i< count; i++ ) {
			if (getList[i] == null) {
				continue;
			}
			T data = new T();
			data.SetData(getList[i]);
			// The match is found before status is tested; with status 0 and no match, Remove gets
			// null and the list is unchanged.
			var now = this.list.Find(x => x.id == data.id);
			if (data.status == 0) {
				// アクティブでないものはリストから削除する
				this.list.Remove(now);
			}
			else {
				if (now == null) {
					// リストになければ足す
					this.list.Add(data);
				}
				else {
					// リストの置き換え
					var index = this.list.FindIndex(x => x.id == data.id);
					this.list[index] = data;
				}
				// Only active entries can pause the coroutine, and the caller must iterate it to
				// the end or ModelReplaceEnd never runs.
				if (this.IsReplaceWait(i)) {
					yield return null;
				}
			}
		}
		this.ModelReplaceEnd();
	}

	protected virtual bool IsReplaceWait( int count ) {
		return true;
	}

	protected virtual void ModelReplaceEnd() {
	}

	/// <summary>
	/// Sets the model end. 
	/// </summary>
	protected virtual void ModelSetEnd() {
	}
}
