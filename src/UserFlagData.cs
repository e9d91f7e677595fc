/// <summary>
/// User flag ids (UserFlagModels, UserController.SetUserFlag): each marks a first visit whose
/// help page has been shown.
/// </summary>
public static class UserFlagData
{
	public static class Key
	{
		/// <summary>The unit top's first visit (the unit and skill detail help).</summary>
		public const int ColosseumDetailSkillTutorialFlag = 108;
	}
}
