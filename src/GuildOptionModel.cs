/// <summary>
/// The guild options being picked, shared by the search, create and setting screens and the option
/// window. Each value is a code (see GuildOptionWindowAction); -1 means "no preference" in a search.
/// </summary>
public static class GuildOptionModel
{
	public enum MODE
	{
		SEARCH,
		CREATE,
		SETTING,
	}

	public class ModeTypeData
	{
		public int isJosinFree;
		public int activeType;
		public int moodType;
		public int coreTimeType;
	}

	/// <summary>What the option window's SUBMIT does.</summary>
	public static MODE Mode = MODE.SEARCH;

	/// <summary>The values picked; the option window edits this object in place.</summary>
	public static ModeTypeData GetModeTypeData = new ModeTypeData();

	public static int IsJoinFree
	{
		get { return GetModeTypeData.isJosinFree; }
		set { GetModeTypeData.isJosinFree = value; }
	}

	public static int ActiveType
	{
		get { return GetModeTypeData.activeType; }
		set { GetModeTypeData.activeType = value; }
	}

	public static int MoodType
	{
		get { return GetModeTypeData.moodType; }
		set { GetModeTypeData.moodType = value; }
	}

	public static int CoreTimeType
	{
		get { return GetModeTypeData.coreTimeType; }
		set { GetModeTypeData.coreTimeType = value; }
	}

	/// <summary>Fresh values, the first code of each option.</summary>
	public static void Init()
	{
		GetModeTypeData = new ModeTypeData();
	}

	/// <summary>Search values: no preference for any option.</summary>
	public static void InitSearch()
	{
		GetModeTypeData = new ModeTypeData();
		GetModeTypeData.isJosinFree = -1;
		GetModeTypeData.activeType = -1;
		GetModeTypeData.moodType = -1;
		GetModeTypeData.coreTimeType = -1;
	}
}
