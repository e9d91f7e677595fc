/// <summary>
/// Mail kinds (UserMailModel.type).
/// </summary>
public class MasterMailModel
{
	public enum MailType
	{
		/// <summary>From the game's operators, possibly with a present (MailWindowAction's type 3).</summary>
		OPERATION = 3,
	}
}
