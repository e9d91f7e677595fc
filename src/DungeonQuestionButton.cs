/*
 * Creates and fills one question row. The row shows the genre name with line breaks removed, the
 * header, the sentence, and the right rate to one decimal place. Clicking the row opens the answer
 * detail window for that question. Create returns null when no data is given.
 */
using UnityEngine;

public class DungeonQuestionButton : MonoBehaviour {

	[SerializeField]
	UILabel headerName;
	[SerializeField]
	UILabel questionName;
	[SerializeField]
	UILabel rightRate;
	[SerializeField]
	UIButton button;
	[SerializeField]
	UILabel				genreName;	// 質問のカテゴリ.

	public static DungeonQuestionButton Create(GameObject parent ,QuestionDataModel data)
	{
		if(data == null){ return null; }

		GameObject go = GameView.CreateObject ("UI/Dungeon/ButtonDungeonQuestion", parent);

		DungeonQuestionButton act = CustomGameObject.AddComponentSafe<DungeonQuestionButton> (go);

		act.UpdateUI (data);

		return act;
	}

	public void UpdateUI(QuestionDataModel data)
	{
		if(data == null){ return; }

		QuestionDataModel question = data;
		if ( genreName != null ) {
			// The category is matched by an id equal to the question's genre; with no match, the
			// genre label keeps its current text.
			MasterQuestionCategoryModel mCate = MasterQuestionCategoryModels.Instance.Find(
				x => ( x.id == question.genre )
			);
			if ( mCate != null ) {
				genreName.text = CustomString.RemoveNewLine( mCate.name );
			}
		}
		if ( headerName != null ) {
			headerName.text = question.HeaderText;
		}
		if ( questionName != null ) {
			questionName.text = question.sentence;
		}
		if ( rightRate != null ) {
			// Formats the rate to one decimal place, so 42.36 shows as "42.4%".
			rightRate.text = CustomString.Formats("{0:0.0}%" ,question.rightRate );
		}

		// The click handler captures this question, so each row opens its own detail.
		if(button != null && question != null){
			GameView.UpdateButtonAction(
				button.gameObject, 
				()=>{
				UIDungeonResultAnswerDetailWindow.Create(GameCore.instance.Main, question, true);
				});
		}
	}
}
