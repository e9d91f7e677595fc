/*
 * Keeps the player's missions in a singleton, indexed by masterMissionId. Replace merges a JSON
 * update into the list by id and drops missions whose status is 0. It queues each newly cleared
 * mission for the clear window, then rebuilds the dictionary and starts the window-check
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;


/**
 * UserMissionModels
 * UserMissionModelのモデルリストで管理する
 */
public class UserMissionModels : BaseModelDics<UserMissionModel>
{
    /** シングルトン利用 */
    protected static UserMissionModels instance = null;
    /** コンストラクタ */
    protected UserMissionModels() { }
    /** 静的インスタンス取得 */
    public static UserMissionModels Instance
    {
        get {
            if (instance == null) {
                instance = new UserMissionModels();
            }
            return instance;   
        }
    }
    public override IEnumerator Replace(object jsonString)
    {
        // Null input or an empty array ends the coroutine before the dictionary rebuild and the
        // window check.
        if (jsonString == null) {
            yield break;
        }
        JsonObject jsonData = new JsonObject (jsonString);
        if (jsonData == null) {
            yield break;
        }
        List<object> dataArray = jsonData.GetList();
        if (CustomList.IsEmpty(dataArray)) {
            yield break;
        }
        int count = dataArray.Count;
        for (int i = 0; i < count; ++i) {
            if (dataArray[i] == null) {
                continue;
            }
            UserMissionModel data = new UserMissionModel( dataArray[i] );

            int index = this.list.FindIndex(x => x.id == data.id);
            UserMissionModel model = null;
            if (index != -1) {
                model = this.list[index];
            }
            // Status 0 removes the existing entry; when there is none, model is null and Remove
            // does nothing.
            if (data.status == 0) {
                this.list.Remove(model);
            } else {

                if (model == null) {
                    this.list.Add(data);
                } else {
                    this.list[index] = data;
                }

                if (data.IsClear) {
                    // A mission that was already clear before this update is skipped, so each
                    // clear is queued once, while a new or newly cleared mission is queued.
                    if (model != null && model.IsClear == true) {
                        continue;
                    }
                    OrderDetailWindowAction.AddShowMission (data.masterMissionId);
                }
            }
        }

        ModelReplaceEnd();
        GameCore.instance.StartCoroutine(OrderDetailWindowAction.CheckMissionClearWindow(false));
    }
    protected override void ModelReplaceEnd()
    {
        // A fresh dictionary is built on each call, so missions removed from the list also drop
        // out of the lookup.
        dic = new Dictionary<int, UserMissionModel> ();
        foreach (UserMissionModel model in this.list) {
            dic.AddOrReplase(model.masterMissionId, model);
        }
    }
    protected override void ModelSetEnd()
    {
        dic = new Dictionary<int, UserMissionModel> ();
        foreach (UserMissionModel model in this.list) {
            dic.AddOrReplase(model.masterMissionId, model);
        }
    }
}
