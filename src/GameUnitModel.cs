/// <summary>
/// Exposes player unit fields read from a JsonObject held by the base class. It is built either
/// from raw data through SetData or from an already parsed object, and the parameterless
/// constructor sets no data.
/// </summary>
public class GameUnitModel : BaseUnitModel
{
    public GameUnitModel(object jsonString)
    {
        this.SetData(jsonString);
    }

    public GameUnitModel(JsonObject json)
    {
        this.jsonObject = json;
    }

    public GameUnitModel()
    {
    }

    public string playerName
    {
        get
        {
            return this.jsonObject.GetString("player_name");
        }
    }

    public override int powerUpCount
    {
        get
        {
            return this.jsonObject.GetInt("up_count");
        }
    }

    public bool isActive
    {
        get
        {
            // Only a stored value of 1 counts as active.
            return this.jsonObject.GetInt("is_active", 0) == 1;
        }
    }

    private int frontTitleId
    {
        get
        {
            return this.jsonObject.GetInt("front_master_title_id");
        }
    }

    private int backTitleId
    {
        get
        {
            return this.jsonObject.GetInt("back_master_title_id");
        }
    }

    public string TitleName
    {
        get
        {
            // The displayed title combines the front and back title ids.
            return MasterTitleModels.Instance.FindTitleName(this.frontTitleId, this.backTitleId);
        }
    }
}
