/// <summary>
/// Parses one gacha goods entry into its id and a GameRewardModel built from gift type, id and
/// value, with 0 as the last argument.
/// </summary>
public class GachaGoodsModel : BaseModel
{
	int _infoGahcaGoodsId;
	GameRewardModel _reward;
	
	public GachaGoodsModel(object jsonString)
	{
		SetData(jsonString);
	}
	
	public GachaGoodsModel()
	{
		
	}
	
	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		
		this._infoGahcaGoodsId = json.GetInt("id");
		
		this._reward = new GameRewardModel(
			  json.GetInt("gift_type")
			, json.GetInt("gift_id")
			, json.GetInt("gift_value")
			, 0);
	}
	
	public int InfoGachaGoodsId {
		get {
			return this._infoGahcaGoodsId;
		}
	}
	
	public GameRewardModel Reward {
		get {
			return this._reward;
		}	
	}
}
