/*
 * Cleans a UIInput's text each time UpdateText runs: it limits lines and length, masks NG words,
 * optionally drops surrogates, then writes the result back and into GameValue.tempString. The NG
 * list comes from an assigned asset, a Resources asset or the shared manager, and the manager's
 * data wins when it has any.
 */
using System.Collections.Generic;
using UnityEngine;

// UIInputに不適切ワード含む字句が入力された時に表示を変更するアクション。
// 不適切判定は特殊クラスで拡張可能。
// また字句の入力中に標準及び一括設定された文字数を超えないようにも制限する。
public class InputSupportAction : MonoBehaviour
{
	// 字句モデル
	private UIInput _uiInput;
	private UIInput uiInput
	{
		get
		{
			if(_uiInput == null)
			{
				_uiInput = gameObject.GetComponent<UIInput>();
			}
			return _uiInput;
		}
	}

	// 文字数制限。デフォルト11文字。
	public int maxLength = 11;

	// NGワード検出の有効化。
	[SerializeField]
	private bool isNgWord = true;
	// サロゲートの許可。無効時は除去する。
	[SerializeField]
	private bool isSurrogate = true;

	// NGワード単語リスト。
	[SerializeField]
	private InputSupportData supportData;
	// 初期化。
	private void Start()
	{
		// The Resources fallback is loaded only when NG checking is on, but the manager data below
		// is taken either way.
		if(supportData == null && isNgWord)
		{
			supportData = Resources.Load<InputSupportData>("Master/InputSupportData");
		}

		// The shared manager's data replaces the list assigned or loaded above when it has one.
		InputSupportData managerData = GameInputSupportDataManager.Instance.Data;
		if(managerData != null)
		{
			supportData = managerData;
		}
	}

	// 字句更新。
	public void UpdateText()
	{
		UIInput input = uiInput;

		// まず入力チェックをかける。
		// 静的拡張を通して行改行関連の確認と制御を行う。
		if(input.label.maxLineCount > 1)
		{
			// 改行が複数行である場合には、改行を制御する。
			int current = CustomString.LineNum(input.value);
			// Only the text from the last newline on is cut, so one line is removed per call. For
			// example, "a\nb\nc" with a limit of 2 becomes "a\nb".
			if(current > input.label.maxLineCount)
			{
				// 最終行を取り除く。
				int del = input.value.LastIndexOf('\n');
				input.value = input.value.Substring(0, del);
			}
		}
		else
		{
			// 改行無し。入力時に削除。
			input.value = CustomString.RemoveNewLine(input.value);
		}

		// 文字数超過の場合には、切り捨てる。
		if(input.value.Length > maxLength)
		{
			// maxLength counts UTF-16 units, so a character outside the basic plane uses two.
			input.value = input.value.Substring(0, maxLength);
		}

		// テキスト取得。
		string text = input.value;
		// NGワードは * に置き換える。
		if(isNgWord && supportData != null)
		{
			// 除外する単語一覧。
			List<string> delValues = new List<string>();

			// 文字列の洗い出し。
			foreach(string ngWord in supportData.wordList)
			{
				// 入力テキストを含む文字列について。
				if(text.Contains(ngWord))
				{
					delValues.Add(ngWord);
				}
			}

			// Only the longest matched word is replaced, wherever it occurs, with as many
			// asterisks as it has characters. With "ab" and "abc" listed, "xabcx" becomes "x***x".
			// Among words of equal length, any one may be picked.
			if(delValues.Count > 0)
			{
				// 含まれる文字列の中で、最も長いワードを取得してその文字列を。
				delValues.Sort((string a, string b) => {
					if (a.Length > b.Length) { return -1; }
					else if (a.Length == b.Length) { return 0; }
					else { return 1; }
				});

				// 文字数を見る。
				int length = delValues[0].Length;

				string fixStr = string.Empty;
				for(int i = 0; i < length; ++i)
				{
					// 該当文字列に対して。 * を足す。
					fixStr += "*";
				}
				// 文字列置き換え。
				text = text.Replace(delValues[0], fixStr);
			}
		}

		// サロゲート措置。
		if(!isSurrogate)
		{
			// 拡張した除去措置に変更。
			text = CustomString.DeleteSurrogate(text);
		}

		// 修正文字列を常に更新。
		GameValue.tempString = text;
		input.value = text;
	}
}
