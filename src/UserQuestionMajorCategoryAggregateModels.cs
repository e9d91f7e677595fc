/*
 * Singleton collection of per-major-category aggregates, looked up by master major category id.
 * Looking up an unknown id creates and stores an empty aggregate, so listing all categories yields
 * one entry per non-null master category, in master order.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserQuestionMajorCategoryAggregateModels : BaseModels<UserQuestionMajorCategoryAggregateModel> {
    protected static UserQuestionMajorCategoryAggregateModels instance = null;
    public static UserQuestionMajorCategoryAggregateModels Instance {
        get {
            if (instance == null) {
                instance = new UserQuestionMajorCategoryAggregateModels();
            }
            return instance;
        }
    }

    protected UserQuestionMajorCategoryAggregateModels() { }



    public UserQuestionMajorCategoryAggregateModel FindMajorCategoryId(int id) {
        UserQuestionMajorCategoryAggregateModel model = this.list.Find(x => x.masterMajorCategoryId == id);
        if (model == null) {
            // The new aggregate is stored, so later lookups for the same id return this same
            // instance.
            model = new UserQuestionMajorCategoryAggregateModel(id);
            this.list.Add(model);
        }
        return model;
    }

    public List<UserQuestionMajorCategoryAggregateModel> AllMajorCategory() {
        List<UserQuestionMajorCategoryAggregateModel> models = new List<UserQuestionMajorCategoryAggregateModel>();
        var modelAll = MasterQuestionMajorCategoryModels.Instance.List();
        foreach (var item in modelAll) {
            // Null master entries are skipped, so the result can be shorter than the master list.
            if (item == null) continue;
            models.Add(FindMajorCategoryId(item.id));
        }
        return models;
    }

    override protected void ModelReplaceEnd() {
        // This runs at the end of a list replace and drops every entry whose id is 0.
        this.list.RemoveAll(x => x.id == 0);
    }
}
