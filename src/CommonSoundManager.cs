/*
 * Keeps a persistent audio manager with four channels (BGM, SE, voice and TTS), each routed to its
 * own AudioMixer group. At Start it begins loading the clips named in the inspector lists into
 * per-channel dictionaries keyed by clip name. It then creates one AudioSource for BGM, one for
 * TTS and fixed pools for SE and voice. Play methods either look a clip up by that name key or
 * take a clip directly, and SE and voice reuse the first idle source in their pool. Volume setters
 * drive exposed mixer parameters in decibels, and two properties switch cross-channel sends on the
 * mixer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Audio;

public class CommonSoundManager : SingletonMonoBehaviour<CommonSoundManager>
{
    /// <summary>
    /// Folder prefixes under Resources that StartLoad puts in front of each name in the matching
    /// list, so a BgmResources entry "Title" loads from "SoundBGM/Title".
    /// </summary>
    protected const string BGM_PATH = "SoundBGM/";   // 参照フォルダー
    protected const string SE_PATH = "SoundSE/";
    protected const string VOICE_PATH = "Voice/";
    protected const string TTS_PATH = "SoundTTS/";

    /// <summary>
    /// Size of the SE pool, so at most eight sound effects overlap; a ninth request while all eight
    /// are playing is dropped.
    /// </summary>
    protected const int SE_SOURCE_MAX = 8;         // 同時に再生できるSEの数
    protected const int VOICE_SOURCE_MAX = 10;

    protected AudioSource BGMsource;
    protected AudioSource TTSsource;
    [SerializeField]
    private AudioMixer mixer;             // ミキサーを入れる
    /// <summary>
    /// Plain numbers read by the isXMute checks; nothing in this class writes them except Init, so
    /// they do not follow the mixer settings.
    /// </summary>
    public SoundVolume volume = new SoundVolume();

    //AudioSourceを数分用意
    protected AudioSource[] SEsources = new AudioSource[SE_SOURCE_MAX];
    protected AudioSource[] VoiceSources = new AudioSource[VOICE_SOURCE_MAX];

    //使用するAudioClipのデータを保存するDictionary
    protected Dictionary<string, AudioClip> BGM = new Dictionary<string, AudioClip>();
    protected Dictionary<string, AudioClip> SE = new Dictionary<string, AudioClip>();
    protected Dictionary<string, AudioClip> Voice = new Dictionary<string, AudioClip>();
    protected Dictionary<string, AudioClip> TTS = new Dictionary<string, AudioClip>();

    public List<string> BgmResources = new List<string>();
    public List<string> SeResources = new List<string>();
    /// <summary>
    /// Holds clip assets assigned directly; StartLoad copies them into Voice in the same frame,
    /// unlike the other lists, which hold names loaded asynchronously.
    /// </summary>
    public List<AudioClip> VoiceResources = new List<AudioClip>();
    public List<string> TtsResources = new List<string>();

    [System.Serializable]
    public class SoundVolume
    {
        public float BGM = 1;
        public float Voice = 1;
        public float SE = 1;
        public float TTS = 1;
        public void Init()
        {
            BGM = 1;
            Voice = 1;
            SE = 1;
            TTS = 1;
        }
    }
    protected virtual void Start()
    {
        // Keeps the manager and every AudioSource it adds alive across scene changes.
        DontDestroyOnLoad(gameObject);
        //サウンドファイルを読み込む
        StartLoad();
        //AudioSourceを自分自身のゲームオブジェクトに追加
        BGMsource = gameObject.AddComponent<AudioSource>();
        // Takes the first group whose path matches; the mixer must contain BGM, SE, VOICE and TTS
        // groups, or indexing [0] throws.
        BGMsource.outputAudioMixerGroup = mixer.FindMatchingGroups("BGM")[0];  // BGMを入れる
        BGMsource.loop = true;
        for (int i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
            SEsources[i].outputAudioMixerGroup = mixer.FindMatchingGroups("SE")[0];  // SEを入れる
        }
        for (int i = 0; i < VoiceSources.Length; i++)
        {
            VoiceSources[i] = gameObject.AddComponent<AudioSource>();
            VoiceSources[i].outputAudioMixerGroup = mixer.FindMatchingGroups("VOICE")[0];  // ボイスを入れる
        }
        TTSsource = gameObject.AddComponent<AudioSource>();
        TTSsource.outputAudioMixerGroup = mixer.FindMatchingGroups("TTS")[0];  // TTSを入れる
    }

    /// BGMを再生
    public void PlayBGM(string index, bool isLoop = true)
    {
        //再生する音源を切り替え
        AudioClip ac = null;
        // An unknown name returns without any log.
        if (!BGM.TryGetValue(index, out ac)) return;
        PlayBGM(ac, isLoop);
    }
    public void PlayBGM(AudioClip audio, bool isLoop = true)
    {
        if (audio == null) return;
        // Requesting the current track again does nothing, even if it is paused; StopBGM clears
        // the clip, so the same track can start over afterwards.
        if (BGMsource.clip != null && BGMsource.clip.name == audio.name)
        {
            //同じBGMを再生しようとしている場合再度再生しない
            return;
        }
        BGMsource.Stop();  			// 音楽を止めて
        BGMsource.clip = audio;		// 再生する音楽を切替
        BGMsource.loop = isLoop;
        BGMsource.Play();			// 音楽を再生
    }
    public void StopBGM()
    {
        BGMsource.Stop();			// 音楽を止めて
        BGMsource.clip = null;		// 再生する音楽を切替
    }
    public void RemoveBGM(string index)
    {
        if (BGM.ContainsKey(index))
        {
            BGM[index].UnloadAudioData();
            BGM.Remove(index);
        }
    }
    public virtual void RemoveNotNowBGM()
    {
        if (BGMsource != null && BGMsource.clip != null)
        {
            // The clip name is also its key in BGM because clips are stored under ac.name, so the
            // current track is kept while every other entry is unloaded and removed.
            string nowIndex = BGMsource.clip.name;
            List<string> list = new List<string>(BGM.Keys);
            list.Remove(nowIndex);
            foreach (string index in list)
            {
                RemoveBGM(index);
            }
        }
        else
        {
            // With no clip assigned, entries are dropped without calling UnloadAudioData.
            BGM.Clear();
        }
    }
    // BGM停止
    public void PauseBGM()
    {
        if (BGMsource.isPlaying)
        {
            BGMsource.Pause();     // BGMを一時停止する場合はPause 
        }
    }
    // BGM再開
    public bool RestartBGM()
    {
        if (!BGMsource.isPlaying)
        {
            BGMsource.Play();      // BGMの再開はPlayで行うことができる 
            return true;
        }
        return false;
    }

    public bool AddBgmClip(AudioClip ac)
    {
        if (ac != null)
        {
            CustomDictionary.AddOrReplase(BGM, ac.name, ac);
            return true;
        }
        return false;
    }
    public bool AddBgmClip(string path)
    {
        if (string.IsNullOrEmpty(path)) return false;
        // Synchronous load; a missing path or a non-audio asset gives null, and AddBgmClip then
        // returns false.
        AudioClip ac = Resources.Load(path) as AudioClip;
        return AddBgmClip(ac);
    }
    public IEnumerator AddBgmClipLoadAsync(string path)
    {
        if (string.IsNullOrEmpty(path)) yield return null;
        // The callback runs once the request completes; a failed load passes null, which
        // AddBgmClip ignores.
        yield return LoadAsyncAsset(path, (asset) =>
        {
            AudioClip ac = asset as AudioClip;
            AddBgmClip(ac);
        });
    }

    public void PlaySE(string index, bool isLoop = false)
    {
        AudioClip ac = null;
        if (!SE.TryGetValue(index, out ac)) return;
        //Dictionaryから指定した名前のAudioClipを検索して取得する。
        if (ac == null)
        {
            Debug.Log(index + "ファイルを再生できませんでした");
            return;
        }
        PlaySE(ac, isLoop);
    }
    //SEを鳴らす関数を追加
    public void PlaySE(AudioClip audio, bool isLoop = false)
    {
        //再生中ではないAudioSourceを探して、再生を開始する。
        foreach (AudioSource source in SEsources)
        {
            // Picks the first idle source in array order; if all are busy the sound is dropped
            // without a log. A looping SE holds its source until StopSE, shrinking the pool.
            if (!source.isPlaying)
            {
                source.clip = audio;
                source.loop = isLoop;
                source.Play();
                return;
            }
        }
        return;
    }
    public void StopSE()
    {
        foreach (AudioSource source in SEsources)
        {
            source.Stop();			// 音を止めて
            source.clip = null;/*リセットしておく*/
        }
    }
    public void RemoveSe(string index)
    {
        if (SE.ContainsKey(index))
        {
            SE.Remove(index);
        }
    }
    public void RemoveSeDefault()
    {
        // Starts from every loaded SE key and strikes out the names listed in SeResources, so only
        // clips added some other way are removed; keys {Click, Boom} with SeResources [Click]
        // removes Boom.
        List<string> list = new List<string>(SE.Keys);
        foreach (string index in SeResources)
        {
            list.Remove(index);
        }
        foreach (string index in list)
        {
            RemoveSe(index);
        }
    }
    public bool AddSeClip(AudioClip ac)
    {
        if (ac != null)
        {
            CustomDictionary.AddOrReplase(SE, ac.name, ac);
            return true;
        }
        return false;
    }
    public IEnumerator AddSeClipLoadAsync(string path)
    {
        if (string.IsNullOrEmpty(path)) yield return null;
        yield return LoadAsyncAsset(path, (asset) =>
        {
            AudioClip ac = asset as AudioClip;
            AddSeClip(ac);
        });
    }

    //ボイスを鳴らす関数を追加
    public void PlayVoice(string index)
    {
        if (!Voice.ContainsKey(index)) return;
        PlayVoice(Voice[index]);
    }
    public void PlayVoice(AudioClip audio)
    {
        if (audio == null) return;

        //再生中ではないAudioSourceを探して、再生を開始する。
        foreach (AudioSource source in VoiceSources)
        {
            if (!source.isPlaying)
            {
                source.clip = audio;
                source.Play();
                return;
            }
        }
        // Reached when all ten voice sources are busy; the clip is not queued.
        Debug.Log("ボイス再生数の限界");
        return;
    }
    public void StopVoice()
    {
        foreach (AudioSource source in VoiceSources)
        {
            source.Stop();			// 音を止めて
            source.clip = null;/*リセットしておく*/
        }
    }
    public void RemoveAllVoice()
    {
        Voice.Clear();
    }
    //TTSを流す関数
    public bool AddTtsClip(AudioClip ac)
    {
        if (ac != null)
        {
            CustomDictionary.AddOrReplase(TTS, ac.name, ac);
            return true;
        }
        return false;
    }
    public IEnumerator AddTtsClipLoadAsync(string path)
    {
        if (string.IsNullOrEmpty(path)) yield return null;
        yield return LoadAsyncAsset(path, (asset) =>
        {
            AudioClip ac = asset as AudioClip;
            AddTtsClip(ac);
        });
    }
    public void PlayTTS(AudioClip ac)
    {
        // There is only one TTS source, so a new clip cuts off the current one and always starts
        // from the beginning.
        if (TTSsource.isPlaying) TTSsource.Stop();
        TTSsource.time = 0;
        TTSsource.clip = ac;
        TTSsource.Play();
    }
    public void StopTTS()
    {
        TTSsource.Stop();
    }

    //Bgm Slider操作時に呼び出す
    public void SetBgmVolume(float BgmVol)
    {
        BgmVol = Mathf.Clamp(BgmVol, 0, 1);
        // Maps the 0–1 slider to mixer decibels on an eased curve: 0 gives -80 dB (silent), 0.25
        // gives -67.5 dB, 0.5 gives -40 dB and 1 gives 0 dB. The exposed parameter name must exist
        // on the mixer.
        mixer.SetFloat("BGMVol", Mathf.SmoothStep(-80, 0, BgmVol));
    }

    //SE Slider操作時に呼び出す
    public void SetSeVolume(float SeVol)
    {
        SeVol = Mathf.Clamp(SeVol, 0, 1);
        mixer.SetFloat("SEVol", Mathf.SmoothStep(-80, 0, SeVol));
    }
    //Voice Slider操作時に呼び出す
    public void SetVoiceVolume(float VoiceVol)
    {
        // There is no clamp here, but SmoothStep clamps its own input to 0–1, so the output still
        // stays within -80 to 0 dB.
        mixer.SetFloat("VOICEVol", Mathf.SmoothStep(-80, 0, VoiceVol));
    }
    //TTS Slider操作時に呼び出す
    public void SetTtsVolume(float TTSVol)
    {
        TTSVol = Mathf.Clamp(TTSVol, 0, 1);
        mixer.SetFloat("TTSVol", Mathf.SmoothStep(-80, 0, TTSVol));
        // A TTS volume of zero also turns off all three TTS sends, and any volume above zero turns
        // them back on.
        if (TTSVol <= 0)
        {
            isTtsSendAll = false;
        }
        else
        {
            isTtsSendAll = true;
        }
    }
    //ボイスにSEを出力の設定
    public bool isVoiceSendSe
    {
        get
        {
            float vol = 0;
            mixer.GetFloat("VOICESendSE", out vol);
            // Exact comparison: the send counts as on only at 0 dB, the value the setter writes,
            // and any other level reads as off.
            return vol == 0;
        }
        set
        {
            if (value) mixer.SetFloat("VOICESendSE", 0);
            else mixer.SetFloat("VOICESendSE", -80);
        }
    }
    //TTSの全部位送信の設定
    public bool isTtsSendAll
    {
        get
        {
            float vol = 0;
            mixer.GetFloat("TTSSendBGM", out vol);
            // Reads only the BGM send and relies on the setter having written the SE and voice
            // sends together with it.
            return vol == 0;
        }
        set
        {
            if (value)
            {
                mixer.SetFloat("TTSSendBGM", 0);
                mixer.SetFloat("TTSSendSE", 0);
                mixer.SetFloat("TTSSendVOICE", 0);
            }
            else
            {
                mixer.SetFloat("TTSSendBGM", -80);
                mixer.SetFloat("TTSSendSE", -80);
                mixer.SetFloat("TTSSendVOICE", -80);
            }
        }
    }

    /// <summary>
    /// The setters run in this order; the TTS call comes last and also overwrites isTtsSendAll.
    /// </summary>
    public virtual void ChangeVolume(float BGMVol, float SEVol, float VoiceVol, float TTSVol)
    {
        SetBgmVolume(BGMVol);
        SetSeVolume(SEVol);
        SetVoiceVolume(VoiceVol);
        SetTtsVolume(TTSVol);
    }

    //Bgmが再生中か
    public bool IsPlayingBGM()
    {
        return BGMsource.isPlaying;
    }
    public bool IsPlayingTTS()
    {
        return TTSsource.isPlaying;
    }

    private void StartLoad()
    {
        // ContainsKey skips bare names that are already keys, which at Start only happens if clips
        // were added before Start ran.
        for (int i = 0; i < BgmResources.Count; i++)
        {
            //すでに追加されてたりしないか確認
            if (!BGM.ContainsKey(BgmResources[i]))
            {
                StartCoroutine(AddBgmClipLoadAsync(BGM_PATH + BgmResources[i]));
            }
        }
        for (int i = 0; i < SeResources.Count; i++)
        {
            //すでに追加されてたりしないか確認
            if (!SE.ContainsKey(SeResources[i]))
            {
                StartCoroutine(AddSeClipLoadAsync(SE_PATH + SeResources[i]));
            }
        }
        foreach (AudioClip ac in VoiceResources)
        {
            if (ac == null) continue;
            CustomDictionary.AddOrReplase(Voice, ac.name, ac);
        }
        for (int i = 0; i < TtsResources.Count; i++)
        {
            //すでに追加されてたりしないか確認
            if (!TTS.ContainsKey(TtsResources[i]))
            {
                StartCoroutine(AddTtsClipLoadAsync(TTS_PATH + TtsResources[i]));
            }
        }
    }
    private IEnumerator LoadAsyncAsset(string path, System.Action<object> callBack)
    {
        ResourceRequest req = Resources.LoadAsync(path);
        // Polls once per frame until the request completes, then hands the asset, which is null if
        // nothing is at the path, to the callback.
        while (!req.isDone)
        {
            yield return null;
        }
        if (callBack != null) callBack(req.asset);
    }

    public bool isSeMute()
    {
        // Zero or a negative value counts as muted.
        return volume.SE <= 0;
    }

    public bool isBGMMute()
    {
        return volume.BGM <= 0;
    }
    public bool isTtsMute()
    {
        return volume.TTS <= 0;
    }
}
