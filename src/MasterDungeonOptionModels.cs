/// <summary>
/// Lazily created single instance of the dungeon option master collection, inheriting its storage
/// and lookups from BaseModels without additions.
/// </summary>
public class MasterDungeonOptionModels : BaseModels<MasterDungeonOptionModel>
{
	protected MasterDungeonOptionModels() { }

	protected static MasterDungeonOptionModels instance = null;
	public static MasterDungeonOptionModels Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = new MasterDungeonOptionModels ();
			}
			
			return instance;
		}
	}
}
