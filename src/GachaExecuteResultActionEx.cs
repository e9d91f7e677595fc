/*
 * Shows the outcome of a gacha draw and lets the player go back or draw the same gacha again.
 * StartInit reads the data pack left by the previous scene and fills unit dolls or item icons one
 * slot per result. It then looks up the gacha definition by id and wires the back and retry
 * buttons. The retry handler checks at click time, in a fixed priority, whether the player lacks
 * the cost. It then shows a shortage warning, or asks for confirmation and starts a new draw
 * through GachaController. The static SelectedBtn is set from outside this class and decides which
 * confirmation retry shows and whether retry is offered.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaExecuteResultActionEx : CommonUIAction
{
	/// <summary>
	/// Static, so the value outlives this screen and is shared by every instance; whatever sets it
	/// before this screen opens decides the retry path, and it starts as BTN_SINGLE.
	/// </summary>
	public static SELECTED_BTN SelectedBtn = SELECTED_BTN.BTN_SINGLE;

    /// <summary>ここに教師を表示</summary>
    [SerializeField]
    GameObject[] UnitDolls = null;

    /// <summary>ここにアイテムを表示</summary>
    [SerializeField]
    GameObject[] ItemIcons = null;

    /// <summary>ボタンリトライ</summary>
    [SerializeField]
    GameObject BtnRetry = null;

    /// <summary>リトライボタンのアイコン</summary>
    [SerializeField]
	UISprite BtnRetryIcon = null;

    /// <summary>ボタンバック</summary>
    [SerializeField]
    GameObject BtnBack = null;

    /// <summary>掛けたコストのテキスト</summary>
	[SerializeField]
	UILabel LabelCost = null;

    /// <summary>チケットある</summary>
	[SerializeField]
	GameObject HaveTicket = null;

    /// <summary>持っているチケットの枚数表示</summary>
	[SerializeField]
	UILabel LabelHaveTicket = null;

    /// <summary>光るエフェクトのリスト</summary>
    private readonly List<SpriteRenderer> unitEffectList = new List<SpriteRenderer>();

    /// <summary>ガチャ回した数(回数)</summary>
    private int gachaCount;

    /// <summary>レア教師</summary>
    private readonly string COLOR_RARE4 = "#CEC600FF";

    /// <summary>スーパーレア教師</summary>
    private readonly string COLOR_RARE3 = "#858585FF";

    /// <summary>
    /// ガチャリトライボタンの状態
    /// </summary>
	private enum GACHA_RETRY_STAT
    {
        /// <summary>
        /// Result of the retry checks; only ACTIVE reaches the draw confirmation, and every other
        /// value shows a warning instead.
        /// </summary>
        ACTIVE,
        NO_DIA,
        NO_FP,
        NO_TICKET
    }

    /// <summary>
    /// どっちボタンを押したかで処理わける用
    /// </summary>
    public enum SELECTED_BTN
    {
        /// <summary>
        /// In the retry handler any value other than BTN_SINGLE takes the multi-draw confirmation;
        /// BTN_PAY otherwise only matters for hiding the retry button in StartInit.
        /// </summary>
        BTN_PAY = 0,
        BTN_SINGLE = 1,
        BTN_MULTI = 2
    }

    /// <summary>
    /// Does not call base.Awake; it only turns off mission-clear handling on GameManager while this
    /// screen exists.
    /// </summary>
    override protected void Awake()
    {
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
    }

    override protected void StartInit()
    {
        // During the tutorial the tutorial controller is advanced and tutorialPoint is set to 6
        // before base initialisation runs.
        if (UserModel.myUser.IsTutorial)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next(false));
            UserModel.myUser.UserStatus.tutorialPoint = 6;
        }

		base.StartInit();

		// The cast gives null for any other pack type, and the next line reads it directly, so
		// this screen must be entered with a GachaExecuteSceneDataPack.
		var dataPack = Transition.SceneLoader.PreviousSceneData as GachaExecuteActionEx.GachaExecuteSceneDataPack;
		// Number of draws just made; it picks the multi or single cost text and gates the
		// multi-cost shortage checks below (10 or more).
		this.gachaCount = dataPack.Count;
		// Gacha type 5 returns user unit ids shown as dolls; any other type returns reward models
		// shown as item icons.
		if (dataPack.GachaType == 5)
		{
			this.InitUnits (dataPack.UserUnitIds);
		}
		else
		{
			this.InitItems (dataPack.Rewards);
		}

		// When no definition matches, StartInit returns here, so neither button nor the header
		// back is wired by this method.
		InfoGachaModel infoGacha = InfoGachaModels.Instance.Find (x => x.id == dataPack.GachaId);

        if (infoGacha == null)
        {
            return;
        }
        // A count above 1 shows the multi cost, so gachaCount 10 shows ConsumeMulti.ValueText and
        // gachaCount 1 shows ConsumeSingle.ValueText.
        LabelCost.text = (gachaCount > 1) ? infoGacha.ConsumeMulti.ValueText : infoGacha.ConsumeSingle.ValueText;
        // The owned-ticket panel is only switched on here, for a single cost of type 1; otherwise
        // HaveTicket keeps its prefab state.
        if (infoGacha.ConsumeSingle != null && infoGacha.ConsumeSingle.type == 1)
		{
			HaveTicket.SetActive (true);
			LabelHaveTicket.text = infoGacha.ConsumeSingle.NowHaveCount.ToString ();
		}

		GameView.UpdateButtonAction(BtnBack, () =>
		{
			this.End();
		}, 1);
		// Every check in this handler runs on each click, so CheckConsume reflects the player's
		// holdings at that moment rather than when the screen opened.
		GameView.UpdateButtonAction(BtnRetry, () => {
			// 二重クリック対策
            if (GameCore.instance.LoadC<GachaController>().CheckOver())
            {
                // Returning here happens before clicks are disabled, so the click state is left as
                // it was.
                return;
            }

            // Clicks are disabled while a dialog is opened, and turned back on once it is open
            // (after the switch), so its buttons can be answered.
            GameCore.instance.ActiveClick(false);

			// ガチャする条件
			GACHA_RETRY_STAT stat = GACHA_RETRY_STAT.ACTIVE;

            // ダイヤが足らない(10連)
			if( infoGacha.ConsumeMulti != null && !infoGacha.ConsumeMulti.CheckConsume() ) {
                // A multi-cost shortage only counts when the last draw was 10 or more; after a
                // single draw it is ignored and the single-cost check alone decides.
                if( ( infoGacha.ConsumeMulti.type == 3 || infoGacha.ConsumeMulti.type == 4 ) && this.gachaCount >= 10 ) {
                    stat = GACHA_RETRY_STAT.NO_DIA;
                }
            }

            // ダイヤが足らない(単発)
			if( stat == GACHA_RETRY_STAT.ACTIVE && infoGacha.ConsumeSingle != null && !infoGacha.ConsumeSingle.CheckConsume() ) {
                // Runs only if the multi check left stat at ACTIVE, so NO_DIA from either cost
                // stops further checks.
                if( infoGacha.ConsumeSingle.type == 3 || infoGacha.ConsumeSingle.type == 4 ) {
                    stat = GACHA_RETRY_STAT.NO_DIA;
                }
			}

			// Priority after NO_DIA: type 8 shortages (multi, then single) give NO_FP before type
			// 1 shortages give NO_TICKET; the else-if chain keeps only the first match.
			if( stat == GACHA_RETRY_STAT.ACTIVE ) {
                // フレンドポイントが足らない
				if( infoGacha.ConsumeMulti != null && !infoGacha.ConsumeMulti.CheckConsume() && infoGacha.ConsumeMulti.type == 8 && this.gachaCount >= 10 ) {
                    stat = GACHA_RETRY_STAT.NO_FP;
				} else if( infoGacha.ConsumeSingle != null && !infoGacha.ConsumeSingle.CheckConsume() && infoGacha.ConsumeSingle.type == 8 ) {
                    stat = GACHA_RETRY_STAT.NO_FP;
				}
                // チケットが足らない
				else if( infoGacha.ConsumeMulti != null && !infoGacha.ConsumeMulti.CheckConsume() && infoGacha.ConsumeMulti.type == 1 && this.gachaCount >= 10 ) {
                    stat = GACHA_RETRY_STAT.NO_TICKET;
				} else if( infoGacha.ConsumeSingle != null && !infoGacha.ConsumeSingle.CheckConsume() && infoGacha.ConsumeSingle.type == 1 ) {
                    stat = GACHA_RETRY_STAT.NO_TICKET;
				}
			}

			switch (stat)
			{
				case GACHA_RETRY_STAT.NO_DIA:
	                // Confirming opens the coin purchase list; cancelling only writes a log line.
	                WarningAction.CreateForConfirm(Localization.Get("CONFIRMATION"),
	                    CustomString.Formats(Localization.Get("Warning_GachaDetail_NoPayStone"), Localization.Get("STONE")), () => {
							// コイン購入へ
							GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList(0));
	                    }, () => {
	                        Debug.Log("cancel");
	                    });
					break;
				
                case GACHA_RETRY_STAT.NO_FP:
	                // Friend-point and ticket shortages only show a single close button and offer
	                // no purchase path.
	                WarningAction.CreateSingle(Localization.Get("CONFIRMATION"),
					    Localization.Get("Warning_GachaDetail_NoFriendPoint"), Localization.Get("CLOSE"), 220);
					break;

				case GACHA_RETRY_STAT.NO_TICKET:
                    WarningAction.CreateSingle(Localization.Get("CONFIRMATION"),
                        Localization.Get("Warning_GachaDetail_NoTicket"), Localization.Get("CLOSE"), 220);
					break;

				// ガチャコールバック
				default:
                // Type 2 gachas go straight to GachaController.ConfirmSingle with the single cost,
                // whatever SelectedBtn holds.
                if (infoGacha.type == 2)
				{
					StartCoroutine(GameCore.instance.LoadC<GachaController>().ConfirmSingle(infoGacha, infoGacha.ConsumeSingle));
				}
				else if (SelectedBtn == SELECTED_BTN.BTN_SINGLE)
				{
					// Free and paid single draws show the same confirmation text; only the last
					// ExecuteStart argument differs, true for a free draw.
					if (infoGacha.ConsumeSingle.IsFree)
					{
						WarningAction.CreateForConfirm(infoGacha.name, infoGacha.WarningSingleDetail(infoGacha.ConsumeSingle), () =>
						{
							// The screen is hidden before the draw starts, and the coroutine runs
							// on GameCore so it keeps going while this object is inactive.
							gameObject.SetActive(false);
							GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ExecuteStart(infoGacha.id, gachaCount, infoGacha.type, -1, true));
						}, () =>
						{
						});
					}
					else
					{
						WarningAction.CreateForConfirm(infoGacha.name, infoGacha.WarningSingleDetail(infoGacha.ConsumeSingle), () =>
						{
							gameObject.SetActive(false);
							GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ExecuteStart(infoGacha.id, gachaCount, infoGacha.type, -1, false));
						}, () =>
						{
						});
					}
				}
				else
				{
					// The multi confirmation passes gachaCount, so the new draw repeats the
					// previous count rather than a fixed number.
					WarningAction.CreateForConfirm(infoGacha.name, infoGacha.WarningMultiDetail(infoGacha.ConsumeMulti), () =>
					{
						gameObject.SetActive(false);
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().ExecuteStart(infoGacha.id, gachaCount, infoGacha.type, -1, false));
					}, () =>
					{
					});
				}
				break;
			}
			// Runs right after the dialog is created, before any of its callbacks fire, so the
			// dialog's own buttons can respond.
			GameCore.instance.ActiveClick(true);
		}, 1);

		// When retry is hidden the back button is moved to x = 0, keeping its y and z, so it sits
		// alone in the centre.
		if ((SelectedBtn == SELECTED_BTN.BTN_PAY && infoGacha.ConsumePay != null && !infoGacha.ConsumePay.IsBtnEnabled)
			|| UserModel.myUser.IsTutorial)
		{
			// チュートリアル中もリトライできない
			this.BtnRetry.SetActive(false);
			var p = this.BtnBack.transform.localPosition;
			this.BtnBack.transform.localPosition = new Vector3(0, p.y, p.z);
		}
		else
		{
			this.BtnRetry.SetActive(true);
		}

		// 引いたガチャのアイコン
		infoGacha.ConsumeSingle.ChangeIconSprite (this.BtnRetryIcon);

		// ヘッダの戻るボタン
        onHeaderBacked = End;
    }

    // 全キャラのエフェクトをけす
    public void clearUnitEffect()
    {
        // The default overload returns only active renderers, so glows already switched off are
        // skipped; matching is by the exact object name.
        SpriteRenderer[] list = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer nam in list)
        {
            if (nam.gameObject.name == "flame_efect_00001") nam.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ユニットのリストを画面に入れて弄るだけ
    /// </summary>
    /// <param name="UserUnitIds">All user unit identifiers.</param>
    public void InitUnits(List<int> UserUnitIds)
    {
        // index advances in step with the id list, so the list must not be longer than UnitDolls.
        int index = 0;
        foreach (var ids in UserUnitIds)
        {
            // A slot that already holds a UnitFrame is reloaded with the new id; an empty slot
            // gets a new doll created for it.
            var doll = CustomGameObject.FindChild(UnitDolls[index], "UnitFrame");
            if (doll == null)
            {
                doll = DefaultDollAction.Create(UnitDolls[index], ids);
            }
            else
            {
                doll.GetComponent<DefaultDollAction>().Load(ids);
            }
            DefaultDollAction dda = doll.GetComponent<DefaultDollAction>();

            // レア教師以下の光るエフェクトを無くす処理
            UserUnitModel uum = UserUnitModel.FindId(ids);
            // Rarity 4 or higher gets COLOR_RARE4, rarity 3 gets COLOR_RARE3, and anything lower
            // has its glow switched off; for example rare 2 hides it.
            string Colors = (uum.rare >= 4) ? COLOR_RARE4 : COLOR_RARE3;
            if (uum.rare >= 3)
            {
                Color col;
                col = new Color();

                ColorUtility.TryParseHtmlString(Colors, out col);
                // The first SpriteRenderer under the slot is treated as the glow, both when
                // tinting and when hiding.
                SpriteRenderer light = UnitDolls[index].GetComponentInChildren<SpriteRenderer>();
                light.color = col;
                unitEffectList.Add(light);
            }
            else
            {
                UnitDolls[index].GetComponentInChildren<SpriteRenderer>().gameObject.SetActive(false);
            }
            // Only filled slots are activated; slots past the end of the list keep their previous
            // state.
            UnitDolls[index].SetActive(true);
            // Each doll's button opens the detail of its own unit, because uum is captured per
            // iteration.
            GameView.UpdateButtonAction(dda.ButtonObj, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(uum)), 1);
            index++;
        }
    }

    /// <summary>
    /// アイテムのリストを画面に入れて弄るだけ
    /// </summary>
    /// <param name="Items">Items.</param>
    public void InitItems(List<GameRewardModel> Items)
    {
        // Same slot rule as InitUnits: Items must not be longer than ItemIcons.
        int index = 0;
        foreach (var items in Items)
        {
            ItemIconAction iia = ItemIconAction.Create(ItemIcons[index], items, false);
            ItemIcons[index].SetActive(true);
            iia.SetActionItem();

            // レア以下の光るエフェクトを無くす処理
            string Colors = ((int)items.Item.rare >= 5) ? COLOR_RARE4 : COLOR_RARE3;
            // Items use a higher bar than units: rarity 5 or more gets COLOR_RARE4, 3 or 4 gets
            // COLOR_RARE3, and below 3 the glow is hidden; for example rare 4 is tinted
            // COLOR_RARE3.
            if (items.Item.rare >= 3)
            {
                Color col;
                col = new Color();

                ColorUtility.TryParseHtmlString(Colors, out col);
                SpriteRenderer light = ItemIcons[index].GetComponentInChildren<SpriteRenderer>();
                light.color = col;
                unitEffectList.Add(light);
            }
            else
            {
                ItemIcons[index].GetComponentInChildren<SpriteRenderer>().gameObject.SetActive(false);
            }
            // The detail button is found by child name, and its collider is switched on so the tap
            // can reach it.
            GameObject _BtnDetail = CustomGameObject.FindChild(ItemIcons[index], "ButtonItemIcon");

            _BtnDetail.GetComponent<BoxCollider>().enabled = true;
            GameView.UpdateButtonAction(_BtnDetail, () => ItemDetailConfirmAction.Create(1000, items.Item), 1);
            index++;
        }
    }

	/// <summary>
	/// 戻る系(ボタン戻る、ヘッダ戻る)
	/// </summary>
	private void End()
	{
		// Returns to the gacha top with the UI type saved under PREV_GACHA_UI_TYPE, or 0 when
		// nothing is saved.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().GachaTopUI(UserModel.myUser.GetSaveDataTable<int>("PREV_GACHA_UI_TYPE", 0)));
	}

    //////////
    // Header
    //////////
    override public string GetTitleName()
    {
        return Localization.Get("GachaExecuteResultEx_GachaHeader_Title");
    }

    // 四番目のフッターがある
    public override int GetFooterType()
    {
        // Uses the gacha footer.
        return FooterType.Gacha;
    }
}
