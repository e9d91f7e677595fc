using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユーザーユニットモデル.
/// </summary>
public class UserUnitModel : BaseUnitModel 
{
	/// <summary>The level an evolved unit starts at.</summary>
	public const int EVOLUTION_LEVEL_1 = 1;

	public UserUnitModel(object jsonString)
	{
		SetData(jsonString);
	}

	public UserUnitModel(string jsonString)
	{
		SetData(jsonString);
	}

	public UserUnitModel()
	{
	}

	/// <summary>
	/// 初期化..
	/// </summary>
	public override void SetData( object jsonString )
	{
		base.SetData(jsonString);
        // The create and update keys are dropped from the stored JSON after the base load.
        this.jsonObject.GetDictionary().Remove("create");
        this.jsonObject.GetDictionary().Remove("update");
	}

	//---------------------------
	/// <summary>
	/// IDからデータを取得する.
	/// </summary>
	public static UserUnitModel FindId(int id)
	{
		return UserUnitModels.Instance.FindId(id);
	}

	//-----------.
	/// <summary>
	/// 名称.
	/// </summary>
	public override string name
	{
		get
		{
			// The setter ignores writes; the name always comes from the master unit.
			return this.masterUnit.name;
		}
		set
		{
		}
	}

	public override int powerUpCount
	{
		get { return this.jsonObject.GetInt("up_count"); }
	}

    public List<UserItemModel> GetValidEquipUserItem(int category = 0)
	{
		return UserItemModels.Instance.GetValidEquipUserItem(category);
	}

    public override int maxLv
    {
        get
        {
            return base.maxLv;
        }
    }

    //--------

	public bool IsParty
	{
		get
		{
			return UserPartyModels.Instance.CheckUnitParty(id);
		}
	}


	// 売却.
	public int Sell
	{
		get
		{
			var plus		= this.unitPlus;
			var rareSell	= MasterDefineModel.GetSellUnitMoney(rare);
			
			// For example, base 1000, lv 11, plus 2: 1000 * 1.5 + 2 * 500 = 2500.
			return Mathf.FloorToInt(rareSell * (1.0f + (lv-1) * 0.05f) + plus * 500);
		}
	}

	/// <summary>
	/// 売却の最大値をしているか
	/// </summary>
	/// <value><c>true</c> if this instance is sell max; otherwise, <c>false</c>.</value>
	public bool IsSellMax
	{
		get
		{
			// 選択リストが最大値ならTrueで返す.
			if (GameValue.selectList.Count >= GameValue.unitSellMax)
			{
				return true;
			}
			
			return false;
		}
	}

	/// <summary>
	/// 売却可能か
	/// </summary>
	/// <value><c>true</c> if this instance is sell; otherwise, <c>false</c>.</value>
	public bool IsSell
	{
		get
		{
			// 選択リストが最大値ならFalseで返す.
			if (IsSellMax)
			{
				return false;
			}

			return IsEnableSell;
		}
	}

