/*
 * Runs the main gacha top screen, a carousel over the TopList gachas from InfoGachaModels.
 * StartInit restores the last viewed gacha from the save table. UpdateUI then builds page
 * pointers, fills the current, next and previous banners, and binds the purchase form and buttons.
 * Flicks and arrow buttons call ChangeLeft or ChangeRight, which lock clicks, shift the wrapped
 * index and play tweens. OnChangeGacha then redraws the banners and unlocks input, and OnChageForm
 * rebinds the form to the new selection. The isAnimation flag and GameCore's click lock tie these
 * two phases together.
 */
using UnityEngine;
using System.Collections.Generic;




public class GachaUITopAction : CommonUIAction {
	#region ViewClass

	/// <summary>
	/// Inspector-assigned widgets. UpdateUI, SetGacha and SetForm skip any of theirs that are left
	/// unassigned.
	/// </summary>
	[System.Serializable]
	public class View {
		public UIButton btnChangeTicket;
		public UIButton btnChangeLeft;
		public UIButton btnChangeRight;
		public UIButton btnFlick;
		public UISprite gachaSprite;
		public UISprite gachaNextSprite;
		public UISprite gachaPrevSprite;
		public GachaUIFormAction formAct;
		public UIGrid pointGrid;
        /// <summary>
        /// animLeft plays on ChangeLeft and animRight plays on ChangeRight.
        /// </summary>
        public List<UIPlayTween> animLeft;
        public List<UIPlayTween> animRight;
    }
    #endregion ViewClass

    #region SceneData

    /// <summary>
    /// Scene transition payload that captures the active scene's name in its constructor.
    /// PreviousGameScene is therefore the scene that was active when the pack was built.
    /// PreviousAdditiveScene returns null.
    /// </summary>
    public class GachaTopSceneDataPack : Transition.SceneDataPack
    {
        private readonly string _prevGameScenes;

        public GachaTopSceneDataPack(int type)
        {
            _prevGameScenes = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            Type = type;
        }

        public int Type { get; set; }
        public override string PreviousGameScene { get { return _prevGameScenes; } }
        public override string[] PreviousAdditiveScene { get { return null; } }
    }

    #endregion

    #region Const

    /// <summary>
    /// Screen kinds written to the PREV_GACHA_UI_TYPE save entry and passed to
    /// GachaController.GachaTopUI. TOP is written by this screen and TICKET by the ticket screen.
    /// </summary>
    public class TopType
    {
        public static readonly int TOP = 1;
        public static readonly int TICKET = 2;
    }

    #endregion

    [SerializeField] View view;
    /// <summary>
    /// Set by ChangeLeft and ChangeRight and cleared by OnChangeGacha. Flick handlers ignore input
    /// while it is true.
    /// </summary>
    bool isAnimation = false;
    /// <summary>
    /// One pointer sprite per gacha, filled by UpdateUI. SetGacha turns on the one whose position
    /// equals nowSelectNum.
    /// </summary>
    List<UISprite> pointList = new List<UISprite>();

    int _nowSelectNum = 0;
    /// <summary>
    /// Selected index into infoGachaList with wraparound. With 3 entries, setting 3 stores 0 and
    /// setting -1 stores 2. Only one step past either end is folded back, which fits the ++ and --
    /// callers.
    /// </summary>
    private int nowSelectNum
    {
        get
        {
            return _nowSelectNum;
        }
        set
        {
            int num = infoGachaList.Count;
            if (value >= num) { value = 0; }
            if (value <= -1) { value = num - 1; }
            _nowSelectNum = value;
        }
    }

    /// <summary>
    /// Fetched from InfoGachaModels on first access and reused after that.
    /// </summary>
    List<InfoGachaModel> _infoGachaList;
    List<InfoGachaModel> infoGachaList
    {
        get
        {
            if (_infoGachaList == null)
            {
                _infoGachaList = InfoGachaModels.Instance.TopList;
            }
            return _infoGachaList;
        }
    }

    InfoGachaModel nowInfoGacha
    {
        get
        {
            var list = infoGachaList;
            return list.GetAt(nowSelectNum);
        }
    }
    /// <summary>
    /// Steps nowSelectNum forward to read the neighbour through the wrapping setter, then restores
    /// it. With 3 entries at index 2, it returns entry 0.
    /// </summary>
    InfoGachaModel nextInfoGacha
    {
        get
        {
            int num = nowSelectNum;
            nowSelectNum ++;
            var info = nowInfoGacha;
            nowSelectNum = num;
            return info;
        }
    }
    /// <summary>
    /// Same as nextInfoGacha in the other direction. At index 0 of 3, it returns entry 2.
    /// </summary>
    InfoGachaModel prevInfoGacha
    {
        get
        {
            int num = nowSelectNum;
            nowSelectNum --;
            var info = nowInfoGacha;
            nowSelectNum = num;
            return info;
        }
    }

