/*
 * Holds one panel skill master row: an id, an effect type and a raw integer value, filled from
 * JSON through SetData or set directly through the three-argument constructor. CalcValue turns the
 * raw value into the number used for that effect type, and IsnotTypeNone tells whether the row
 * carries any effect.
 */
using UnityEngine;



[System.Serializable]
public class MasterPanelSkillModel : BaseModel
{
	// ========== 変数 ==========

	private int _id;				// ID
	private int _effectType;		// 効果タイプ
	private int _value;				// 効果値

    /// <summary>
    /// 中身(json)からデータを再構築
    /// </summary>
    public MasterPanelSkillModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public MasterPanelSkillModel(){}

	/// <summary>
	/// 一括パラメータ設定用のコンストラクタ
	/// </summary>
	public MasterPanelSkillModel(int type, int value, int id)
	{
		_effectType = type;
		_value = value;
		_id = id;
	}

	/// <summary>
	/// 再設定
	/// </summary>
	public override void SetData(object jsonString)
	{
		// Wraps the raw input and hands it to the JsonObject overload, so both SetData paths fill
		// the fields the same way.
		JsonObject jsonObject = new JsonObject(jsonString);
        SetData(jsonObject);
	}

	/// <summary>
	/// 再設定
	/// </summary>
	public void SetData(JsonObject jsonObject)
	{
		_id          = jsonObject.GetInt("id");
		_effectType  = jsonObject.GetInt("effect_type");
		_value       = jsonObject.GetInt("value");
	}

    public override int id { get { return _id; } }
	public int effectType { get { return _effectType; } }
	public int value      { get { return _value; } }


	// ========== ゲッタ ==========

	/// <summary>
	/// 効果値ゲッタ
	/// </summary>
	public float CalcValue
	{
		get
		{
			switch(effectType)
			{
			// The three stat types are scaled by 0.01, so a value of 150 becomes 1.5f; Sp returns
			// the raw value unchanged, and None or any unknown type falls through to 0f.
			case EffectType.Atk: // ステータス強化(攻撃力)
			case EffectType.Def: // ステータス強化(防御力)
			case EffectType.Hp:  // ステータス強化(体力)
				return (float)value * 0.01f; // 小数値1%は100で表すfloat値
				
			case EffectType.Sp:
				return (float)value;
				
			default:
				break;
			}
			return 0f;
		}
	}

	/// <summary>
	/// 効果タイプが無し以外か否かゲッタ
	/// </summary>
	public bool IsnotTypeNone
	{
		get
		{
			return effectType != EffectType.None;
		}
	}

	/// <summary>
	/// EffectType
	/// </summary>
	public class EffectType
	{
		public const int None 	    = 0;
		public const int Atk	    = 1;
		public const int Def	    = 2;
		public const int Hp	    	= 3;
		public const int Sp	    	= 4;
	}
}
