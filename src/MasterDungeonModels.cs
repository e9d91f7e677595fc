/// <summary>
/// Lazily created single instance of the dictionary-backed dungeon master collection, with nothing
/// added beyond its base.
/// </summary>
public class MasterDungeonModels : BaseModelDics<MasterDungeonModel>
{
	protected MasterDungeonModels() { }

	protected static MasterDungeonModels instance = null;
	public static MasterDungeonModels Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = new MasterDungeonModels ();
			}
			
			return instance;
		}
	}
}
