/*
 * Lazily created singleton collection of user quest records that adds nothing beyond the base
 * collection.
 */
using UnityEngine;

public class UserQuestModels : BaseModels<UserQuestModel> {

    protected UserQuestModels() { }

    protected static UserQuestModels instance = null;
    public static UserQuestModels Instance {
        get {
            if (instance == null) {
                instance = new UserQuestModels();
            }
            return instance;
        }
    }



}
