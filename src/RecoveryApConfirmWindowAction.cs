/*
 * Shows a confirmation window for a dungeon when AP is short. The OK button uses the AP recovery
 * item, a second button spends AP stones, and if the player has neither, OK opens the coin shop.
 * Create builds the window and stores the dungeon and type, then runs Init from the window's start
 * event. Init counts the held items and stones, records isTicketNone and isApStoneNone, greys out
 * buttons and fills labels. Detail, ActionOK and ActionApStone then read those two flags to pick
 * their text or action.
 */
using UnityEngine;

public class RecoveryApConfirmWindowAction : CommonWindowAction {

	[SerializeField]	
	private UIButton btnOk2 = null;
	[SerializeField]
	private UILabel btnOk2Label = null;
	[SerializeField]
	private UILabel detail2Label = null;

	private MasterDungeonModel masterDungeon;
	private bool isTicketNone;
	private bool isApStoneNone;

	/// <summary>
	/// Number of AP stones offered, set in Init as the distance between current AP and the
	/// dungeon's AP cost; e.g. nowAp 3 and cost 10 give 7, and nowAp 12 and cost 10 give 2.
	/// </summary>
	private int consumeApStone;

	/// <summary>
	/// Chooses the route in ActionApStone: 1 goes to DungeonConfirm with the dungeon id, and any
	/// other value (default 0) goes to Helper with the whole dungeon.
	/// </summary>
	private int type;

	public static GameObject Create(MasterDungeonModel dungeon,int type = 0){
		GameObject gameObject = GameView.CreateObject("UI/Window/RecoveryAp", GameCore.instance.Main);
		var act = CustomGameObject.AddComponentSafe<RecoveryApConfirmWindowAction>(gameObject);
		act.masterDungeon = dungeon;
		act.type = type;
		// Init is deferred to the start event, so it runs after masterDungeon and type are
		// assigned above.
		act.OnStartAct.AddListener (()=>{
			act.Init();
		});
		act.PlayWindow();
		return gameObject;
	}

	public override void Init(){

		if (btnOk2 != null) {
			GameView.UpdateButtonAction (btnOk2.gameObject, new GameCore.Callback (ActionApStone));
		}


		var apItemCount = GetApItemCount();
		// A count of zero or below marks the recovery item as missing and greys the OK button,
		// though the button still responds.
		if(apItemCount <= 0){
			isTicketNone = true;
			GameView.UpdateColor(ButtonOK, Color.gray);
		}

		consumeApStone = Mathf.Abs(UserModel.myUser.nowAp - masterDungeon.ApNumCalc());
		var apStoneNumCount = UserItemModels.Instance.GetApStoneCount();
		// Fewer stones than consumeApStone marks stones as missing; the stone button is greyed
		// only if it is assigned.
		if(apStoneNumCount < consumeApStone){
			isApStoneNone = true;
			if(btnOk2 != null){
				GameView.UpdateColor ( btnOk2.gameObject, Color.gray);
			}
		}
		if (detail2Label != null) {
			detail2Label.text = detail2;
		}

		if (btnOk2Label != null) {
			btnOk2Label.text = CustomString.Formats (Localization.Get ("RecoveryAp_ButtonOK2_Label"), consumeApStone);
		}

		base.Init ();
		// With neither item nor stones, OK becomes the shop button, and white undoes the grey set
		// above.
		if (isTicketNone && isApStoneNone) {
			ButtonOkLabel.text = Localization.Get ("RecoveryAp_ButtonOK_Label_Shop");
			GameView.UpdateColor(ButtonOK, Color.white);

		}
	}

	protected override string Detail{
		get {
			var result = CustomString.Formats( Localization.Get("RecoveryAp_Window_Detail_1"), UserModel.myUser.nowAp);
			// When only stones are missing, this else branch still describes the item and the
			// stone count.
			if(isApStoneNone && isTicketNone){
				result += Localization.Get("RecoveryAp_Window_Detail_2");
			}else{
				var name = GetApItemName();
				result += CustomString.Formats( Localization.Get("RecoveryAp_Window_Detail_3"),name, consumeApStone);
			}
			return result;
		}
	}

	protected string detail2{
		get {
			var count = GetApItemCount();
			var name = GetApItemName();
			var result = CustomString.Formats(Localization.Get("RecoveryAp_Window_Detail2"),name, count, UserItemModels.Instance.GetApStoneCount() );
			return result;
		}
	}

	protected override string ButtonTextOK {
		get{ 
			return CustomString.Formats( Localization.Get ( "RecoveryAp_ButtonOK_Label"), GetApItemName());
		}
	}

	protected override string ButtonTextNG {
		get{ 
			return string.Empty;
		}
	}

	public override void ActionOK(){
		// Both missing opens the coin shop and closes; only the item missing returns with the
		// window left open; otherwise the recovery item is used, even if stones are short.
		if (isTicketNone && isApStoneNone) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<CoinShopController> ().LoadAndList ());
			Destroy (gameObject);
			return;
		}else if(isTicketNone){
			return;
		}
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ItemController> ().ItemUsed (MasterDefineModel.GetApRecoveryItemId ()));
		Destroy (gameObject);
	}

	public override void ActionNG(){
		base.ActionNG ();
	}


	public int GetApItemCount(){
		return UserItemModels.Instance.GetItemsCount (MasterDefineModel.GetApRecoveryItemId ());
	}

	private string GetApItemName(){
		MasterItemModel mItem = MasterItemModel.FindId (MasterDefineModel.GetApRecoveryItemId ());
		// "AP" is the fallback label when the master item for the recovery id is not found.
		var name = "AP";
		if (mItem != null) {
			name = mItem.name;
		}
		return name;
	}

	public void ActionApStone(){
		// When stones are short the press is ignored and the window stays open.
		if (isApStoneNone) {
			return;
		}
		if(type == 1){
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().DungeonConfirm (masterDungeon.id));
			Destroy (gameObject);
		}else{
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().Helper (masterDungeon));
			Destroy (gameObject);
		}
		return;
	}
}
