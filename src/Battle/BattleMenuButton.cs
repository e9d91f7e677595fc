/*
 * Wires a battle-screen button to open the battle options window, in an arena, coop or normal form
 * chosen by the serialized type. The retire callback starts the matching controller's EndConfirm
 * coroutine on GameCore. Once the window is created, the extra buttonEvent is invoked for every
 * type. In the tutorial the button is hidden after wiring.
 */
using UnityEngine;

namespace Battle
{
	public class BattleMenuButton : MonoBehaviour
	{
		[SerializeField]
		private UIButton button;
		[SerializeField]
		private UnityEngine.Events.UnityEvent buttonEvent;
		/// <summary>
		/// 2 selects arena, 3 selects coop, and any other value selects the normal dungeon window.
		/// </summary>
		[SerializeField]
		private int type;
		
		private void Start()
		{
			if(button == null){
				button = GetComponent<UIButton>();
			}
			if(button != null){
				GameView.UpdateButtonAction(button.gameObject, () => {
					if(type == 2){ // arena
						OptionSettingMenuWindow.CreateBattleArena(GameCore.instance.Main,
							() => {
								// The coroutine runs on GameCore.instance rather than on this
								// component, so its lifetime is not tied to this button's object.
								GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaBattleController>().EndConfirm());
							},
							Localization.Get("OptionSettingMenuBattle_ButtonRetire_Label_Arena"),
							Localization.Get("OptionSettingMenuBattle_Window_Label_Arena"),
							string.Empty,
							string.Empty,
							string.Empty
						);
					}else if(type == 3){ // coop
						OptionSettingMenuWindow.CreateBattleCoop(GameCore.instance.Main,
							() => {
								GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().EndConfirm());
							},
							Localization.Get("OptionSettingMenuBattle_ButtonRetire_Label"),
							Localization.Get("OptionSettingMenuBattle_Window_Label_Coop"),
							string.Empty,
							string.Empty,
							string.Empty
						);
					}else { //normal
						// 現在挑戦しているクエスト
						string dungeonName = string.Empty;
						// Dungeon and world names stay empty when there is no current master
						// dungeon or world.
						string worldName = string.Empty;
						MasterDungeonModel masterDungeon = GameBattle.QuestManager.MasterDungeon;
						if(masterDungeon != null){
							dungeonName = masterDungeon.name;
							MasterWorldModel masterWorld = masterDungeon.MasterWorld;
							if(masterWorld != null){
								worldName = masterWorld.name;
							}
						}
						OptionSettingMenuWindow.CreateBattle(GameCore.instance.Main,
							() => {
								GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().EndConfirm());
							},
							Localization.Get("OptionSettingMenuBattle_ButtonRetire_Label"),
							Localization.Get("OptionSettingMenuBattle_Window_Label"),
							dungeonName,
							worldName,
							CustomString.Formats(Localization.Get("OptionSettingMenuBattle_QuestNameBg_Phase"), BaseGameBattle.displayPhase)
						);
					}
					// This runs after whichever window was created and is read at click time.
					if(buttonEvent != null){
						buttonEvent.Invoke();
					}
				});
			}
			
			// チュートリアルの場合はボタンを非表示にしておく
			if(UserModel.myUser.IsTutorial){
				// This runs after the click wiring, so the handler is still attached if the button
				// is shown again later.
				button.gameObject.SetActive(false);
			}
		}
		
		// 外部からボタンイベントをセット
		public UnityEngine.Events.UnityEvent ButtonEvent {
			get {
				return buttonEvent;
			}
			set {
				buttonEvent = value;
			}
		}
	}
}
