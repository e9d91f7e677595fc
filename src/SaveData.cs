/// <summary>
/// 古い形式のセーブデータ (起動時に SaveData2 へ移して消す).
/// </summary>
public static class SaveData
{
	static readonly SaveDataBase saveDataBase = new SaveDataBase(".savedata.json");

	public static SaveDataBase GetSaveDataBase()
	{
		return saveDataBase;
	}
}