	/// <summary>
	/// 売却対象か.
	/// </summary>
	/// <value><c>true</c> if this instance is enable sell; otherwise, <c>false</c>.</value>
	public bool IsEnableSell
	{
		get
		{
			// Favorite or party units are never sellable.
			if (this.favorite > 0) 
			{
				return false;
			}

			if (this.IsParty)
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// 限界突破用の選択可能な素材か.
	/// </summary>
	/// <value><c>true</c> if this instance is enable limit material; otherwise, <c>false</c>.</value>
	public bool IsEnableLimitMaterial
	{
		get
		{
			if (favorite > 0) 
			{
				return false;
			}

			if (this.IsParty)
			{
				return false;
			}

			// 自分自身が選択ユニットなら False.
			if (GameValue.selectUserUnitId == this.id)
			{
				return false;
			}

			// 選択中のユニットを取得する.
			var unit = UserUnitModel.FindId(GameValue.selectUserUnitId);
			if (unit == null)
			{
				return false;
			}

			// The material must share the selected unit's master ID, and the target's power-up
			// count must be below the max.
			return 
				unit.powerUpCount <　MasterDefineModel.GetPowerUpCountMax() &&
				this.masterUnitId == unit.masterUnitId &&
				this.id != GameValue.selectUserUnitId; 
		}
	}

	/// <summary>
	/// 限界突破用の選択可能な素材か.
	/// </summary>
	/// <value><c>true</c> if this instance is limit material; otherwise, <c>false</c>.</value>
	public bool IsLimitMaterial
	{
		get
		{
			// 選択リストが最大値ならFalseで返す.
			if (GameValue.selectList.Count >= GameValue.unitSelectMax)
			{
				return false;
			}

			// 判定を行う.
			return this.IsEnableLimitMaterial;
		}
	}

	/// <summary>
	/// 限界突破が可能か.
	/// </summary>
	/// <value><c>true</c> if this instance is limit; otherwise, <c>false</c>.</value>
	public bool IsLimit
	{
		get
		{
			// レア度が最大値じゃなかったらFalseで返す.
			if (this.rareMax > this.rare) 
			{
				return false;
			}
			
			// Powerupが最大値か判定.
			return this.powerUpCount <　MasterDefineModel.GetPowerUpCountMax();
		}
	}

	/// <summary>
	/// 強化対象として選ばれるか.
	/// </summary>
	/// <value><c>true</c> if this instance is enable fusion material; otherwise, <c>false</c>.</value>
	public bool IsEnableFusionMaterial
	{
		get
		{
			if (favorite > 0) 
			{
				return false;
			}

			if (this.IsParty)
			{
				return false;
			}
			
			// 自分自身が選択ユニットなら False.
			if (GameValue.selectUserUnitId == this.id)
			{
				return false;
			}

			// 選択中のユニットを取得する.
			var unit = UserUnitModel.FindId(GameValue.selectUserUnitId);
			if (unit == null)
			{
				return false;
			}

			// A max-level target gains only from plus values, so the material must carry some plus
			// and the target's plus must be below the cap.
			if (unit.IsMaxLv && this.totalPlus <= 0) 
			{
				return false;	
			}
			
			if (unit.IsMaxLv && this.totalPlus > 0) 
			{
				if (unit.totalPlus >= MasterDefineModel.GetMaxPlusValue())
				{
					return false;	
				}
				
				return true;
			}

			return true;
		}
	}

	/// <summary>
	/// 合成素材として選べるか.
	/// </summary>
	/// <value><c>true</c> if this instance is fusion material; otherwise, <c>false</c>.</value>
	public bool IsFusionMaterial
	{
		get
		{
			// 選択リストが最大値ならFalseで返す.
			if (GameValue.selectList.Count >= GameValue.unitSelectMax)
			{
				return false;
			}

			// 判定を行う.
			return this.IsEnableFusionMaterial;
		}
	}

	/// <summary>
	/// 合成可能か.
	/// </summary>
	/// <value><c>true</c> if this instance is fusion; otherwise, <c>false</c>.</value>
	public bool IsFusion
	{
		get
		{
			// Fusion stays possible while any of level, plus or power-up count is below its max.
			if (IsMaxLv == false) 
			{
				return true;	
			}

			if (totalPlus < MasterDefineModel.GetMaxPlusValue()) 
			{
				return true;
			}

			if (powerUpCount < MasterDefineModel.GetPowerUpCountMax()) 
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// 進化素材として選ばれるか
	/// </summary>
	/// <value><c>true</c> if this instance is evolution select; otherwise, <c>false</c>.</value>
	public bool IsEvolutionSelect
	{
		get
		{
			// 進化元のデータを取得する.
			var evoMaster = MasterUnitEvolutionModels.Instance.Find(x=> x.masterUnitId == masterUnitId);

			// Any evolution master row using this unit makes it a candidate material.
			return !(evoMaster == null);
		}
	}

	/// <summary>
	/// 進化可能か.
	/// </summary>
	/// <value><c>true</c> if this instance is evolution; otherwise, <c>false</c>.</value>
	public bool IsEvolution
	{
		get
		{
			if (this.IsMaxNormalLv == false)
			{
				return false;
			}

			if (MasterUnitEvolutionModels.Instance.CheckEvol(this.masterUnitId))
			{
				return true;
			}

			return false;
		}
	}

    /// <summary>
    /// ユニットの経験値の合計.
    /// </summary>
    public int TotalExp
    {
        get
        {
            return MasterLevelUnitModels.Instance.GetTotalExpCastLv(this.lv, rare) + this.exp;
        }
    }

	/// <summary>
	/// 合成して増える経験値を取得する.
	/// </summary>
	/// <returns>The fusion exp.</returns>
    public int GetFusionExp(int element)
	{
		// A value of -1 is used when the define key is missing.
		var charaExp = MasterDefineModel.GetValueToInt(string.Format("FUSION_UNIT_EXP_{0}", this.rare), -1);
		var elementMag = MasterDefineModel.GetValueToInt("FUSION_DIFFERENT_ELEMENT_EXP_MAG", -1);

        if (element == this.element)
        {
			elementMag = MasterDefineModel.GetValueToInt("FUSION_SAME_ELEMENT_EXP_MAG", -1);
        }

		var mag = (float)elementMag / 100.0f;

		// For example, TotalExp 1000 keeps 200; with charaExp 300, bonus 0 and mag 150%, the
		// result is 750.
		var keepCharaExp = Mathf.FloorToInt(this.TotalExp * 0.2f);

		keepCharaExp = Mathf.FloorToInt((keepCharaExp + charaExp + masterUnit.bonusExp) * mag);

		return keepCharaExp;
	}

	/// <summary>
	/// 合成して増える経験値に使うゴールドの値を取得する.
	/// </summary>
	/// <returns>The fusion gold.</returns>
	public int GetFusionGold(int element)
	{
		var exp = this.GetFusionExp(element);
		// Gold is derived from the same experience value, so element affects it too.
		return Mathf.FloorToInt(exp * MasterDefineModel.GetFusionUnitGoldRate());
	}

	/// <summary>
	/// 総合戦闘力を取得する.
	/// </summary>
	public int GetTotalpower()
	{
		// Attack type 1 counts physical attack only; every other type counts magic attack.
		if (AttackType == 1)
		{
			// 物理.
			return GameCalc.UnitTotalPower(hp + addPlusHp, atk + addPlusAtk, 0, def + addPlusDef, mdf + addPlusMdf);
		}
		else
		{
			// 魔法.
			return GameCalc.UnitTotalPower(hp + addPlusHp, 0, mat + addPlusMat, def + addPlusDef, mdf + addPlusMdf);
		}
	}

	/// <summary>
	/// 強化で変更する機能.
	/// </summary>
	public void SetEvolutionData(int lv, int id, int exp)
	{
		// This overwrites the stored JSON, so getters read the new values from then on.
		jsonObject.SetInt("master_unit_id", id);
		jsonObject.SetInt("lv", lv);
		jsonObject.SetInt("exp", exp);
	}
}
