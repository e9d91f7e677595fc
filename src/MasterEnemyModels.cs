/// <summary>
/// 敵キャラ情報マスターデータ
/// </summary>
public class MasterEnemyModels : BaseModelDics< MasterEnemyModel >
{
	protected MasterEnemyModels()
	{
	}
	/// <summary>
	/// Lazily creates the one shared instance on first access; the protected constructor blocks
	/// construction from outside the class hierarchy.
	/// </summary>
	public static MasterEnemyModels Instance
	{
		get{
			if( instance == null )
			{
				instance = new MasterEnemyModels();
			}
			return instance;
		}
	}
	protected static MasterEnemyModels instance = null;
}
