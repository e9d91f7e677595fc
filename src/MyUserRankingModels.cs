/*
 * Lazily created singleton collection of ranking records that returns the active current (type 1)
 * or previous (type 2) record, or a placeholder built for the signed-in user's id when none is
 * active.
 */
using UnityEngine;

public class MyUserRankingModels : BaseModels<UserRankingModel> {
    protected static MyUserRankingModels instance = null;
    public static MyUserRankingModels Instance {
        get {
            if (instance == null) {
                instance = new MyUserRankingModels();
            }
            return instance;
        }
    }
    protected MyUserRankingModels() { }

    public UserRankingModel GetNowRankingData {
        get {
            var model = this.Find(x => x.type == 1 && x.isActive);

            if (model == null) {
                // The placeholder is returned without being added to the collection, so each call
                // builds a fresh one until an active record is present.
                model = new UserRankingModel(UserModel.myUser.userId, 1);
            }
            return model;
        }
    }

    public UserRankingModel GetPrevRankingData {
        get {
            var model = this.Find(x => x.type == 2 && x.isActive);

            if (model == null) {
                model = new UserRankingModel(UserModel.myUser.userId, 2);
            }
            return model;
        }
    }

}
