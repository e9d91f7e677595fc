/*
 * Debug screen for checking quiz questions. An id typed into Input1 loads one question into a
 * sentence field and four choice fields, and each field can be shown or read aloud through
 * text-to-speech helpers. SetQuestionData runs as a coroutine on GameCore: it clears the shared
 * QuestionModel list, waits for the debug controller to fetch the quiz, then takes the first
 * entry. That entry is kept in questionData, which the sentence button uses for its template id
 * and the change button uses to translate each choice field in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugQuestionAction : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		UpdateUI();
	}

	private void UpdateUI()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonBack"), 
			delegate {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		});
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Input1/Button"), 
			delegate {
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "Input1");
			if(input == null)
			{
				return;
			}

			int id = 0;
			// Input that isn't an integer is ignored, so no request is made.
			if(!int.TryParse(input.value, out id))
			{
				return;
			}
			GameCore.instance.StartCoroutine(SetQuestionData(id));
		}, 1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "InputSentence/Button"), 
			delegate {
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputSentence");
			if(input != null)
			{
				int id = 0;
				// Before any question has loaded, the template id passed is 0.
				if(questionData != null)
				{
					id = questionData.masterQuestionTemplateId;
				}
				TTSUtil.ShowSentence(input.value, id);
			}
		});
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "InputA1/Button"), 
			delegate {
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA1");
			if(input != null)
			{
				TTSUtil.PlayTTS(input.value);
			}
		});
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "InputA2/Button"), 
			delegate {
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA2");
			if(input != null)
			{
				TTSUtil.PlayTTS(input.value);
			}
		});
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "InputA3/Button"), 
			delegate {
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA3");
			if(input != null)
			{
				TTSUtil.PlayTTS(input.value);
			}
		});
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "InputA4/Button"), 
			delegate {
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA4");
			if(input != null)
			{
				TTSUtil.PlayTTS(input.value);
			}
		});
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonChange"), 
			delegate {
			// Translates each choice field through the loaded question and writes back only a
			// non-empty result, so an empty translation leaves the field's text unchanged.
			if(questionData == null)
			{
				return;
			}
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA1");
			if(input != null)
			{
				var temp = questionData.Translate(input.value);
				if(!CustomString.IsNullOrEmpty(temp))
				{
					input.value = temp;
				}
			}
			input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA2");
			if(input != null)
			{
				var temp = questionData.Translate(input.value);
				if(!CustomString.IsNullOrEmpty(temp))
				{
					input.value = temp;
				}
			}
			input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA3");
			if(input != null)
			{
				var temp = questionData.Translate(input.value);
				if(!CustomString.IsNullOrEmpty(temp))
				{
					input.value = temp;
				}
			}
			input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA4");
			if(input != null)
			{
				var temp = questionData.Translate(input.value);
				if(!CustomString.IsNullOrEmpty(temp))
				{
					input.value = temp;
				}
			}
		}, 1);
	}

	private IEnumerator SetQuestionData(int id)
	{
		// Clearing first means an empty list after the request shows nothing was loaded, so the
		// method exits without touching the fields.
		QuestionModel.Instance.List().Clear();

		yield return GameCore.instance.LoadC<DebugController>().GetQuizData(id);
		var list = QuestionModel.Instance.List();
		if(CustomList.IsEmpty(list))
		{
			yield break;
		}

		// Only the first question is used, even if the request returns several.
		var data = CustomList.GetAt(list, 0);
		this.questionData = data;

		var input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputSentence");
		if(input != null)
		{
			input.value = data.sentence;
		}
		var label = CustomGameObject.FindComponent<UILabel>(gameObject, "InputSentence/Field/Label");
		if(label != null)
		{
			// Turns on encoding for the sentence label so markup inside the sentence is
			// interpreted when displayed.
			label.supportEncoding = true;
		}
		input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA1");
		if(input != null)
		{
			// Indexing choises[0] to [3] expects at least four entries; fewer would throw here.
			input.value = data.choises[0];
		}
		input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA2");
		if(input != null)
		{
			input.value = data.choises[1];
		}
		input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA3");
		if(input != null)
		{
			input.value = data.choises[2];
		}
		input = CustomGameObject.FindComponent<UIInput>(gameObject, "InputA4");
		if(input != null)
		{
			input.value = data.choises[3];
		}
	}

	/// <summary>
	/// Last question loaded; it stays null until SetQuestionData finds data.
	/// </summary>
	QuestionDataModel questionData;
}