    /// <summary>
    /// Disables mission-clear handling in GameManager for this screen and sets
    /// initEndShowMissionClear for the base class.
    /// </summary>
    protected override void Awake()
    {
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
        initEndShowMissionClear = true;
    }

    protected override void StartInit()
    {
        var sceneData = Transition.SceneLoader.PreviousSceneData as GachaUITopAction.GachaTopSceneDataPack;
        if (sceneData != null)
        {
            var type = sceneData.Type;
        }
        // Records TOP as the last gacha screen type in the save table.
        UserModel.myUser.SetSaveDataTable(SaveDataTable.GachaTopType.PREV_GACHA_UI_TYPE.ToString(), GachaUITopAction.TopType.TOP);

        // Restores the gacha last selected, stored under PREV_GACHA_UI_ID. If no entry has that
        // id, the index stays 0.
        int gachaId = UserModel.myUser.GetSaveDataTableToInt(SaveDataTable.GachaTopType.PREV_GACHA_UI_ID.ToString());
        var list = infoGachaList;
        for (int i=0; i<list.Count; i++)
        {
            if (list[i].id == gachaId)
            {
                nowSelectNum = i;
                break;
            }
        }
        // Resets the stored id to -1 right after reading it, so each saved value selects a gacha
        // only once.
        UserModel.myUser.SetSaveDataTable(SaveDataTable.GachaTopType.PREV_GACHA_UI_ID.ToString(), -1);

        UpdateUI();
        base.StartInit();
        // Back from the header goes to the home screen through HomeController.MainFromNonTitle.
        onHeaderBacked = () =>
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        };
    }
    protected override void StartTrasitionEnd()
    {
        // Flicks change the gacha only when GameCore's main holds at most one child and no slide
        // is running. A flick during a tween is therefore dropped.
        if (view.btnFlick != null) {
            GameView.UpdateButtonFlickLeftAction(view.btnFlick.gameObject, delegate() {
                if (GameCore.instance.GetMainChildCount() <= 1 && !isAnimation) {
                    ChangeLeft();
                }
            });
            GameView.UpdateButtonFlickRightAction(view.btnFlick.gameObject, delegate() {
                if (GameCore.instance.GetMainChildCount() <= 1 && !isAnimation) {
                    ChangeRight();
                }
            });
        }

        base.StartTrasitionEnd();
        // During the gacha tutorial step, the tutorial is pointed at the form's button. Otherwise
        // the tutorial controller only checks for its end point.
        if (UserModel.myUser.tutorialPoint == TutorialType.Gacha)
        {
            GameObject _obj = view.formAct.GetBtn();
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialGachaPage(_obj));
        }
        else
        {
            GameCore.instance.LoadC<TutorialController>().CheckTutorialEndPoint();
        }
    }

    /// <summary>
    /// Builds the page pointers, draws the three banners and binds the form and buttons, then opens
    /// the extra-gacha window if one is queued. Each call adds another set of pointers to pointGrid
    /// and pointList.
    /// </summary>
    public void UpdateUI()
    {
        UpdateBg();
        if (view.pointGrid != null) {
            var list = infoGachaList;
            foreach (InfoGachaModel info in list) {
                GameObject gpoint = GameView.CreateObject("UI/Banner/BannerPointer", view.pointGrid.gameObject);
                UISprite spoint = gpoint.GetComponent<UISprite>();
                if (spoint != null) {
                    pointList.Add(spoint);
                }
            }
            view.pointGrid.Reposition();
        }
        var gacha = nowInfoGacha;
        var next = nextInfoGacha;
        var prev = prevInfoGacha;
        SetGacha(gacha, next, prev);
        SetForm(gacha);

        if (view.btnChangeTicket != null) {
            GameView.UpdateButtonAction(view.btnChangeTicket.gameObject, delegate(){
                // Opens the ticket variant of the gacha top.
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaTopUI(GachaUITopAction.TopType.TICKET));
            });
        }
        if (view.btnChangeLeft != null) {
            GameView.UpdateButtonAction(view.btnChangeLeft.gameObject, delegate() {
                ChangeLeft();
            });
        }
        if (view.btnChangeRight != null) {
            GameView.UpdateButtonAction(view.btnChangeRight.gameObject, delegate() {
                ChangeRight();
            });
        }
        CheckShowGachaExtra();
    }

    /// <summary>
    /// Uses the gacha background atlas with the shared background sprite name.
    /// </summary>
    void UpdateBg()
    {
        if (BgSprite != null)
        {
            UIAtlas atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgGachaAtlasKey);
            BgSprite.atlas = atlas;
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }

    /// <summary>
    /// Shows GachaExtraWindowAction on Main when GameValue.gachaExtra has entries. A null or empty
    /// list does nothing.
    /// </summary>
    void CheckShowGachaExtra()
    {
        var _list = GameValue.gachaExtra;
        if (_list == null || _list.IsEmpty()) { return; }
        GachaExtraWindowAction.Create(GameCore.instance.Main, 2000, _list);
    }

    /// <summary>
    /// Moves to the next entry (index +1, wrapping) and locks clicks. The banners keep showing the
    /// old gacha, and input stays locked, until OnChangeGacha runs.
    /// </summary>
    public void ChangeLeft()
    {
        GameCore.instance.ActiveClick(false);
        isAnimation = true;
        nowSelectNum ++;
        foreach (var anim in view.animLeft) {
            anim.Play(true);
        }
    }
    /// <summary>
    /// Mirror of ChangeLeft: moves the index by -1 with wraparound and plays animRight.
    /// </summary>
    public void ChangeRight()
    {
        GameCore.instance.ActiveClick(false);
        isAnimation = true;
        nowSelectNum --;
        foreach (var anim in view.animRight) {
            anim.Play(true);
        }
    }

    void SetGacha(InfoGachaModel gacha, InfoGachaModel next, InfoGachaModel prev)
    {
        // A null current gacha leaves banners and pointers unchanged.
        if (gacha == null) { return; }
        if (view.gachaSprite != null) {
            view.gachaSprite.atlas = gacha.Atlas;
            view.gachaSprite.spriteName = gacha.GachaSpriteName;
            // Sprites at most 200 wide are resized to their native pixel size. Wider ones keep
            // their layout size.
            if (view.gachaSprite.width <= 200) { view.gachaSprite.MakePixelPerfect(); }
        }
        if (view.gachaNextSprite != null) {
            view.gachaNextSprite.atlas = next.Atlas;
            view.gachaNextSprite.spriteName = next.GachaSpriteName;
            if (view.gachaNextSprite.width <= 200) { view.gachaNextSprite.MakePixelPerfect(); }
        }
        if (view.gachaPrevSprite != null) {
            view.gachaPrevSprite.atlas = prev.Atlas;
            view.gachaPrevSprite.spriteName = prev.GachaSpriteName;
            if (view.gachaPrevSprite.width <= 200) { view.gachaPrevSprite.MakePixelPerfect(); }
        }
        // With 4 pointers and nowSelectNum 1, pointer 1 gets slidericon_on and pointers 0, 2 and 3
        // get slidericon_off.
        for (int i=0; i<pointList.Count; i++) {
            var s = pointList.GetAt(i);
            if (s != null) {
                if (i == nowSelectNum) {
                    s.spriteName = "slidericon_on";
                } else {
                    s.spriteName = "slidericon_off";
                }
            }
        }
    }
    /// <summary>
    /// Binds the form's four actions to the gacha passed in. The closures capture it, so after a
    /// slide the form keeps acting on the old gacha until OnChageForm rebinds it.
    /// </summary>
    void SetForm(InfoGachaModel data)
    {
        if (data == null) { return; }
        var gacha = data;
        if (view.formAct != null) {
            view.formAct.UpdateUI(gacha);
            view.formAct.SetAction(() =>
            {
                // The actions are passed in this order: pay, single, multi, details. Each buy
                // action first checks its consume entry. If CheckConsume passes, the controller's
                // confirm coroutine runs; otherwise a warning for that consume is shown.
                if (gacha.ConsumePay.CheckConsume())
                {

                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmPay(gacha, gacha.ConsumePay));

                }
                else
                {
                    WarningAction.GachaConsume(gacha.ConsumePay);   
                }
            },
            () =>
            {
                if (gacha.ConsumeSingle.CheckConsume())
                {
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmSingle(gacha, gacha.ConsumeSingle));
                }
                else
                {
                    WarningAction.GachaConsume(gacha.ConsumeSingle);
                }
            },
            () =>
            {
                if (gacha.ConsumeMulti.CheckConsume())
                {
                    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmMulti(gacha, gacha.ConsumeMulti));
                }
                else
                {
                    WarningAction.GachaConsume(gacha.ConsumeMulti);
                }
            },
            () =>
            {
                // Opens a web view whose URL is the GACHA_DETAIL_URL master value formatted with
                // the gacha id.
                WebViewWindowAction.Create(GameCore.instance.Main, Localization.Get("Warning_GachaDetail"), string.Format(MasterDefineModel.GetValueToString("GACHA_DETAIL_URL"), gacha.id.ToString()));
            }
            );
        }
    }

    /// <summary>
    /// Rebinds the form to the current selection.
    /// </summary>
    public void OnChageForm()
    {
        var gacha = nowInfoGacha;
        SetForm(gacha);
    }
    /// <summary>
    /// Second half of a slide: redraws banners and pointers for the new index, then re-enables
    /// clicks and clears isAnimation so flicks are accepted again.
    /// </summary>
    public void OnChangeGacha()
    {
        var gacha = nowInfoGacha;
        var next = nextInfoGacha;
        var prev = prevInfoGacha;
        SetGacha(gacha, next, prev);
        GameCore.instance.ActiveClick(true);
        isAnimation = false;
    }

    public override string GetTitleName()
    {
        return Localization.Get("GachaTop_GachaHeader_Title");
    }

    public override int GetFooterType()
    { return FooterType.Gacha;}
}
