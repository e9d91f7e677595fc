/*
 * Asset holding the NG word list. wordList hands out the list itself, so edits made through it
 * change the asset's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputSupportData : ScriptableObject
{
	// NGな字句を含んだ場合に特殊置換する。
	[SerializeField]
	private List<string> words = new List<string>();

	public List<string> wordList
	{
		get
		{
			return words;
		}
	}
}
