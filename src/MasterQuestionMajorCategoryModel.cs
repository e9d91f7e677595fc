/*
 * Holds one major inquiry category master row, an id and a name, both replaced from JSON each time
 * SetData runs.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// お問い合わせの大カテゴリ マスタデータ.
/// </summary>
public class MasterQuestionMajorCategoryModel : BaseModel
{
	private int    _id   = 0;
	/// <summary>
	/// Starts as an empty string rather than null, so name returns a string even before SetData has
	/// run.
	/// </summary>
	private string _name = string.Empty;

    /// <summary>
    /// 中身(json)からデータを再構築
    /// </summary>
    public MasterQuestionMajorCategoryModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public MasterQuestionMajorCategoryModel() {}

	/// <summary>
	/// 再設定
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);
		
		_id              = jsonObject.GetInt("id");
		_name            = jsonObject.GetString("name");
	}

	/// <summary>
	/// ゲッタ.
	/// </summary>
	public override int id          { get { return _id; } }
	public string name              { get { return _name; } }
}
