using UnityEngine;

/// <summary>
/// The tutorial's name input (scene TutorialName, loaded by TutorialController.Name): the player
/// types a name and decides; a name that is not blank goes to the confirmation
/// (TutorialController.NameConfirm).
/// </summary>
public class TutorialNameAction : MonoBehaviour
{
	[SerializeField]
	private UIInput inputName;
	[SerializeField]
	private GameObject btnDecide;

	private void Start()
	{
		GameView.UpdateButtonAction(btnDecide, ActionDecide);
	}

	public void ActionDecide()
	{
		string name = inputName != null ? inputName.value : string.Empty;
		if (CustomString.IsNullOrEmpty(name) || CustomString.IsNullOrWhiteSpece(name))
		{
			return;
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().NameConfirm(name));
	}
}
