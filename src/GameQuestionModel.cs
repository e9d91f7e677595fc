/*
 * Represents one generated quiz question: a master question id, the elements assigned to it, its
 * genre and right rate, and a panel skill. The ids are kept in serialized fields, and the master
 * records are resolved lazily and cached. The rate-driven constructor draws distinct elements from
 * the fixed candidates 2, 4, 3, 5 and 6, and picks a panel skill by index. The used and selected
 * flags let GameQuestionManager filter and prune its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class GameQuestionModel
{
    public float questionRate;

    [SerializeField]
    private bool isUsed;

    [SerializeField]
    private bool isSelected;

    private MasterPanelSkillModel _masterPanelSkill;

    private QuestionDataModel _question;

    [SerializeField]
    private int masterQuestionId = -1;

    public List<int> elements = new List<int>();

    public int genreType = -1;

    public int positionNum = -1;

    [SerializeField]
    private int masterPanelSkillId = -1;

    /// <summary>
    /// A model built without arguments starts out used, so GetUnusedQuestion leaves it out.
    /// </summary>
    public GameQuestionModel()
    {
        this.isUsed = true;
    }

    public GameQuestionModel(int questionId, List<int> elementRateList = null, List<int> panelSkillRateList = null, List<int> elementCountList = null)
    {
        this.masterQuestionId = questionId;
        // Reading question resolves and caches the master record for masterQuestionId; the genre,
        // element count and right rate all come from it.
        this.genreType = this.question.genre;
        int elementCount = this.question.elementCount;
        List<int> list = new List<int>();
        list.Add(2);
        list.Add(4);
        list.Add(3);
        list.Add(5);
        list.Add(6);
        List<int> list2 = list;
        if (elementRateList != null)
        {
            // rateList is a working copy: each picked index is set to 0 there, so later draws see
            // that candidate with a zero rate.
            int[] rateList = elementRateList.ToArray();
            for (int i = 0; i < elementCount; i++)
            {
                int[] param = rateList;
                // Only the first element honours the manager's element quota: a fresh copy of the
                // original rates has every index that is absent from elementCountList set to 0.
                if (i == 0 && !CustomList.IsEmpty<int>(elementCountList))
                {
                    param = elementRateList.ToArray();
                    for (int j = 0; j < param.Length; j++)
                    {
                        if (!elementCountList.Contains(j))
                        {
                            param[j] = 0;
                        }
                    }
                }
                int randomIndex = GameValue.GetRandomIndex(param);
                param = rateList;
                // A negative index adds no element, so elements can end up shorter than
                // elementCount.
                if (randomIndex >= 0)
                {
                    this.elements.Add(list2[randomIndex]);
                    rateList[randomIndex] = 0;
                }
            }
        }
        else
        {
            for (int k = 0; k < elementCount; k++)
            {
                // Without rates, each pick removes a random candidate from the list, so the
                // elements are distinct.
                this.elements.Add(CustomList.GetAndRemove<int>(list2, UnityEngine.Random.Range(0, list2.Count)));
            }
        }
        this.questionRate = this.question.rightRate;
        // masterPanelSkillId is still -1 from its initializer here, so a panel skill is always
        // chosen.
        if (this.masterPanelSkillId < 0)
        {
            MasterPanelSkillModel masterPanelSkillModel = null;
            if (panelSkillRateList != null)
            {
                int at = GameValue.GetRandomIndex(panelSkillRateList);
                masterPanelSkillModel = CustomList.GetAt<MasterPanelSkillModel>(MasterPanelSkillModels.Instance.List(), at);
            }
            else
            {
                masterPanelSkillModel = CustomList.GetRandom<MasterPanelSkillModel>(MasterPanelSkillModels.Instance.List());
            }
            this._masterPanelSkill = masterPanelSkillModel;
            this.masterPanelSkillId = masterPanelSkillModel.id;
        }
    }

    public bool IsUsed
    {
        get
        {
            return this.isUsed;
        }
        set
        {
            this.isUsed = value;
        }
    }

    public bool IsSelected
    {
        get
        {
            return this.isSelected;
        }
        set
        {
            this.isSelected = value;
        }
    }

    public int panelBoostType
    {
        get
        {
            return this.masterPanelSkill.effectType;
        }
    }

    public MasterPanelSkillModel masterPanelSkill
    {
        get
        {
            // An unknown id falls back to DefaultPanelSkill without caching it, so the lookup runs
            // again on every read.
            if (this._masterPanelSkill == null)
            {
                this._masterPanelSkill = MasterPanelSkillModels.Instance.Find(delegate(MasterPanelSkillModel x)
                {
                    return x.id == this.masterPanelSkillId;
                });
            }
            if (this._masterPanelSkill == null)
            {
                return MasterPanelSkillModels.Instance.DefaultPanelSkill;
            }
            return this._masterPanelSkill;
        }
    }

    public QuestionDataModel question
    {
        get
        {
            if (this._question == null)
            {
                this._question = QuestionModel.Instance.Find(delegate(QuestionDataModel x)
                {
                    return x.id == this.masterQuestionId;
                });
            }
            return this._question;
        }
    }

    public void SetPanelSkill(int id)
    {
        this.masterPanelSkillId = id;
        // Clearing the cache makes the next masterPanelSkill read resolve the new id.
        this._masterPanelSkill = null;
    }

    public GameQuestionModel Clone()
    {
        // MemberwiseClone is shallow, so the clone shares the elements list with the original.
        return (GameQuestionModel)base.MemberwiseClone();
    }
}
