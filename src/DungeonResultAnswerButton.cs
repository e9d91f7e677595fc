/*
 * One row of the post-dungeon answer list. Create instantiates the prefab under a parent and fills
 * it. UpdateUI shows a right or wrong marker from isFirstRight, writes the answer, its translation
 * and the correct rate, and makes the button open the answer detail window.
 */
using UnityEngine;

public class DungeonResultAnswerButton : MonoBehaviour
{
    [SerializeField] private UILabel answer;
    [SerializeField] private GameObject right;
    [SerializeField] private GameObject wrong;
    [SerializeField] private UILabel rightRate;
    [SerializeField] private UILabel translated;
    [SerializeField] private UIButton button;

    public static DungeonResultAnswerButton Create(GameObject parent, GameBattleAnswerManager.GameBattleAnswerData data)
    {
        GameObject obj = GameView.CreateObject("UI/Dungeon/DungeonResultAnswerButton", parent);
        DungeonResultAnswerButton setting = obj.AddComponentSafe<DungeonResultAnswerButton>();

        setting.UpdateUI(data);
        return setting;
    }

    public void UpdateUI(GameBattleAnswerManager.GameBattleAnswerData data)
    {
        // Exactly one of the right and wrong markers is active after this branch.
        bool isFirstRightAnswer = data.isFirstRight;

        if (isFirstRightAnswer)
        {
            right.SetActive(true);
            wrong.SetActive(false);
        }
        else
        {
            right.SetActive(false);
            wrong.SetActive(true);
        }

        GameQuestionModel question = data.question;

        // With no question, the labels keep their prefab text and the button gets no action.
        if (question != null)
        {
            QuestionDataModel qdm = question.question;
            if (qdm != null)
            {
                if (answer != null)
                {
                    answer.text = qdm.anser;
                }
                if (translated != null)
                {
                    translated.text = qdm.Translate(qdm.anser);
                }
            }

            if (rightRate != null)
            {
                rightRate.text =
                    CustomString.Formats(Localization.Get("DungeonResultAnswerButton_Percent"), question.questionRate);
            }
        }

        if (button != null)
        {
            if (data.question != null)
            {
                // The lambda reads data.question when clicked and opens the detail window under
                // GameCore.instance.Main.
                GameView.UpdateButtonAction(button.gameObject, () => {
                    UIDungeonResultAnswerDetailWindow.Create(GameCore.instance.Main, data.question.question, false);
                }, 1);
            }
        }
    }
}
