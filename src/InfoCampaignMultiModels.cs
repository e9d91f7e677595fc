/*
 * Picks the highest-valued open campaign of a given type from two sources: this list of campaign
 * entries and the user campaign list. Each candidate is first filtered through a condition check
 * against an optional world. GetOpenCampaign does the selection, and the three public readers wrap
 * it. GetOpenCampaignDetail and GetOpenCampaignValue prefer a user campaign over a list entry, and
 * IsOpenCampaign only reports whether either was found. The running best value is shared by both
 * passes, so a user campaign is chosen only if its master value is at least the best list value.
 */
using System.Collections.Generic;

/// <summary>
/// マルチ（イベント系）キャンペーンリストモデル.
/// </summary>
public class InfoCampaignMultiModels : BaseModels<InfoCampaignMultiModel>
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	protected InfoCampaignMultiModels() {}

	/// <summary>
	/// インスタンス.
	/// </summary>
	protected static InfoCampaignMultiModels instance = null;
	/// <summary>
	/// The instance is created on first access and shared by every later caller.
	/// </summary>
	public static InfoCampaignMultiModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InfoCampaignMultiModels();
			}
			return instance;
		}
	}

	/// <summary>
	/// オープン中のキャンペーンを取得.
	/// </summary>
	public void GetOpenCampaign(int type, MasterWorldModel masterWorld, out InfoCampaignMultiModel outInfo, out UserCampaignModel outUserCamp)
	{
		// Only entries of the requested type that are currently open are candidates.
		List<InfoCampaignMultiModel> infoList = FindAll(x => x.type == type && x.IsOpen);

		bool isChecked = false;
		// Starts at 0 and carries over into the user campaign pass below. With list values 5, 8
		// and 8, the later 8 wins because of <=, and a user campaign then needs a master value of
		// at least 8.
		int value = 0;
		InfoCampaignMultiModel campaignInfo = null;
		System.Array.ForEach(infoList.ToArray(), x =>
		{
			isChecked = CheckConditon(type, masterWorld, x.conditionType, x.conditionId);
			if (isChecked && value <= x.value)
			{
				value = x.value;
				campaignInfo = x;
			}
		});

		UserCampaignModel userCampaign = null;
		List<UserCampaignModel> userCampList = UserCampaignModels.Instance.FindAll(x => x.MasterCampaignType == type && x.IsOpen);
		System.Array.ForEach(userCampList.ToArray(), x =>
		{
			var masterCampaign = x.MasterCampaign;
			// A user campaign without a master campaign has no condition or value to compare, so
			// it is skipped.
			if(masterCampaign == null)
				return;
			
			isChecked = CheckConditon(type, masterWorld, masterCampaign.conditionType, masterCampaign.conditionId);
			if (isChecked && value <= masterCampaign.value)
			{
				value = masterCampaign.value;
				userCampaign = x;
			}
		});

		// Either output may be null. Both are non-null only when a user campaign's value tied or
		// beat the chosen list entry's value.
		outInfo = campaignInfo;
		outUserCamp = userCampaign;
	}

	//イベントクエスト用の判定
	private bool CheckConditon(int type, MasterWorldModel masterWorld, int conditionType, int conditionId)
	{
		bool chk = false;
		// Only types 10 through 19 are gated by conditions; any other type accepts every
		// candidate. For example, type 12 with conditionType 15 matches only when
		// masterWorld.IsType(2) is true.
		if (type >= 10 && type <= 19)
		{
			//フォーム別発動時
			if (conditionType == 10)
			{
				// conditionType 10 matches even without a world, so it is the only match available
				// to callers that pass null, such as IsOpenCampaign.
				chk = true;
			}
			else if (masterWorld != null)
			{
                if (masterWorld.IsType(1) && conditionType == 14)
                {
                    chk = true;
                }
                else if (masterWorld.IsType(2) && conditionType == 15)
                {
                    chk = true;
                }
                else if (masterWorld.IsType(3) && conditionType == 16)
                {
                    chk = true;
                }
				else if (masterWorld.IsType(4) && conditionType == 17)
                {
                    chk = true;
                }
                else if (masterWorld.IsType(5) && conditionType == 18)
                {
                    chk = true;
                }
                else if (masterWorld.IsType(6) && conditionType == 19)
                {
                    chk = true;
                }
                //CampaignMulti-MasterWorldとの直接一致
                else if (masterWorld.id == conditionId && conditionType == 11)
                {
                    chk = true;
                }
			}
		}
		else
		{
			//条件なし
			chk = true;
		}

		return chk;
	}


	/// <summary>
    /// オープン中のキャンペーンの種類・値詳細取得.
	/// </summary>
	public InfoCampaignMultiModel.CampaignDetail GetOpenCampaignDetail(int type, MasterWorldModel masterWorld)
	{
		InfoCampaignMultiModel outInfo = null;
		UserCampaignModel outUserCamp = null;
		GetOpenCampaign(type, masterWorld, out outInfo, out outUserCamp);

		InfoCampaignMultiModel.CampaignDetail detailInfo = new InfoCampaignMultiModel.CampaignDetail();
		// A user campaign takes precedence over a list entry; if neither was found, the detail
		// keeps its default fields.
		if (outUserCamp != null)
		{
			detailInfo.prio = outUserCamp.MasterCampaign.priority;
			detailInfo.userCamp = outUserCamp;
			return detailInfo;
		}
		if (outInfo != null)
		{
			detailInfo.prio = outInfo.priority;
			detailInfo.info = outInfo;
			return detailInfo;
		}
		return detailInfo;
	}

	/// <summary>
    /// オープン中のキャンペーンの種類・値取得.
	/// </summary>
	public int GetOpenCampaignValue(int type, MasterWorldModel masterWorld = null)
	{
		InfoCampaignMultiModel outInfo = null;
		UserCampaignModel outUserCamp = null;
		GetOpenCampaign(type, masterWorld, out outInfo, out outUserCamp);

		if (outUserCamp != null)
		{
			return outUserCamp.MasterCampaign.value;
		}
		if (outInfo != null)
		{
			return outInfo.value;
		}
		// Nothing open yields 0, so a campaign whose value is 0 reads the same as no campaign.
		return 0;
	}

	/// <summary>
	//  キャンペーンのオープン判定取得.
	/// </summary>
	public bool IsOpenCampaign(int type)
	{
		InfoCampaignMultiModel outInfo = null;
		UserCampaignModel outUserCamp = null;
		// With no world, a type from 10 to 19 counts as open only through a candidate whose
		// conditionType is 10.
		GetOpenCampaign(type, null, out outInfo, out outUserCamp);

		if (outUserCamp != null)
		{
			return true;
		}
		if (outInfo != null)
		{
			return true;
		}
		return false;
	}
}
