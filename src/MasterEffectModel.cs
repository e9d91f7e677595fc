/*
 * Describes one skill or item effect from master data: hit, critical, hit count, command type,
 * attack mode and target, plus its linked effect statuses. Damage modifiers are derived by
 * scanning EffectStatusList, which is loaded from MasterEffectStatusModels on first use. The combo
 * and panel element rates also cache the first matching status, so they reflect the statuses seen
 * on their first call. The nested TargetType and CommandType supply the numeric codes that target
 * and type are compared against.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスタデータエフェクトモデル。
/// </summary>
public class MasterEffectModel : BaseModel
{
	#region Private変数

	private int     _id;               // ID
	private ushort  _hit;              // 命中率
	private ushort  _critical;         // 技書いたのクリティカル発生率
	private ushort  _count;            // 回数
	private ushort  _type;             // 種別
	private ushort  _mode;             // 物理魔道ブレス
	private ushort  _target;           // ターゲットA/P
	private int  	_animationId;
	private List<MasterEffectStatusModel> _effectStatusList;

	private float? _comboDamageRate;
	private short _comboMax;
	private short _comboMin;
	
	private float? _panelElementDamageRate;
	private int _panelElementDamageRateNum;
	#endregion Private変数

	#region コンストラクタ
	public MasterEffectModel(object jsonString)
	{
		SetData(jsonString);
	}
	public MasterEffectModel ()
	{
	}

	/// <summary>
	/// データのセット
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		
		_id          = json.GetInt("id");
        _hit         = (ushort)json.GetInt("hit");              // 命中率
        _critical    = (ushort)json.GetInt("critical");         // 技書いたのクリティカル発生率
        _count       = (ushort)json.GetInt("count");            // 回数
        _type        = (ushort)json.GetInt("type");             // 種別
        _animationId = json.GetInt("animation_id");             // アニメーション
        _mode        = (ushort)json.GetInt("mode");             // 物理魔道ブレス
        _target      = (ushort)json.GetInt("target");           // ターゲットA/P
	}

	#endregion コンストラクタ

	#region プロパティ
	/// <summary>
	/// ID
	/// </summary>
	public override int id { get { return _id; } }

	/// <summary>
	/// 命中率
	/// </summary>
	public ushort hit { get { return _hit; } }

	/// <summary>
	/// 技書いたのクリティカル発生率
	/// </summary>
	public ushort critical { get { return _critical; } }

	/// <summary>
	/// 回数
	/// </summary>
	public ushort count { get { return _count; } }
	
	/// <summary>
	/// アニメーション
	/// </summary>
	public int animationId { get { return _animationId; } }

	/// <summary>
	/// 種別 1:攻撃 2:回復
	/// </summary>
	public ushort type { get { return _type; } }

	/// <summary>
	/// 物理魔道ブレス
	/// </summary>
	public ushort mode { get { return _mode; } }
	
	/// <summary>
	/// 攻撃対象ターゲット
	/// </summary>
	public ushort target { get { return _target; } }

	/// <summary>
	/// 技を書いたときの乱数を計算
	/// </summary>
	public float CountAttackRate {
		get {
			if (count == 1) {
				return 1;
			} else if (count > 1) {
				// Gives a per-hit multiplier whose total grows by 5% for each hit beyond two:
				// count 2 gives 110/2/100 = 0.55 (1.10 in total) and count 3 gives 115/3/100 ≈
				// 0.383 (1.15 in total). Count 0 gives 0.
				return (110f + 5f * (count - 2)) / count / 100f;
			}
			return 0;
		}
	}

	/// <summary>
	/// 物理魔道ブレスのアイコン
	/// </summary>
	public string ModeSprite {
		get {
			string sprite = string.Empty;
			// Mode 1 uses the breath icon when the type is BREATH, mode 2 uses its own icon, and
			// any other mode gives an empty name.
			if (mode == 1) {
				sprite = "icon_type_01";
				if (IsBreath ()) {
					sprite = "skill_icon_breath";
				}
			} else if (mode == 2) {
				sprite = "icon_type_02";
			}
			return sprite;
		}
	}
	/// <summary>
	/// ターゲットが敵かどうか。
	/// </summary>
	public static bool IsTargetEnemy (TargetType type)
	{
		// Only the enemy single, all and random variants count; AllRandom and AllRandomNonSelf do
		// not.
		switch (type) {
		case TargetType.EnemySingle:
		case TargetType.EnemyAll:
		case TargetType.EnemyRandom:
        case TargetType.EnemyRandom2:
        case TargetType.EnemyRandom3:
        case TargetType.EnemyRandom4:
			return true;
		}
		return false;
	}

	/// <summary>
	/// 追加効果
	/// </summary>
	public List<MasterEffectStatusModel> EffectStatusList {
		get {
			if (_effectStatusList == null) {
				_effectStatusList = MasterEffectStatusModels.Instance.GetEffects (id);
			}
			return _effectStatusList;
		}
	}

	public float ComboDamageRate (int comboNum)
	{
		if (_comboDamageRate == null)
		{
			float rate = 0;
			foreach (var status in this.EffectStatusList)
			{
				// Effects 260 to 269 encode the minimum combo in their last digit, so effect 263
				// subtracts 3 from the combo count. The status turn caps the counted combos, and
				// ValueRate is the rate per counted combo. Only the first such status is used.
				if (status.effect >= 260 && status.effect <= 269)
				{
					rate = status.ValueRate;
					_comboMax = (short) status.turn;
					_comboMin = (short)(status.effect - 260);
					break;
				}
			}
			_comboDamageRate = rate;
		}

		// The result is the rate times (comboNum - min), clamped to 0..max. With effect 263, turn
		// 5 and rate 0.1, combo 10 gives min(7, 5) * 0.1 = 0.5 and combo 2 gives 0. No matching
		// status gives 0.
		comboNum -= _comboMin;
		if (comboNum < 0)
		{
			comboNum = 0;
		}

		if (_comboMax < comboNum)
		{
			comboNum = _comboMax;
		}
		return _comboDamageRate.Value * comboNum;
	}

	/// <summary>
	/// 属性特効ダメージ
	/// </summary>
	public float PlusDamageRateToElement (int targetElement)
	{
		float rate = 0;
		var minEffect = MasterEffectStatusModel.EffectType.ToEffectRed;
		foreach (var status in this.EffectStatusList)
		{
			// Element n matches the status effect ToEffectRed + n - 1, and every matching status
			// adds its rate; element 1 matches ToEffectRed itself.
			if (status.effect == minEffect + (targetElement - 1))
			{
				rate += status.ValueRate;
			}
		}
		return rate;
	}

	public float PlusDamageRateToAttackType (int atkType)
	{
		float rate = 0;
		// Attack type 1 sums AddMagicRate statuses and type 2 sums AddBreathRate statuses; any
		// other type gets 0.
		if (atkType == 2 || atkType == 1) {
			int effect = MasterEffectStatusModel.EffectType.AddMagicRate;
			if (atkType == 2) {
				effect = MasterEffectStatusModel.EffectType.AddBreathRate;
			}

			foreach (var status in this.EffectStatusList) {
				if (effect == status.effect) {
					rate += status.ValueRate;
				}
			}
		}
		return rate;
	}

	private int PanelElementDamageRateNum (int effect)
	{
		// Maps effects 270 to 273 to the panel counts 2 to 5; any other effect gives 0, meaning no
		// panel element bonus.
		switch (effect) {
		case 270:
			return 2;
		case 271:
			return 3;
		case 272:
			return 4;
		case 273:
			return 5;
		default:
			return 0;
		}
	}

	public float PanelElementDamageRate (int num)
	{
		if (_panelElementDamageRate == null) {
			float rate = 0;
			foreach (var status in this.EffectStatusList) {
				var panelNum = this.PanelElementDamageRateNum(status.effect);
				if (panelNum > 0 ) {
					rate = status.ValueRate;
					_panelElementDamageRateNum = panelNum;
					break;
				}
			}
			_panelElementDamageRate = rate;
		}
		// The rate applies only once num reaches the required count. For effect 272 (count 4), num
		// 3 gives 0 and num 4 or more gives the status rate.
		if (_panelElementDamageRateNum <= 0) {
			return 0;
		}
		if (_panelElementDamageRateNum > num) {
			return 0;
		}
		return _panelElementDamageRate.Value;
	}

	/// <summary>
	/// 全体攻撃かどうか
	/// </summary>
	public bool IsTargetAll ()
	{
		// target is compared with the enum's numeric values, so it must hold TargetType codes.
		return target == (int) TargetType.EnemyAll || target == (int) TargetType.PlayerAll;
	}

	/// <summary>
	/// 回復かどうか
	/// </summary>
	public bool IsHeal ()
	{
		// Uses the same code set as CommandType.IsHeal, applied to this effect's type.
		return type == CommandType.HEAL || type == CommandType.HEAL_FIX || type == CommandType.HEAL_HP_RATE || type == CommandType.HEAL_ITEM;
	}
	/// <summary>
	/// 攻撃かどうか
	/// </summary>
	public bool IsAttack ()
	{
		return type == CommandType.ATK || type == CommandType.MAT || type == CommandType.BREATH;
	}
	/// <summary>
	/// ブレスかどうか
	/// </summary>
	public bool IsBreath ()
	{
		return type == CommandType.BREATH;
	}

	public void PreLoadAtlas (List<INGUIAtlas> atlasList = null)
	{
		int animId = animationId;
		MasterAnimationModel ma = MasterAnimationModels.Instance.FindId (animId);
		// An unknown animation id preloads nothing and leaves atlasList untouched.
		if (ma == null) {
			return;
		}
		ma.PreLoadAtlas (atlasList);
	}

	#endregion プロパティ

	#region 構造体

    public enum TargetType
    {
        EnemySingle = 1,
        PlayerSingle = 2,
        EnemyAll = 3,
        PlayerAll = 4,
        Oneself = 5,
        EnemyRandom = 6,
		PlayerRandom = 7,
		AllRandom = 8,
		AllRandomNonSelf = 9,
        EnemyRandom2 = 10,
        EnemyRandom3 = 11,
        EnemyRandom4 = 12,
        PlayerRandom2 = 13,
        PlayerRandom3 = 14,
        PlayerRandom4 = 15,

		/// <summary>
		/// Max is one past the last code, so its value is 16.
		/// </summary>
		Max,
    }

    public struct CommandType
    {
        public const int NONE = 0;      //  0:なし
        public const int ATK = 1;       //  1:物理攻撃
        public const int MAT = 2;       //  2:魔道攻撃
        public const int BREATH = 3;    //  3:ブレス攻撃

        public const int HEAL = 6;			//  6:HP回復
        public const int HEAL_ITEM = 7;		// 7:アイテム回復
        public const int HEAL_FIX = 13;		// 13:固定値回復
        public const int HEAL_HP_RATE = 14;	// 14:自分のHP割合から回復

        public static bool IsHeal (int type)
        {
            if (type == HEAL || type == HEAL_ITEM || type == HEAL_FIX || type == HEAL_HP_RATE)
                return true;
            return false;
        }

        public static bool IsAttack (int type)
        {
            if (type == ATK || type == MAT || type == BREATH)
                return true;
            return false;
        }
    }
	#endregion 構造体
}
