/*
 * Holds one piece of quest dialogue for a quest and phase. SetData reads the raw message, and
 * MessageAnalyze removes @-prefixed command lines, storing the unit HP and unit id from an
 * @unit_hp command, and joins the remaining lines with newlines. texts then splits that stored
 * message on commas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// クエスト会話のマスタモデルクラス.
/// </summary>
public class MasterQuestMessageModel : BaseModel
{
	private int    _masterQuestId   = 0;
	private int    _phase           = 0;
	private string _message         = string.Empty;
	private int    _hp              = -1;
	private int    _masterUnitId    = -1;

    /// <summary>
    /// 中身(json)からデータを再構築
    /// </summary>
    public MasterQuestMessageModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public MasterQuestMessageModel() { }

	/// <summary>
	/// 再設定
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);

		_masterQuestId      = jsonObject.GetInt("master_quest_id");
		_phase              = jsonObject.GetInt("phase");
		_message            = jsonObject.GetString("message");

		_message = MessageAnalyze(_message);
	}

	public int masterQuestId { get { return _masterQuestId; } }
	public int phase         { get { return _phase; } }
	public int hp            { get { return _hp; } }
	public int masterUnitId  { get { return _masterUnitId; } }

	/// <summary>
	/// メッセージをカンマで分割した結果を返す.
	/// </summary>
	public List<string> texts
	{
		get
		{
			if (CustomString.IsNullOrEmpty(_message))
			{
				return new List<string>();
			}
			return new List<string>(_message.Split(new char[] { ',' }));
		}
	}

	// 改行区切りで特殊命令パースを行い、それ以外の文字列を結合して返す
	private string MessageAnalyze(string message)
	{
		string sentence = string.Empty;
		
		if (CustomString.IsNullOrEmpty(message))
		{
			return sentence;
		}
		
		// 改行で分割
		string[] lines = message.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		
		// Splitting on \r and \n separately with RemoveEmptyEntries drops blank lines, so
		// "A\r\n\r\nB" yields just A and B.
		foreach (string line in lines)
		{
			if (CustomString.IsNullOrEmpty(line))
			{
				continue;
			}
			
			// '@'で始まる場合は特殊コマンド
			if (line[0] == '@')
			{
				// コマンドは"@unit_hp:体力:ユニットID"形式
				string[] list = line.Split(new char[] { ':' });
				switch(list[0])
				{
				case "@unit_hp": // 指定ユニットの体力
					try
					{
						// For "@unit_hp:300:12" this sets HP 300 and unit 12; a missing or
						// non-numeric part is caught and logged, and an HP parsed before the
						// failure stays set.
						_hp = int.Parse(list[1]);
						_masterUnitId = int.Parse(list[2]);
					}
					catch (Exception e)
					{
						Debug.LogWarning(e);
					}
					break;

				default:
					break;
				}
			}
			else
			{
				// The newline goes only between kept lines, so the result never starts with a
				// break.
				if (!CustomString.IsNullOrEmpty(sentence))
				{
					sentence += "\n";
				}
				sentence += line;
			}
		}
		return sentence;
	}
}
