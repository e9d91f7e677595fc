using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// Plays a story script (the tutorial's talks): one line a tap, the speaker's name before a ':'
/// when there is one. A line "select:A|B|C" offers choices; the story ends with the number
/// (from 1) of the last choice taken, or 0, handed to the caller's callback. Scripts are text
/// assets under Resources/EasyStory; a missing one ends at once.
/// </summary>
public class EasyStoryManager : MonoBehaviour
{
	[Serializable]
	public class View
	{
		public UILabel nameLabel;
		public UILabel textLabel;
		/// <summary>Tapping it shows the next line; while choices show, it does nothing.</summary>
		public GameObject nextButton;
		/// <summary>One button per choice; a choice's text goes in the button's label.</summary>
		public List<GameObject> selectButtons = new List<GameObject>();
	}
	[SerializeField]
	private View view;

	private List<string> lines = new List<string>();
	private int lineIndex;
	private int selectIndex;
	private Action<EasyStoryManager, int> onEnd;
	private bool isEnd;

	/// <summary>Plays the story over the current screen.</summary>
	public static void Load(string file, Action<EasyStoryManager, int> onEnd)
	{
		GameObject obj = GameView.CreateObject("UI/Story/EasyStory", GameCore.instance.Front);
		var act = CustomGameObject.AddComponentSafe<EasyStoryManager>(obj);
		act.Play(file, onEnd);
	}

	/// <summary>Plays the story on its own scene (EasyStory).</summary>
	public static void LoadNewScene(string file, Action<EasyStoryManager, int> onEnd)
	{
		GameCore.instance.StartCoroutine(CorLoadNewScene(file, onEnd));
	}

	private static System.Collections.IEnumerator CorLoadNewScene(string file, Action<EasyStoryManager, int> onEnd)
	{
		GameCore.instance.ActiveClick(false);
		Transition.SceneLoader.LoadScene("EasyStory");
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		var act = Transition.SceneLoader.GetRootUIComponent<EasyStoryManager>();
		if (act == null)
		{
			act = CustomGameObject.AddComponentSafe<EasyStoryManager>(GameView.CreateObject("UI/Story/EasyStory", GameCore.instance.Front));
		}
		act.Play(file, onEnd);
	}

	public void Play(string file, Action<EasyStoryManager, int> onEnd)
	{
		this.onEnd = onEnd;
		lines.Clear();
		lineIndex = 0;
		selectIndex = 0;
		isEnd = false;

		var asset = Resources.Load<TextAsset>("EasyStory/" + System.IO.Path.GetFileNameWithoutExtension(file));
		if (asset != null)
		{
			foreach (var line in asset.text.Split('\n'))
			{
				var t = line.Trim();
				if (t.Length > 0)
				{
					lines.Add(t);
				}
			}
		}

		GameView.UpdateButtonAction(view.nextButton, () => { if (!view.selectButtons.Exists(b => b.activeSelf)) Next(); });
		GameCore.instance.ActiveClick(true);
		Next();
	}

	/// <summary>Shows the next line, or ends the story after the last one.</summary>
	public void Next()
	{
		SetSelectActive(0);
		if (lineIndex >= lines.Count)
		{
			End();
			return;
		}
		string line = lines[lineIndex++];
		if (line.StartsWith("select:"))
		{
			string[] choices = line.Substring("select:".Length).Split('|');
			SetSelectActive(choices.Length);
			for (int i = 0; i < choices.Length && i < view.selectButtons.Count; i++)
			{
				int number = i + 1;
				var label = view.selectButtons[i].GetComponentInChildren<UILabel>();
				if (label != null) label.text = choices[i];
				GameView.UpdateButtonAction(view.selectButtons[i], () => { selectIndex = number; Next(); });
			}
			return;
		}
		int colon = line.IndexOf(':');
		if (view.nameLabel != null) view.nameLabel.text = colon > 0 ? line.Substring(0, colon) : string.Empty;
		if (view.textLabel != null) view.textLabel.text = colon > 0 ? line.Substring(colon + 1) : line;
	}

	private void SetSelectActive(int count)
	{
		for (int i = 0; i < view.selectButtons.Count; i++)
		{
			view.selectButtons[i].SetActive(i < count);
		}
	}

	private void End()
	{
		if (isEnd)
		{
			return;
		}
		isEnd = true;
		Destroy(gameObject);
		if (onEnd != null)
		{
			onEnd(this, selectIndex);
		}
	}
}
