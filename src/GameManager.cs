/*
 * Keeps one object alive across scene loads to watch the user's AP and cancel the AP reminder
 * notification, own the tap effect pool, preload a fixed list of UI prefabs and load the
 * localization tables. Start sets this up in order: it cancels any pending AP reminder, starts a
 * 10-second unscaled poll, builds the pool and ties its disposal to destruction, launches the
 * prefab coroutine, then sets the language and reads the CSVs. The notification helpers share one
 * set of integer IDs, so setting and cancelling a kind of notification must use the same ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using NaughtyAttributes;

#pragma warning disable 1591
public class GameManager : SingletonMonoBehaviour<GameManager> {
    
    [Serializable]
    public class BattleDatas
    {
        public bool isEffectActionRealTime;
        public bool isEffectTimeScale;
        public float battleStartPhaseNextWait = 1.75f;
        public float battleStartPhasePrevWait = 0.5f;
    }
    public BattleDatas BattleData;

    /// <summary>
    /// ShowNonSerializedField lets NaughtyAttributes display this private, non-serialized flag in
    /// the Inspector.
    /// </summary>
    [ShowNonSerializedFieldAttribute]
    bool
        _isBattleStartSpMax;
    public bool IsBattleStartSpMax {
        get {
            return _isBattleStartSpMax;
        }
        set {
            _isBattleStartSpMax = value;
        }
    }

    bool
        _isQuestionShowFast;
    public bool IsQuestionShowFast {
        get {
            return _isQuestionShowFast;
        }
        set {
            _isQuestionShowFast = value;
        }
    }

    [SerializeField] 
    Transform _parentPool;
    [SerializeField] 
    GameObject _tapEffectPrefab;
    TapEffectPool _tapEffectPool;
    public TapEffectPool TapEffectPool
    {
        get { return _tapEffectPool; }
    }
    
    void Start()
    {
        // Keeps this object across scene loads, so the poll and the pool below last for the whole
        // session rather than one scene.
        DontDestroyOnLoad (gameObject);
        
        CancelApNotification ();
        // Fires every 10 seconds on the main thread, unaffected by Time.timeScale. Ticks do
        // nothing while master data is empty, and AddTo ends the subscription when this object is
        // destroyed.
        Observable.Interval(TimeSpan.FromSeconds(10), Scheduler.MainThreadIgnoreTimeScale)
            .Subscribe(_ => { if (!MasterDefineModel.IsEmpty()) CallbacCancelApNotification(); })
            .AddTo(gameObject);
        _tapEffectPool = new TapEffectPool(_parentPool, _tapEffectPrefab);

        // Pool disposal is tied to this object's destruction, so nothing may use the pool after
        // OnDestroy.
        this.OnDestroyAsObservable()
            .Subscribe(_ => {
                _tapEffectPool.Dispose();
            })
            .AddTo(gameObject);
        
        StartCoroutine(AsyncLoadPrefab());
        
        LoadLocalize ();
    }

    [SerializeField]
    List<GameObject> prefabList = new List<GameObject>();
    /// <summary>
    /// Loads each path one after another, yielding a frame until its request finishes. A missing
    /// asset or a non-GameObject result is still added as null, so the loaded entries follow the
    /// path order after whatever the Inspector put in the list.
    /// </summary>
    IEnumerator AsyncLoadPrefab()
    {
        var prefabPath = new[] {
            "UI/World/WorldList",
            "UI/Window/Warning",
            "UI/Window/WarningFit",
            "UI/Item/ButtonItemIcon",
            "UI/Unit/UnitDetailNew",
            "UI/Unit/UnitFrame",
            "UI/World/ButtonHelper",
            "UI/World/ButtonWorld",
            "UI/World/ButtonDungeon",
            "UI/World/ButtonEvent",
            "UI/Unit/UnitPage",
            "UI/Home/Main",
            "UI/Network/NetworkInfo",
            "UI/Window/OrderDetailWindow",
            "UI/Tutorial/FirstAccess",
        };
        foreach (var path in prefabPath)
        {
            var req = Resources.LoadAsync<GameObject>(path);
            while (!req.isDone) yield return null;
            prefabList.Add(req.asset as GameObject);
        }
    }

    /// <summary>
    /// Last AP value seen by the poll. Because it starts at 0, the first tick with nonzero AP
    /// counts as a change.
    /// </summary>
    [ShowNonSerializedFieldAttribute]
    int prevNowAp = 0;

    public void CancelApNotification () {
        LocalNotification.CancelLocalNotification (LOCAL_NOTIFICATION_AP_ID);
    }

    public void SetApNotification (int time) {
        LocalNotification.SetLocalNotificationInterval (LOCAL_NOTIFICATION_AP_ID, GameDefine.AppName, Localization.Get ("D_NORTICE_AP"), time);
    }

    public void CancelPackageNotification () {
        LocalNotification.CancelLocalNotification (LOCAL_NOTIFICATION_PACKAGE_ID);
    }

    public void SetPackageNotification (int time) {
        LocalNotification.SetLocalNotificationInterval (LOCAL_NOTIFICATION_PACKAGE_ID, GameDefine.AppName, Localization.Get ("D_NORTICE_PACKAGE"), time);
    }

    public void CancelAdVideoNotification () {
        LocalNotification.CancelLocalNotification (LOCAL_NOTIFICATION_AD_VIDEO_ID);
    }

    public void SetAdVideoNotification (int time) {
        LocalNotification.SetLocalNotificationInterval (LOCAL_NOTIFICATION_AD_VIDEO_ID, GameDefine.AppName, Localization.Get ("D_NORTICE_AD_VIDEO"), time);
    }

    public void SetLocalNotification (int id, string text, int time) {
        LocalNotification.SetLocalNotificationInterval (id, GameDefine.AppName, text, time);
    }

    public void CancelLocalNotification (int id) {
        LocalNotification.CancelLocalNotification (id);
    }

    /// <summary>
    /// Acts only when AP changed since the previous tick. With prevNowAp 10, nowAp 12 and
    /// IsMaxOverflowAp true, the reminder is cancelled; a next tick still at 12 does nothing, even
    /// if the flag stays true.
    /// </summary>
    void CallbacCancelApNotification () {
        int nowAp = UserModel.myUser.nowAp;
        if (nowAp != prevNowAp) {
            if (UserModel.myUser.IsMaxOverflowAp)
                CancelApNotification ();
        }
        prevNowAp = nowAp;
    }

    /// <summary>
    /// Each notification kind needs its own ID. IDs 4 to 6 are public for callers that go through
    /// SetLocalNotification and CancelLocalNotification directly.
    /// </summary>
    const int LOCAL_NOTIFICATION_AP_ID = 1;
    const int LOCAL_NOTIFICATION_PACKAGE_ID = 2;
    const int LOCAL_NOTIFICATION_AD_VIDEO_ID = 3;
    public const int LOCAL_NOTIFICATION_STRENGTHTAKE_ID1 = 4;
    public const int LOCAL_NOTIFICATION_STRENGTHTAKE_ID2 = 5;
    public const int LOCAL_NOTIFICATION_STRENGTHTAKE_ID3 = 6;

    [ShowNonSerializedFieldAttribute]
    public bool isEnableMissionClear = true;

    //Localization
    public static readonly string LocalizationBesePath = "LocalizationBase";
    public static readonly string LocalizationEffectStatusPath = "LocalizationEffectStatus";


    void LoadLocalize () {
        // The language is set before any CSV is loaded. Both tables are optional and are skipped
        // without error when the resource is missing.
        Localization.language = _onGetLanguageType ();
        Localization.Get("CLOSE");
        
        var txt = Resources.Load<TextAsset> (LocalizationBesePath);
        if (txt != null) {
            Localization.LoadCSV (txt, true);
        }
        
        txt = Resources.Load<TextAsset> (LocalizationEffectStatusPath);
        if (txt != null) {
            Localization.LoadCSV (txt, true);
        }
    }

    /// <summary>
    /// Always returns "jp"; nothing else is consulted.
    /// </summary>
    string _onGetLanguageType () {
        var language = "jp";
        language = "jp";
        
        return language;
    }
}
