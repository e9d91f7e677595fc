/// <summary>
/// GameSoundDefine.
/// </summary>
public static class GameSoundDefine {
	/// <summary>
	/// BGMのID.
	/// </summary>
	public static readonly int BGM_TITLE = 101;
	public static readonly int BGM_MENU = 102;
	public static readonly int BGM_SHOP = 110;
	public static readonly int BGM_TOWN = 111;
	public static readonly int BGM_RESULT = 109;
	public static readonly int BGM_UNIT_EVO = 115;
	public static readonly int BGM_UNIT_COM = 116;
	/// <summary>
	/// Shares ID 116 with BGM_UNIT_COM, so BGMAssetKey gives "bgm_116" for both.
	/// </summary>
	public static readonly int BGM_UNIT_LIM = 116;

	/// <summary>
	/// These hold complete keys with four-digit numbers. VoiceUnitAssetKey(10, 4) would give
	/// "voice_unit_10_4", which does not match "voice_unit_10_0004".
	/// </summary>
	public static string[] ItemBuyVoices = {"voice_unit_10_0004","voice_unit_10_0005","voice_unit_10_0006"};
	public static string[] SaleVoices = {"voice_unit_10_0007","voice_unit_10_0008","voice_unit_10_0009"};
	public static string[] OptionVoices = {"voice_unit_2_0002","voice_unit_2_0003","voice_unit_2_0025"};
	public static string[] OptionTTSs = {"apple","eat","light"};

	/// <summary>
	/// SEのアセットキー.
	/// </summary>
	public static string SeAssetKey() {
		return "se";
	}
	/// <summary>
	/// BGMのアセットキー.
	/// </summary>
	public static string BGMAssetKey(int id) {
		// Formats the raw ID without padding; for example, BGMAssetKey(BGM_TITLE) gives "bgm_101".
		return CustomString.Formats("bgm_{0}", id);
	}

	/// <summary>
	/// ボイスのアセットキー.
	/// </summary>
	public static string VoiceAssetKey(int id) {
		return CustomString.Formats("voice_{0}", id);
	}

	/// <summary>
	/// ボイスのアセットキー.
	/// </summary>
	public static string VoiceUnitAssetKey(int unitId,int type) {
		return CustomString.Formats("voice_unit_{0}_{1}", unitId,type);
	}

	/// <summary>
	/// Passing one of these as the type argument of VoiceUnitAssetKey builds an unpadded key; for
	/// example, BATTLE_SP1 with unit 7 gives "voice_unit_7_4".
	/// </summary>
	public static class VoiceUnitType {
		public const int BATTLE1 = 1;
		public const int BATTLE2 = 2;
		public const int BATTLE3 = 3;
		public const int BATTLE_SP1 = 4;
		public const int BATTLE_SP2 = 5;
	}

	/// <summary>
	/// キーのアセットキー.
	/// </summary>
	public static string SeKey(int index) {
		// The index is not padded: SeKey(3) gives "se_3", while SeAssetKey always returns the
		// fixed key "se".
		return CustomString.Formats("se_{0}", index);
	}
}
