using UnityEngine;

/// <summary>
/// The debug screen that plays any story script (scene EasyStoryLoader): a file name in the
/// input, Play to see it, and a back button to the home screen.
/// </summary>
public class EasyStoryLoader : MonoBehaviour
{
	[SerializeField]
	private UIInput fileInput;
	[SerializeField]
	private GameObject btnPlay;
	[SerializeField]
	private GameObject btnBack;

	private void Start()
	{
		GameView.UpdateButtonAction(btnPlay, () =>
		{
			if (fileInput == null || CustomString.IsNullOrEmpty(fileInput.value))
			{
				return;
			}
			EasyStoryManager.Load(fileInput.value, (x, index) => GameCore.instance.ActiveClick(true));
		});
		GameView.UpdateButtonAction(btnBack, () =>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		});
	}

	public void ShowBtnBack(bool show)
	{
		if (btnBack != null)
		{
			btnBack.SetActive(show);
		}
	}
}
