/*
 * Holds one inquiry template master row, an id and a header string, read from JSON by SetData.
 * Both fields are marked SerializeField so Unity can serialize them while they stay private.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// お問い合わせテンプレート マスタデータ.
/// </summary>
public class MasterQuestionTemplateModel : BaseModel
{
	[SerializeField]
	private int    _id     = 0;
	[SerializeField]
	private string _header = string.Empty;

    /// <summary>
    /// 中身(json)からデータを再構築
    /// </summary>
    public MasterQuestionTemplateModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public MasterQuestionTemplateModel() {}

	/// <summary>
	/// 再設定
	/// </summary>
	public override void SetData(object jsonString)
	{
		// Each call builds a new JsonObject from the input and overwrites both fields.
		JsonObject jsonObject = new JsonObject(jsonString);
		
		_id              = jsonObject.GetInt("id");
		_header          = jsonObject.GetString("header");
	}
	
	/// <summary>
	/// ゲッタ.
	/// </summary>
	public override int id           { get { return _id; } }
	public string    header           { get { return _header; } }
}
