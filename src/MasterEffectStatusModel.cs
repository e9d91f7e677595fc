/*
 * Holds one effect-status row read from JSON and builds display text, icon keys and target checks
 * from it. SetData fills the fields. DisplayName, TailStr and IconName build strings from effect,
 * type and the sign of value. IsCondition compares turn, read as a percentage, against a live rate
 * for certain effect ids. The CheckTargetBit overloads test the passiveTarget mask against bits
 * that PassiveTarget.ToElementBit and ToAttackTypeBit can build.
 */
using UnityEngine;

public class MasterEffectStatusModel : BaseModel
{
	// Get
	private int			_id;
	private int			_masterEffectId;
	private int			_value;
	private int			_effect;
	private ushort		_type;
	/// <summary>
	/// IsCondition reads this as a threshold in hundredths, so 30 is compared against a rate of
	/// 0.3.
	/// </summary>
	private ushort		_turn;
	private ushort		_hit;
	/// <summary>
	/// A bit mask of PassiveTarget flags; bit value 1 (Party) sends the two-argument CheckTargetBit
	/// into its party branch.
	/// </summary>
	private int			_passiveTarget;

	public MasterEffectStatusModel(object jsonString)
	{
		SetData(jsonString);
	}
	public MasterEffectStatusModel()
	{
	}

	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		_masterEffectId					= json.GetInt("master_effect_id");
		_type							= (ushort)json.GetInt("type");
		_turn							= (ushort)json.GetInt("turn");
		_hit							= (ushort)json.GetInt("hit");
		_effect							= json.GetInt("effect");
		_value							= json.GetInt("value");
		_id								= json.GetInt("id");
		_passiveTarget					= json.GetInt("passive_target");
	}

	public override int id {
		get { return _id; }
	}
	public int masterEffectId {
		get { return _masterEffectId; }
	}
	public ushort type {
		get { return _type; }
	}
	public ushort turn {
		get { return _turn; }
	}
	public int effect {
		get { return _effect; }
	}
	public int value {
		get { return _value; }
	}
	public ushort hit {
		get { return _hit; }
	}
	public int passiveTarget {
		get { return _passiveTarget; }
	}

	public bool IsPassiveTargetParty
	{
		get { return CustomInt.IsOnBit(passiveTarget, PassiveTarget.Party); }
	}

	public string DisplayName
	{
		get 
		{ 
			return GameWord.GetEffectStatusName(effect, TailStr);
		}
	}
	public string TailStr
	{
		get 
		{
			// Only type 1 (EffectType.EffectRateRatio) gets a suffix, and a value of 0 counts as a
			// weak point, not a strength.
			if(type == 1) {
				return value > 0 ? Localization.Get("STRENGTH", true) : Localization.Get("WEAKPOINT", true);
			}
			return string.Empty;
		}
	}
	public float ValueRate
	{
		// Converts a percentage to a factor: value 25 gives 0.25, and value -10 gives -0.1.
		get { return value * 0.01f; }
	}

	/// <summary> 解析対象かどうかチェック </summary>
	/// <param name="rate">その場の解析対象の値(バトル中HPなど割合で判定させるもの)</param>
	/// <returns>true:解析対象</returns>
	public bool IsCondition(float rate)
	{
		// Effects that are not listed always pass. For 232, 233, 236 and 237 the rate must be at
		// least turn/100; for 230, 231, 234 and 235 it must be at most turn/100. Example: turn 50
		// with rate 0.3 passes the first group, because 0.5 is not below 0.3, and fails the
		// second.
		switch (effect) {
		case 232:
		case 233:
		case 236:
		case 237:
			var v = turn / 100.0f;
			if (v < rate) {
				return false;
			}
			break;
		case 230:
		case 231:
		case 234:
		case 235:
			var v2 = turn / 100.0f;
			if (v2 > rate) {
				return false;
			}
			break;
		}
		return true;
	}

	public string IconName
	{
		get { 
			// Example: effect 8, type 1 and value -10 give "eff_st_8_2". The key is always built,
			// then replaced by an empty string unless IsIcon lists the effect.
			var s = string.Format ("eff_st_{0}", effect);
			if (type == 1) {
				s += "_" + (value > 0 ? "1" : "2");
			}
			if (IsIcon) {
				return s;
			} else {
				return string.Empty;
			}
		}
	}
	public bool IsIcon
	{
		get { 
			// Only the effect ids listed here count as having an icon; any other id makes IconName
			// return an empty string.
			switch (effect) {
			case 135:
			case 136:
			case 137:
			case 139:
			case 140:
			case 146:
			case 147:
			case 148:
			case 149:
			case 152:
			case 153:
			case 8:
			case 10:
			case 11:
			case 12:
			case 14:
			case 15:
			case 19:
			case 20:
			case 21:
			case 24:
				return true;
			default:
				return false;
			}
		}
	}

	/// <summary>
	/// With the Party bit set in passiveTarget, only partyTargetBit is consulted; without it, only
	/// targetBit is. In each branch a value of zero or below matches anything. Party is cleared
	/// before CustomInt.IsOnBitAll, so the Party flag itself takes no part in the party comparison.
	/// </summary>
	public bool CheckTargetBit(int targetBit, int partyTargetBit)
	{
		if (IsPassiveTargetParty) {
			if (partyTargetBit <= 0) {
				return true;
			}
			// Party未対象でBitが含まれている時.
			var passive = CustomInt.OffBit(passiveTarget, PassiveTarget.Party);
			if (CustomInt.IsOnBitAll(passive, partyTargetBit)) {
				return true;
			}
		} else {
			if (targetBit <= 0) {
				return true;
			}
			if (CustomInt.IsOnBit(passiveTarget, targetBit)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// The whole passiveTarget mask, Party bit included, is tested against targetBit, and zero or
	/// below matches anything.
	/// </summary>
	public bool CheckTargetBit(int targetBit)
	{
		if (targetBit <= 0) {
			return true;
		}
		if (CustomInt.IsOnBit(passiveTarget, targetBit)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Values of type (EffectRateRatio, Grant, HpRecovery) and ids of effect (the others).
	/// </summary>
	public static class EffectType
	{
		/// <summary> type: 値の割合増減 (TailStr and IconName sign it) </summary>
		public const int EffectRateRatio = 1;
		/// <summary> type: 状態付与 </summary>
		public const int Grant = 2;
		/// <summary> type: HP回復 </summary>
		public const int HpRecovery = 3;

		/// <summary> effect: 属性特効ダメージ, element 1 here and the next elements after it </summary>
		public const int ToEffectRed = 60;
		/// <summary> effect: 魔道攻撃ダメージ増 </summary>
		public const int AddMagicRate = 68;
		/// <summary> effect: ブレス攻撃ダメージ増 </summary>
		public const int AddBreathRate = 69;
	}

	/// <summary> PassiveTarget Bit値群 </summary>
	public class PassiveTarget
	{
		/// <summary> 全て </summary>
		public const int Party       = (1);

		/// <summary> 属性なし </summary>
		public const int ElementNormal = (1 << 1);
		/// <summary> 炎 </summary>
		public const int ElementFire   = (1 << 2);
		/// <summary> 水 </summary>
		public const int ElementWater  = (1 << 3);
		/// <summary> 風 </summary>
		public const int ElementWind   = (1 << 4);
		/// <summary> 光 </summary>
		public const int ElementLight  = (1 << 5);
		/// <summary> 闇 </summary>
		public const int ElementDark   = (1 << 6);

		/// <summary> 物理 </summary>
		public const int AtkType = (1 << 7);
		/// <summary> 魔法 </summary>
		public const int MatType = (1 << 8);

		/// <summary>
		/// Shifts 1 left by element, so element 2 gives 4 (ElementFire), and elements 1 through 6
		/// map to ElementNormal through ElementDark. Element 0 gives 1, which is the Party bit.
		/// </summary>
		public static int ToElementBit(int element) {
			var bit = 0;
			bit = CustomInt.OnBit(bit, (1 << element));
			return bit;
		}
		/// <summary>
		/// Type 1 maps to AtkType and type 2 to MatType. Any other type yields 0, which
		/// CheckTargetBit treats as matching anything.
		/// </summary>
		public static int ToAttackTypeBit(int type) 
		{
			var bit = 0;
			if (type == 1) {
				bit = CustomInt.OnBit(bit, AtkType);
			} else if (type == 2) {
				bit = CustomInt.OnBit(bit, MatType);
			}
			return bit;
		}
	}
}
