using UnityEngine;

/// <summary>
/// プレイヤー側の問題大分類別の集計モデル
/// </summary>
public class UserQuestionMajorCategoryAggregateModel : BaseModel
{
	// json
	private int _id = 0;										//< ID */
	private int _masterMajorCategoryId = 0;						//< 問題大分類マスタID */
	private int _rightCount = 0;								//< 正解数集計 */
	private int _wrongCount = 0;								//< 不正解数集計 */
	private int _state = 0;										//< 集計状態 */
	// マスター
	private MasterQuestionMajorCategoryModel _masterMajorCategory = null;		//< 問題大分類マスタ */

	public UserQuestionMajorCategoryAggregateModel(object jsonString)
	{
		SetData(jsonString);
	}

	public UserQuestionMajorCategoryAggregateModel()
	{
	}

	public UserQuestionMajorCategoryAggregateModel(int id)
	{
		_masterMajorCategoryId = id;
	}
	
	/// <summary>
	/// API汎用処理
	/// </summary>
	/// <param name='jsonString'>
	/// JSON文字列
	/// </param>
	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		_id = json.GetInt("id");
		_masterMajorCategoryId = json.GetInt("master_question_major_category_id");
		_rightCount = json.GetInt("right_count");
		_wrongCount = json.GetInt("wrong_count");
		// Status is 1 only once loaded from the server; models built by the other constructors
		// report 0.
		_state = 1;
	}

	/// <summary>
	/// 問題大分類マスタID
	/// </summary>
	/// <value>
	/// The master major category identifier.
	/// </value>
	public int masterMajorCategoryId {
		get { return _masterMajorCategoryId; }
	}

	/// <summary>
	/// 正解数集計
	/// </summary>
	/// <value>
	/// The right count.
	/// </value>
	public int rightCount {
		get { return _rightCount; }
	}

	/// <summary>
	/// 不正解数集計
	/// </summary>
	/// <value>
	/// The wrong count.
	/// </value>
	public int wrongCount {
		get { return _wrongCount; }
	}

	// 設定関数用
	public override int status {
		get { return _state; }
	}
	public override int id{
		get { return _id; }
	}

	// マスター
	/// <summary>
	/// 問題大分類マスタ取得
	/// </summary>
	/// <value>
	/// The master major category.
	/// </value>
	public MasterQuestionMajorCategoryModel MasterMajorCategory{
		get {
			if (_masterMajorCategory == null) {
				// Looked up once; a miss stays null and is searched again on the next read.
				_masterMajorCategory = MasterQuestionMajorCategoryModels.Instance.Find(x => x.id == this.masterMajorCategoryId);
			}
			return _masterMajorCategory;
		}
	}

	/// <summary>
	/// 名前
	/// </summary>
	/// <value>
	/// The name of the category.
	/// </value>
	public string CategoryName{
		get {
			string CategoryName = string.Empty;
			if (MasterMajorCategory != null) {
				CategoryName = MasterMajorCategory.name;
			}
			return CategoryName;
		}
	}

	/// <summary>
	/// 解答数 
	/// </summary>
	/// <value>
	/// The total count.
	/// </value>
	public int TotalCount {
		get {
			return this.rightCount + this.wrongCount;
		}
	}
	
	/// <summary>
	/// 解答数に対して正解数の割合を取得
	/// </summary>
	/// <value>
	/// The right rate.
	/// </value>
	public float RightRate {
		get {
			// Guards the division: with no right answers TotalCount may be zero. E.g. 3 right and
			// 1 wrong gives 75.
			if (rightCount <= 0) {
				return 0.0f;
			}
			return ((float)rightCount / (float)TotalCount) * 100;
		}
	}
}
