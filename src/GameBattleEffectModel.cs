using UnityEngine;

[System.Serializable]
public class GameBattleEffectModel {
	public int effectStatusId;
	public int turn;
	/// <summary>
	/// キャラステータス
	/// </summary>
	public MasterEffectStatusModel MasterEffectStatus {
		get {
			// The master row is looked up once and cached; a failed lookup returns null and is
			// retried on the next read.
			if (_effectStatus == null) {
				_effectStatus = MasterEffectStatusModels.Instance.FindId (effectStatusId);
			}
			return _effectStatus;
		}
	}
	MasterEffectStatusModel _effectStatus;
	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <value>The value.</value>
	public int Value{ 
		get {
			// With no master row the effect counts as value, type and effect 0, so it matches no
			// search for non-zero ids.
			if (MasterEffectStatus == null)
				return 0;
			return MasterEffectStatus.value;
		}
	}
	/// <summary>
	/// Gets the effect.
	/// </summary>
	/// <value>The effect.</value>
	public int Effect{ 
		get {
			if (MasterEffectStatus == null)
				return 0;
			return MasterEffectStatus.effect;
		}
	}
	/// <summary>
	/// Gets the type.
	/// </summary>
	/// <value>The type.</value>
	public int Type{ 
		get {
			if (MasterEffectStatus == null)
				return 0;
			return MasterEffectStatus.type;
		}
	}
	/// <summary>
	/// 表示名
	/// </summary>
	/// <value>The display name.</value>
	public string DisplayName {
		get {
			if (MasterEffectStatus == null)
				return string.Empty;
			return MasterEffectStatus.DisplayName;
		}
	}
	/// <summary>
	/// アイコン
	/// </summary>
	public bool IsIcon {
		get {
			if (MasterEffectStatus == null)
				return false;
			return MasterEffectStatus.IsIcon;
		}
	}
}
