/*
 * Drives an options screen. UpdateUI copies the user's stored settings into four volume sliders
 * and several on/off toggle pairs, and the public Action methods write slider values back to
 * UserModel.myUser and apply them to SoundManager. Each slider is found as a child named Button
 * under its option object. The voice and TTS rows also wire a Line/Max button that plays a random
 * sample. Toggle changes are written straight into the user model, except the speech toggle, which
 * goes through a user-flag coroutine and then refreshes itself.
 */
using System.Collections;
using UnityEngine;
using System;

public class OptionSettingAction : MonoBehaviour
{
    /// <summary>
    /// Option1, Option2, Option9 and Option11 are the BGM, SE, voice and TTS rows, as read by the
    /// Update and Action methods below.
    /// </summary>
    [SerializeField] GameObject Option1;
    [SerializeField] GameObject Option2;
    [SerializeField] GameObject Option9;
    [SerializeField] GameObject Option11;
    [SerializeField] GameObject ttsBaseObj;
    [SerializeField] GameObject ttsInitErrorTitle;
    [SerializeField] Toggles ttsToggle;
    [SerializeField] Toggles battlTextToggle;
    [SerializeField] Toggles adVideoToggle;
    [SerializeField] Toggles answerNextToggle;

    public void UpdateUI()
    {
        UpdateBGM();
        UpdateSE();
        UpdateVoice();
        UpdateTTS();
        UpdateBattleMessage();
        UpdateLoginAdVideo();
        UpdateAnswerWaitToggle();
        UpdateChangeTTS();
    }

    
    void UpdateBGM()
    {
        var obj = Option1;
        if (obj == null)
        {
            return;
        }
        // The slider is located by child name; if it is not found, the row is left untouched.
        var slider = CustomGameObject.FindComponent<UISlider>(obj, "Button");
        if (slider != null)
        {
            GameView.UpdateSlider(slider, (1.0f * UserModel.myUser.OptionBgmVol));
            slider.foregroundWidget.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Stores the slider value in the user model and applies it immediately to the BGM channel, so
    /// the saved value and the playing volume stay equal.
    /// </summary>
    public void ActionBGM()
    {
        var obj = Option1;
        var slider = CustomGameObject.FindComponent<UISlider>(obj, "Button");
        if (slider != null)
        {
            UserModel.myUser.OptionBgmVol = slider.value;
            SoundManager.Instance.SetBgmVolume(slider.value);
        }
    }

    void UpdateSE()
    {
        var obj = Option2;
        if (obj == null)
        {
            return;
        }
        var slider = CustomGameObject.FindComponent<UISlider>(obj, "Button");
        if (slider != null)
        {
            GameView.UpdateSlider(slider, (1.0f * UserModel.myUser.OptionSeVol));
            slider.foregroundWidget.alpha = 1.0f;
        }
    }

    public void ActionSE()
    {
        var obj = Option2;
        var slider = CustomGameObject.FindComponent<UISlider>(obj, "Button");
        if (slider != null)
        {
            UserModel.myUser.OptionSeVol = slider.value;
            SoundManager.Instance.SetSeVolume(slider.value);
        }
    }

    void UpdateVoice()
    {
        var obj = Option9;
        if (obj == null)
        {
            return;
        }
        var slider = CustomGameObject.FindComponent<UISlider>(obj, "Button");
        if (slider != null)
        {
            GameView.UpdateSlider(slider, (1.0f * UserModel.myUser.OptionVoiceVol));
            slider.foregroundWidget.alpha = 1.0f;
        }
        // The Line/Max button previews a voice. Any TTS or voice already playing is stopped first
        // so samples don't overlap, then a random entry from OptionVoices plays.
        var label = CustomGameObject.FindComponent<UIButton>(obj, "Line/Max");
        if (label != null)
        {
            GameView.UpdateButtonAction(label.gameObject, delegate ()
            {
                SoundManager.Instance.StopTTS();
                SoundManager.Instance.StopVoice();
                SoundManager.Instance.PlayUnitBattleVoice(CustomArray.GetRandom(GameSoundDefine.OptionVoices));
            });
        }
    }

    public void ActionVoice()
    {
        var obj = Option9;
        if (obj == null)
        {
            return;
        }
        var slider = CustomGameObject.FindComponent<UISlider>(obj, "Button");
        if (slider != null)
        {
            UserModel.myUser.OptionVoiceVol = slider.value;
            SoundManager.Instance.SetVoiceVolume(slider.value);
        }
    }

    void UpdateTTS()
    {
        var obj = Option11;
        if (obj == null)
        {
            return;
        }
        var slider = CustomGameObject.FindComponent<UISlider>(obj, "Button");
        if (slider != null)
        {
            GameView.UpdateSlider(slider, (1.0f * UserModel.myUser.OptionTTSVol));
            slider.foregroundWidget.alpha = 1.0f;
        }

        // Uses the same preview pattern as the voice row, but speaks a random OptionTTSs phrase
        // through TTSUtil.
        var label = CustomGameObject.FindComponent<UIButton>(obj, "Line/Max");
        if (label != null)
        {
            GameView.UpdateButtonAction(label.gameObject, delegate ()
            {
                SoundManager.Instance.StopTTS();
                SoundManager.Instance.StopVoice();
                TTSUtil.PlayTTS(CustomArray.GetRandom(GameSoundDefine.OptionTTSs));
            });
        }
    }

    public void ActionTTS()
    {
        var obj = Option11;
        if (obj == null)
        {
            return;
        }
        var slider = CustomGameObject.FindComponent<UISlider>(obj, "Button");
        if (slider != null)
        {
            UserModel.myUser.OptionTTSVol = slider.value;
            SoundManager.Instance.SetTtsVolume(slider.value);
        }
    }

    void UpdateBattleMessage()
    {
        bool useBattleMessage = UserModel.myUser.OptionBattleMessage;

        // Each toggle pair starts in the stored state and writes every later change straight back
        // to the user model.
        battlTextToggle.Init(useBattleMessage, delegate (bool flg) {
            UserModel.myUser.OptionBattleMessage = flg;
        });
    }

    void UpdateLoginAdVideo()
    {
        bool useAdVideo = UserModel.myUser.OptionLoginAdVideoRecieve;

        adVideoToggle.Init(useAdVideo, delegate (bool flg) {
            UserModel.myUser.OptionLoginAdVideoRecieve = flg;
        });
    }

    void UpdateAnswerWaitToggle()
    {
        bool answerWait = UserModel.myUser.OptionPushAnswerNext;

        answerNextToggle.Init(answerWait, delegate (bool flg) {
            UserModel.myUser.OptionPushAnswerNext = flg;
        });
    }

    void UpdateChangeTTS()
    {
        // Both the speech row's visibility and the speech toggle's state are read from
        // MasterDefineModel, not from the user model.
        bool isActiveShowOption = MasterDefineModel.IsActiveSpeechShowOption();
        if (ttsBaseObj != null)
        {
            ttsBaseObj.SetActive(isActiveShowOption);
        }

        bool tts = MasterDefineModel.IsActiveSpeech();
        // Changing the speech toggle stores nothing locally. It starts CorChangeTTS, which sends
        // user flag 901 through UserController and then re-runs this method.
        ttsToggle.Init(tts, delegate(bool flg) {
            StartCoroutine(CorChangeTTS(flg));
        });
    }

    /// <summary>
    /// Waits for the flag request to finish before re-reading the speech setting, so the toggle and
    /// row reflect MasterDefineModel afterwards. The English TTS engine is initialized only when
    /// speech ends up active.
    /// </summary>
    IEnumerator CorChangeTTS(bool tts)
    {
        yield return GameCore.instance.LoadC<UserController>().SetUserFlag (901, tts);
        UpdateChangeTTS();
        if (MasterDefineModel.IsActiveSpeech())
        {
            FreeTts.FreeTtsManager.Initialize(TTSUtil.TTS_EN);
        }
    }

    [Serializable]
    public class Toggles
    {
        public GameObject onObj;
        public GameObject offObj;

        /// <summary>
        /// Both toggles are fetched again from their GameObjects on every Init call.
        /// </summary>
        UIToggle onToggle;
        UIToggle offToggle;
        public void Init(bool flg, Action<bool> change)
        {
            // If either GameObject is missing, nothing is set and no change callback is
            // registered.
            if (onObj == null || offObj == null) return;
            if (onObj != null) onToggle = onObj.GetComponent<UIToggle>();
            if (offObj != null) offToggle = offObj.GetComponent<UIToggle>();

            // The initial state switches on exactly one side of the pair with Set(true, true).
            if (flg)
                onToggle.Set(true, true);
            else
                offToggle.Set(true, true);

            // Only the on toggle reports changes, so the callback receives true when that side is
            // selected and false when it turns off. EventDelegate.Set replaces earlier handlers,
            // so the repeated Init calls made through CorChangeTTS do not stack callbacks.
            EventDelegate.Set(onToggle.onChange, delegate() {
                change(onToggle.value);
            });
        }
    }
}
