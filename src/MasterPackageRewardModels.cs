/*
 * Keeps package reward master rows in one shared instance and persists them. Save wraps the list
 * for JsonUtility, compresses the JSON and writes raw bytes; Load reverses each step back into the
 * list.
 */
using UnityEngine;

public class MasterPackageRewardModels : BaseModels<MasterPackageRewardModel> {

	protected static MasterPackageRewardModels instance = null;

	protected MasterPackageRewardModels() {
		
	}

	public static MasterPackageRewardModels Instance
	{
		get
		{
			if (instance == null) {
				instance = new MasterPackageRewardModels();
			}
			return instance;
		}
	}

	public void AllClear() {
		list.Clear ();
	}

	#region save load

	private string GetSavePath() {
		// Save and Load both build the path here, so the file name is encoded and URL-escaped the
		// same way on each side.
		return "contents/" + UnityEngine.WWW.EscapeURL(CustomString.EncryptString("package_reward.text"));
	}


	public void Save() {
		JsonUtilitySerialization<MasterPackageRewardModel> json = new JsonUtilitySerialization<MasterPackageRewardModel> (list);
		string jsonStr = JsonUtility.ToJson(json);
		byte[] b = CustomString.Compress (jsonStr);

		UniSave.SaveRaw(b, GetSavePath());
	}

	public void Load() {
		// If a later step throws, the list is left empty.
		list.Clear ();

		byte[] b = UniSave.LoadRawBytes(GetSavePath());
		string jsonStr = CustomByteArray.UnCompress (b);
		JsonUtilitySerialization<MasterPackageRewardModel> json = JsonUtility.FromJson<JsonUtilitySerialization<MasterPackageRewardModel>> (jsonStr);
		list = json.ToList ();
	}

	#endregion

}
