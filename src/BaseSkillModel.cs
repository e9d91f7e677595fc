/*
 * Skill models turn their effect ids into master effect data on first use and cache the results.
 * BattleEffect and EquipEffect each look up one MasterEffectModel, while AddBattleEffect and
 * AddEquipEffect fetch lists of effect statuses. GetAddEffect groups the equip list by effect code
 * in a per-instance dictionary, which GetAddEffectValues reads. Subclasses override the virtual
 * data properties; the base returns 0 or an empty string for them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseSkillModel : BaseModel {
    private MasterEffectModel _battleEffect = null;
    private MasterEffectModel _equipEffect = null;
    private List<MasterEffectStatusModel> _addBattleEffects = null;
    private List<MasterEffectStatusModel> _addEquipEffects = null;

	/// <summary>
	/// Maps an effect code to its matching equip statuses. An entry, even an empty list, is never
	/// refreshed, so it reflects the equip list as it was at the first request.
	/// </summary>
	private Dictionary<int,List<MasterEffectStatusModel> > _addEffects = new Dictionary<int, List<MasterEffectStatusModel> >();

    public override int id { get { return 0; } }

    public virtual string name { get { return string.Empty; } }
    public virtual string detail { get { return string.Empty; } }
	public virtual string displayName { get { return string.Empty; } }
    public virtual int value { get { return 0; } }
    public virtual int value2 { get { return 0; } }
    public virtual int element { get { return 0; } }
    public virtual int battleEffectId { get { return 0; } }
    public virtual int equipEffectId { get { return 0; } }

    public virtual bool IsBattle
    {
        get
        {
            if (this.BattleEffect == null)
            {
                return false;
            }
            // Only modes 1 and 2 count as battle skills; a skill with no battle effect id gives
            // false.
            return this.BattleEffect.mode == 1 || this.BattleEffect.mode == 2;
        }
    }

    public virtual bool IsRevive
    {
        get
        {
            return this.AddBattleEffect.FindAll(x => x.type == 6 && x.value > 0).Count > 0;
        }
    }

	public int GetAddEffectValues( int effect, int target = 0, int partyTargetBit = 0 ) {
		var value = 0;
		var effects = this.GetAddEffect(effect);
		// When several statuses match the targets, the last one in list order wins and values are
		// not summed; with no match the result is 0.
		foreach (var e in effects) {
			if (e.CheckTargetBit(target, partyTargetBit)) {
				value = e.value;
			}
		}
		return value;
	}

	public List<MasterEffectStatusModel> GetAddEffect( int effect ) {
		List<MasterEffectStatusModel> ms = null;
		var result = this._addEffects.TryGetValue(effect, out ms);
		if (result) {
			return ms;
		}

		ms = this.AddEquipEffect.FindAll(x => x.effect == effect);
		this._addEffects.Add(effect, ms);
		return ms;
	}

    public MasterEffectModel BattleEffect
    {
        get
        {
            if (this.battleEffectId == 0)
            {
                return null;
            }
            // A lookup that returns null is repeated on every read, since null also marks the
            // cache as empty.
            if (this._battleEffect == null)
            {
                this._battleEffect = MasterEffectModels.Instance.FindId(this.battleEffectId);
            }
            return this._battleEffect;
        }
    }

    public MasterEffectModel EquipEffect
    {
        get
        {
            if (this.equipEffectId == 0)
            {
                return null;
            }
            if (this._equipEffect == null)
            {
                this._equipEffect = MasterEffectModels.Instance.FindId(this.equipEffectId);
            }
            return this._equipEffect;
        }
    }

    public List<MasterEffectStatusModel> AddBattleEffect
    {
        get
        {
            // Id 0 is passed to GetEffects as it is, with no zero check like the getters above.
            if (this._addBattleEffects == null)
            {
                this._addBattleEffects = MasterEffectStatusModels.Instance.GetEffects(this.battleEffectId);
            }
            return this._addBattleEffects;
        }
    }

    private List<MasterEffectStatusModel> AddEquipEffect
    {
        get
        {
            if (this._addEquipEffects == null)
            {
                this._addEquipEffects = MasterEffectStatusModels.Instance.GetEffects(this.equipEffectId);
            }
            return this._addEquipEffects;
        }
    }

    public string ButtonName        // ボタンで表示する名前,displayNameもしくはnameを使用する
    {
        get
        {
            var n = this.displayName;
            if (CustomString.IsNullOrEmpty(n))
            {
                n = this.name;
            }
            else
            {
                // Commas become line breaks in the button label, so "Fire,Blast" shows on two
                // lines; the name fallback is used unchanged.
                n = n.Replace(",", "\n");
            }
            return n;
        }
    }
}
