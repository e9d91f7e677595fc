/*
 * Window listing questions in a scrollable grid. Create places it under GameCore.instance.Main at
 * depth 1000, stores the list and fills the window when it starts. UpdateUI starts a coroutine
 * that adds one DungeonQuestionButton per frame and writes the list count. ActionClose empties
 * QuestionModel.Instance.List() after the base close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDungeonQuestionWindowAction : CommonWindowAction
{
    [Serializable]
    public class View
    {
        public UIGrid grid;
        public UIPanel scrollPanel;
        public UILabel questionNum;
        public GameObject noneObj;
    }

    [SerializeField] View view;

    private List<QuestionDataModel> list;

    protected override string ButtonTextNG { get { return string.Empty; } }

    public static UIDungeonQuestionWindowAction Create(List<QuestionDataModel> list)
    {
        int depth = 1000;
        var parent = GameCore.instance.Main;
        GameObject obj = GameView.CreateObject("UI/Dungeon/DungeonQuestionWindow", parent, depth);

        UIDungeonQuestionWindowAction act =
            obj.AddComponentSafe<UIDungeonQuestionWindowAction>();

        GameView.SetUIPanelDepthAll(obj, depth);

        act.list = list;

        act.OnStartAct.AddListener(() =>
        {
            act.Init();
            act.UpdateUI();
        });

        act.PlayWindow();
        return act;
    }
	
    public void UpdateUI()
    {
        SetAnswerList();
        SingleMode();

        // The count label is set at once, while the rows are still being added frame by frame.
        if (view.questionNum != null && list != null)
        {
            view.questionNum.text = list.Count.ToString();
        }
    }

    private void SetAnswerList()
    {
        StartCoroutine(CorAddAnswerList());
    }

    private IEnumerator CorAddAnswerList()
    {
        if (view.noneObj != null)
        {
            view.noneObj.SetActive(CustomList.IsEmpty(list));
        }

        // noneObj shows on an empty list, and the coroutine then ends before touching the scroll
        // panel.
        if (CustomList.IsEmpty(list))
        {
            yield break;
        }
        if (view.grid == null)
        {
            yield break;
        }

        UIScrollView scrollView = view.scrollPanel.GetComponent<UIScrollView>();

        GameObject parent = view.grid.gameObject;
        int max = list.Count;
        bool once = false;

        // The grid is repositioned after every added row. The scroll view is reset only after the
        // first row, because once turns true at the end of the first pass. With 3 questions, rows
        // appear over 3 frames.
        for (int i = 0; i < max; i++)
        {
            DungeonQuestionButton.Create(parent, CustomList.GetAt(list, i));

            view.grid.Reposition();

            if (!once && scrollView != null)
            {
                scrollView.ResetPosition();
            }

            once = true;

            yield return null;
        }
    }

    /// <summary>
    /// The base close runs first; then the list from QuestionModel.Instance.List() is cleared.
    /// </summary>
    public override void ActionClose()
    {
        base.ActionClose();
        QuestionModel.Instance.List().Clear();
    }
}
