/// <summary>
/// サーバの応答 (JSON) の共通項目: status, error_code, error_message, maintenance, reload.
/// </summary>
public class JsonApiObject : JsonObject
{
	public JsonApiObject() : base()
	{
	}

	public JsonApiObject(string jsonString) : base(jsonString)
	{
	}

	/// <summary>
	/// status が 1 (成功).
	/// </summary>
	public bool IsStatus { get { return GetInt("status") == 1; } }

	public int ErrorCode { get { return GetInt("error_code"); } }

	public bool IsErrorMessage { get { return !string.IsNullOrEmpty(ErrorMessage); } }

	public string ErrorMessage { get { return GetString("error_message"); } }

	public bool IsMaintenance { get { return GetInt("maintenance") == 1; } }

	public string MaintenanceTitle { get { return GetString("maintenance_title"); } }

	public string MaintenanceText { get { return GetString("maintenance_text"); } }

	public bool IsReload { get { return GetInt("reload") == 1; } }
}
