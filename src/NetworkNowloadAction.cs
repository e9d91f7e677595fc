/*
 * Shows or hides a loading indicator by toggling its own GameObject, optionally setting a label
 * text. Reset fills the label from a child named Label when it is unset.
 */
using UnityEngine;

public class NetworkNowloadAction : MonoBehaviour
{
	[SerializeField] UILabel label;

	public void SetLabel(string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	public void Play(bool play)
	{
		gameObject.SetActive(play);
	}

	public void Play(bool play, string text)
	{
		Play(play);
		SetLabel(text);
	}

	public bool IsPlay()
	{
		return gameObject.activeInHierarchy;
	}

	void Reset()
	{
		if (label == null)
		{
			label = CustomGameObject.FindComponent<UILabel>(gameObject, "Label");
		}
	}
}
