/*
 * Holds one inquiry category master row, an id and a name, read from JSON by SetData.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// お問い合わせのカテゴリ マスタデータ.
/// </summary>
public class MasterQuestionCategoryModel : BaseModel
{
	/// <summary>
	/// SerializeField lets Unity's serializer store these private fields, which the read-only
	/// getters below expose.
	/// </summary>
	[SerializeField]
	private int    _id   = 0;
	[SerializeField]
	private string _name = null;

    /// <summary>
    /// 中身(json)からデータを再構築
    /// </summary>
    public MasterQuestionCategoryModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public MasterQuestionCategoryModel() {}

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
	public      string    name             { get { return _name; } }
}
