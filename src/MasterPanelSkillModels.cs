/*
 * Keeps panel skill master rows in one shared instance, created on first access to Instance, and
 * supplies a fallback skill model built once on first use.
 */
using UnityEngine;

public class MasterPanelSkillModels : BaseModels<MasterPanelSkillModel> {

	protected static MasterPanelSkillModels instance = null;

	protected MasterPanelSkillModels() {
		
	}

	public static MasterPanelSkillModels Instance
	{
		get
		{
			if (instance == null) {
				instance = new MasterPanelSkillModels();
			}
			return instance;
		}
	}




	/// <summary>
	/// The default panel skill.
	/// </summary>
	private MasterPanelSkillModel _defaultPanelSkill;
	public MasterPanelSkillModel DefaultPanelSkill
	{
		get 
		{
			if (_defaultPanelSkill == null) {
				// Built once and cached; later reads return this same object.
				_defaultPanelSkill = new MasterPanelSkillModel (0, 0, 1);
			}
			return _defaultPanelSkill;
		}
	}

}
