/*
 * Unit top menu screen. On start it clears the selected unit and helper, then creates or refreshes
 * the party status panel under partyPosition. It binds each menu button to a coroutine on its
 * controller. The base StartInit runs only after the panel and buttons are ready. A subscription
 * to party changes keeps the panel current until this object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
// 汎用キャラ選択シーン
public class UnitTopAction : CommonUIAction {

	// ボタン
	[SerializeField]
	private GameObject[] buttons = null;

	/// <summary>
	/// 装備ユニットのポジション
	/// </summary>
	[SerializeField]
	public GameObject partyPosition = null;

	/// 選択されているパーティのステータス
	[SerializeField]
	private UnitPartyStatusAction unitPartyStatus = null;	// パーティの無いように

	/// <summary>
	/// Buttons are addressed by fixed index in the serialized array, so the array needs at least 11
	/// entries in this order; index 3 is not bound here.
	/// </summary>
	private GameObject ComponentButton { get { return buttons[0]; } }
	private GameObject EvolutionButton { get { return buttons[1]; } }
	private GameObject SkillExtendButton { get { return buttons[2]; } }
	private GameObject UnitAllListButton { get { return buttons[4]; } }
	private GameObject UnitSellButton { get { return buttons[5]; } }
	private GameObject UnitBookButton { get { return buttons[6]; } }
	private GameObject EditButton { get { return buttons[7]; } }
	private GameObject LimitOverButton { get { return buttons[8]; } }
	private GameObject PartyEquipButton { get { return buttons[9]; } }
	private GameObject AutoPartyEquipButton { get { return buttons[10]; } }

	// 開始直後の初期化
	protected override void StartInit() {
		// 選択状態を解除
		GameValue.selectUserUnitId = -1;
		HelperUnitModels.Instance.SelectHelper = -1;

		// パーティ
		if (unitPartyStatus == null) {
			// A panel assigned in the scene is only refreshed; a newly created one does its first
			// fill in its own Start.
			unitPartyStatus = UnitPartyStatusAction.Create(partyPosition);
		} else {
			unitPartyStatus.UpdateParty();
		}

		// 画面更新
		UpdateUI();

		base.StartInit();

		// Refreshes the panel on party changes; AddTo ties the subscription to this object's
		// lifetime.
		GameCore.instance.LoadC<PartyController>().OnPartyChange.AsObservable().Subscribe(_ => this.UnitPartyUpdate()).AddTo(this.gameObject);
	}

	/// <summary>
	/// 選択されている(装備)ユニットの更新
	/// </summary>
	public void UnitPartyUpdate() {
		if (unitPartyStatus != null) {
			unitPartyStatus.UpdateParty();
		}
	}

	// UIの表示更新
	public void UpdateUI() {
		// ボタン情報更新
		UpdateButtons();

		// キャンペーン
		string showCampaignDetail = InfoCampaignMultiModels.Instance.GetOpenCampaignDetail(InfoCampaignMultiType.ArenaManualBattle, null).Detail;
		// The campaign label on the component button is shown only when an open manual arena
		// campaign has non-blank detail text; it is never hidden here.
		if(!CustomString.IsNullOrWhiteSpece(showCampaignDetail)) {
			UILabel campaignLabel = CustomGameObject.FindComponent<UILabel>(ComponentButton, "Campaign");
			if(campaignLabel != null) {
				campaignLabel.text = showCampaignDetail;
				campaignLabel.gameObject.SetActive(true);
			}
		}

	}
	
	/// <summary>
	/// ボタン設定.
	/// </summary>
	public void UpdateButtons() {
		// Each coroutine runs on GameCore rather than on this object; the last two bindings use
		// the parameter form and ignore the argument.
		GameView.UpdateButtonAction(ComponentButton, new GameCore.Callback(() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Base()); }));
		GameView.UpdateButtonAction(EvolutionButton, new GameCore.Callback(() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Base()); }));
		GameView.UpdateButtonAction(UnitAllListButton, new GameCore.Callback(() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().List()); }));
		GameView.UpdateButtonAction(UnitSellButton, new GameCore.Callback(() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitSellController>().List()); }));
		GameView.UpdateButtonAction(UnitBookButton, new GameCore.Callback(() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().Top()); }));
		GameView.UpdateButtonAction(EditButton, new GameCore.Callback(() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().Edit()); }));
		GameView.UpdateButtonAction(LimitOverButton, new GameCore.Callback(() => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().BaseLimit()); }));
		GameView.UpdateButtonAction(PartyEquipButton, _ => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().PartyEquipPage()); }, 1);
		GameView.UpdateButtonAction(AutoPartyEquipButton, _ => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().AutoPartyAll()); }, 1);

        //tutorial
        if (UserModel.myUser.tutorialPoint == TutorialType.Unit)
        {
            // During the unit tutorial step, every UpdateButtons call hands the auto-equip button
            // to the tutorial controller.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialUnitPage(AutoPartyEquipButton));
        }
	}

	// 画面名の返却
	public override string GetTitleName() {
		// Header title comes from the localization table.
		return Localization.Get("UnitTop_Header_Title", true);
	}

	// フッタータイプの返却
	public override int GetFooterType() {
		return FooterType.Unit;
	}

}
