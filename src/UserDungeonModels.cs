/*
 * Keeps one shared, lazily created list of UserDungeonModel entries and merges JSON updates into
 * it by id. Replace adds, overwrites or removes entries, the lookups search by masterDungeonId,
 * and CalcTotalScore sums night-mode scores.
 */
using System.Collections;
using System.Collections.Generic;

public class UserDungeonModels : BaseModels<UserDungeonModel>
{
    protected static UserDungeonModels instance = null;

    public static UserDungeonModels Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserDungeonModels();
            }
            return instance;
        }
    }

    protected UserDungeonModels() { }

    /// <summary>
    /// Coroutine that yields null after each add or overwrite, but not after removals or skipped
    /// null items; null input or an empty JSON list leaves the list unchanged.
    /// </summary>
    public override IEnumerator Replace(object jsonString)
    {
        if (jsonString == null)
        {
            yield break;
        }

        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null)
        {
            yield break;
        }

        List<object> jsonList = jsonObject.GetList();
        if (CustomList.IsEmpty(jsonList))
        {
            yield break;
        }

        int jsonCount = jsonList.Count;
        for (int i = 0; i < jsonCount; i++)
        {
            if (jsonList[i] == null)
            {
                continue;
            }

            var data = new UserDungeonModel(jsonList[i]);
            var history = list.Find(x => x.id == data.id);
            // Status 0 deletes the stored entry with this id; if there is none, history is null
            // and no stored entry is removed.
            if(data.status == 0)
            {
                list.Remove(history);
            }
            else
            {
                if(history == null)
                {
                    list.Add(data);
                }
                else
                {
                    // History was found with the same id test, so this index points at it and the
                    // entry is replaced in place, keeping list order.
                    int index = list.FindIndex(x => x.id == data.id);
                    list[index] = data;
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// 完了フラグ
    /// </summary>
    public bool CheckClear(int id){
        var data = FindDungeonId(id);
        // A missing record counts as not cleared.
        return data != null ? data.IsClear : false;
    }

    /// <summary>
    /// ダンジョンデータ検索
    /// </summary>
    public UserDungeonModel FindDungeonId(int id){
        return Find(x => x.masterDungeonId == id);
    }

    /// <summary>
    /// ダンジョンスコア検索
    /// </summary>
    public int FindDungeonIdForScore(int id){
        var data = Find(x => x.masterDungeonId == id);
        if(data != null)
            return data.score;
        // No record for this dungeon gives 0.
        return 0;
    }

    /// <summary>
    /// 合計スコア
    /// </summary>
    public int CalcTotalScore(){
        // Only night-mode entries count: night scores 100 and 50 plus a normal 80 total 150.
        var find = list.FindAll(x => x.IsNightMode);
        int calc = 0;
        foreach(var data in find){
            calc += data.score;
        }

        return calc;
    }
}
