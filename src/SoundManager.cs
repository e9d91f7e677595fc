using UnityEngine;

/// <summary>
/// ゲームの音 (CommonSoundManager に番号で鳴らす口を足したもの). 番号の音は初めて鳴らす時に
/// Resources (SoundBGM/bgm_N, SoundSE/se_N, Voice/名前) から読む.
/// </summary>
public class SoundManager : CommonSoundManager
{
	/// <summary>
	/// 決まった場面の SE の番号.
	/// </summary>
	public static class SEID
	{
		/// <summary>お話を次の行へ送る.</summary>
		public const int STORY_NEXT_LINE = 2;
	}

	static SoundManager soundInstance;

	public static new SoundManager Instance
	{
		get {
			if (soundInstance == null) {
				soundInstance = FindObjectOfType<SoundManager>();
				if (soundInstance == null) {
					GameObject obj = new GameObject("SoundManager");
					DontDestroyOnLoad(obj);
					soundInstance = obj.AddComponent<SoundManager>();
				}
				instance = soundInstance;
			}
			return soundInstance;
		}
	}

	/// <summary>
	/// BGM を番号 (GameSoundDefine.BGM_*) で鳴らす.
	/// </summary>
	public void PlayBGM(int id)
	{
		string key = GameSoundDefine.BGMAssetKey(id);
		if (!BGM.ContainsKey(key)) {
			AddBgmClip(BGM_PATH + key);
		}
		AudioClip clip;
		if (BGM.TryGetValue(key, out clip)) {
			PlayBGM(clip);
		}
	}

	/// <summary>
	/// SE を番号で鳴らす.
	/// </summary>
	public void PlaySE(int id, bool isLoop = false)
	{
		string key = GameSoundDefine.SeKey(id);
		if (!SE.ContainsKey(key)) {
			AddSeClip(Resources.Load(SE_PATH + key) as AudioClip);
		}
		PlaySE(key, isLoop);
	}

	/// <summary>
	/// ユニットのボイスを名前 (voice_unit_...) で鳴らす.
	/// </summary>
	public void PlayUnitBattleVoice(string voiceName)
	{
		if (CustomString.IsNullOrEmpty(voiceName)) return;
		if (!Voice.ContainsKey(voiceName)) {
			AudioClip clip = Resources.Load(VOICE_PATH + voiceName) as AudioClip;
			if (clip == null) return;
			Voice[voiceName] = clip;
		}
		PlayVoice(voiceName);
	}
}
