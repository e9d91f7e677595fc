/*
 * Keeps the pool of quiz questions as a serializable list and writes the whole manager to save
 * data under the key "question" whenever questions are created, cleared or pruned, or when Save is
 * called. Dungeon rate data steers generation: QuizCreateInit turns percentage rates into quota
 * pools, Create draws a new question limited to the indices still in those pools, and
 * QuizCreateSub uses up one quota entry for each question drawn. Queries split the list by the
 * used, selected or position fields, and IsReloadQuestion reports when fewer than RELOAD_QUIZ_NUM
 * unused questions remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class GameQuestionManager
{
    public static int RELOAD_QUIZ_NUM = 8;

    [SerializeField]
    private List<GameQuestionModel> questionDatas = new List<GameQuestionModel>();

    public List<GameQuestionModel> QuestionList
    {
        get
        {
            return this.questionDatas;
        }
    }

    /// <summary>
    /// Quota pool of element indices: each index appears once for every remaining question that may
    /// still take it as its first element. QuizCreateInit fills it and QuizCreateSub drains it.
    /// </summary>
    private List<int> elementCountList = new List<int>();

    /// <summary>
    /// Same kind of quota pool for panel skill indices into MasterPanelSkillModels.Instance.List().
    /// </summary>
    private List<int> panelSkillCountList = new List<int>();

    private GameQuestionModel Create(int questionId, List<int> elementRateList, List<int> panelSkillRateList)
    {
        // When a panel skill quota pool exists, the rates are copied before editing so the
        // caller's list stays unchanged, and every index with no quota left gets rate 0. With an
        // empty pool the rates pass through as given.
        if (panelSkillRateList != null && !CustomList.IsEmpty<int>(this.panelSkillCountList))
        {
            panelSkillRateList = new List<int>(panelSkillRateList);
            for (int i = 0; i < panelSkillRateList.Count; i++)
            {
                if (!this.panelSkillCountList.Contains(i))
                {
                    panelSkillRateList[i] = 0;
                }
            }
        }
        GameQuestionModel gameQuestionModel = new GameQuestionModel(questionId, elementRateList, panelSkillRateList, this.elementCountList);
        this.questionDatas.Add(gameQuestionModel);
        SaveData2.SetClass<GameQuestionManager>("question", this);
        return gameQuestionModel;
    }

    /// <summary>
    /// Rebuilds both quota pools from scratch; a null dungeon leaves the old pools in place.
    /// </summary>
    public void QuizCreateInit(int max, IQuizQuestionData dungeon)
    {
        if (dungeon == null)
        {
            return;
        }
        this.elementCountList = new List<int>();
        List<int> list = dungeon.ElementRateData();
        int num = 0;
        foreach (int num3 in list)
        {
            // The count truncates toward zero: with max 10 and element rates [50, 30, 20] the pool
            // becomes five 0s, three 1s and two 2s, while a rate of 5 gives no entries.
            int count = (int)(max * ((float)num3 / 100f));
            this.elementCountList.AddRange(Enumerable.Repeat<int>(num, count).ToList<int>());
            num++;
        }
        this.panelSkillCountList = new List<int>();
        List<int> list4 = dungeon.PanelSkillRateData();
        num = 0;
        foreach (int num4 in list4)
        {
            int count2 = (int)(max * ((float)num4 / 100f));
            this.panelSkillCountList.AddRange(Enumerable.Repeat<int>(num, count2).ToList<int>());
            num++;
        }
    }

    /// <summary>
    /// Draws down both quotas for a question that has been taken.
    /// </summary>
    public void QuizCreateSub(GameQuestionModel gameQuestion)
    {
        if (gameQuestion == null)
        {
            return;
        }
        int num = 0;
        // Maps the first element value back to its index in the candidate order 2, 4, 3, 5, 6 used
        // by GameQuestionModel; any other value leaves index 0.
        switch (CustomList.GetAt<int>(gameQuestion.elements, 0))
        {
            case 2:
                num = 0;
                break;
            case 4:
                num = 1;
                break;
            case 3:
                num = 2;
                break;
            case 5:
                num = 3;
                break;
            case 6:
                num = 4;
                break;
        }
        // Remove drops only the first matching entry and does nothing when that index has no quota
        // left.
        this.elementCountList.Remove(num);
        // The skill index is found by reference identity in the master list. When nothing matches,
        // FindIndex gives -1, which never appears in the pool, so nothing is removed.
        int num2 = MasterPanelSkillModels.Instance.List().FindIndex(delegate(MasterPanelSkillModel x)
        {
            return (object)x == (object)gameQuestion.masterPanelSkill;
        });
        this.panelSkillCountList.Remove(num2);
    }

    /// <summary>
    /// The rate lists come from the dungeon; with no dungeon both stay null and the new question
    /// takes the unweighted branches for elements and panel skill.
    /// </summary>
    public GameQuestionModel Create(int questionId, IQuizQuestionData dungeon)
    {
        List<int> list = null;
        List<int> list2 = null;
        if (dungeon != null)
        {
            list = dungeon.ElementRateData();
            list2 = dungeon.PanelSkillRateData();
        }
        return this.Create(questionId, list, list2);
    }

    /// <summary>
    /// Shuffles within consecutive blocks of getCount, counted back from the end, while keeping the
    /// blocks in order. With 70 questions and the default of 30, the blocks are 40–69, 10–39 and
    /// 0–9, and each is shuffled only among itself. Neither this method nor Shuffle saves.
    /// </summary>
    public void ReviewShuffle(int getCount = 30)
    {
        List<GameQuestionModel> list = new List<GameQuestionModel>();
        int num = this.questionDatas.Count;
        while (num > 0)
        {
            int num2 = getCount;
            // The front block is shortened to whatever count remains.
            if (num - num2 < 0)
            {
                num2 = num;
            }
            num -= num2;
            if (num < 0)
            {
                num = 0;
            }
            List<GameQuestionModel> collection = this.questionDatas.GetRange(num, num2);
            collection = CustomList.Shuffle<GameQuestionModel>(collection);
            list.InsertRange(0, collection);
        }
        this.questionDatas = list;
    }

    public void Shuffle()
    {
        this.questionDatas = CustomList.Shuffle<GameQuestionModel>(this.questionDatas);
    }

    public bool IsReloadQuestion()
    {
        List<GameQuestionModel> unusedQuestion = this.GetUnusedQuestion();
        return unusedQuestion.Count < GameQuestionManager.RELOAD_QUIZ_NUM;
    }

    public void Reset()
    {
        this.questionDatas.Clear();
        SaveData2.SetClass<GameQuestionManager>("question", this);
    }

    public void Save()
    {
        SaveData2.SetClass<GameQuestionManager>("question", this);
    }

    public bool IsEmpty()
    {
        return CustomList.IsEmpty<GameQuestionModel>(this.questionDatas);
    }

    public List<GameQuestionModel> GetUnselectedQuestion()
    {
        List<GameQuestionModel> list = this.questionDatas.FindAll(delegate(GameQuestionModel x)
        {
            return !x.IsSelected;
        });
        return list;
    }

    public List<GameQuestionModel> GetUnusedQuestion()
    {
        List<GameQuestionModel> list = this.questionDatas.FindAll(delegate(GameQuestionModel x)
        {
            return !x.IsUsed;
        });
        return list;
    }

    /// <summary>
    /// Deletes every used question, logs how many were removed, then saves.
    /// </summary>
    public void RemoveUsedQuestion()
    {
        int num = this.questionDatas.RemoveAll(delegate(GameQuestionModel x)
        {
            return x.IsUsed;
        });
        Debug.Log(CustomString.Formats("RemoveUsedQuestion;{0}", new object[]
        {
            num
        }));
        SaveData2.SetClass<GameQuestionManager>("question", this);
    }

    /// <summary>
    /// Returns the first question whose positionNum equals num, or null when none does.
    /// </summary>
    public GameQuestionModel GetQuestionPosition(int num)
    {
        return this.questionDatas.Find(delegate(GameQuestionModel x)
        {
            return x.positionNum == num;
        });
    }
}
