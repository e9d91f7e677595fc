/*
 * Fills a scrollable grid with every stamp found in the stamp atlases and sends the tapped stamp
 * to the coop battle. OpenWindow builds the list only on its first call. Sending runs the
 * controller's SendStamp coroutine as an observable, closes the picker through backObj, and locks
 * the stamp button for three seconds.
 */
using Battle;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class CoopStampSelectWindow : MonoBehaviour
	{
		[SerializeField]
		private UIGrid grid;

		[SerializeField]
		private UIScrollView scrollView;

		[SerializeField]
		private UIButton stampBtn;

		[SerializeField]
		private GameObject backObj;

		private bool isInit;

		private List<GuildStampIconAction> iconList = new List<GuildStampIconAction>();

		public void OpenWindow()
		{
			if (!this.isInit)
			{
				this.UpdateStampList();
			}
			this.isInit = true;
		}

		private void UpdateStampList()
		{
			List<INGUIAtlas> list = new List<INGUIAtlas>();
			int num = MasterStampModel.EmblemAtlasMax();
			for (int i = 1; i <= num; i++)
			{
				INGUIAtlas iNGUIAtlas = MasterStampModel.StampAtlasLoad(i);
				// Atlases load from index 1 upward and loading stops at the first missing one.
				// With a maximum of 5 and atlas 3 absent, only atlases 1 and 2 are used.
				if (iNGUIAtlas == null)
				{
					break;
				}
				list.Add(iNGUIAtlas);
			}
			List<int> list2 = new List<int>();
			using (IEnumerator<INGUIAtlas> enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					INGUIAtlas atlas = enumerator.Current;
					List<UISpriteData> list3 = new List<UISpriteData>(atlas.spriteList);
					using (List<UISpriteData>.Enumerator enumerator2 = list3.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							UISpriteData current = enumerator2.Current;
							// Sprite names must be numeric; they become the stamp ids.
							list2.Add(int.Parse(current.name));
						}
					}
				}
			}
			// Ids are sorted ascending across all atlases, so icons appear in id order rather than
			// atlas order.
			list2.Sort((int x, int y) => x - y);
			GameObject gameObject = this.grid.gameObject;
			foreach (int current2 in list2)
			{
				GuildStampIconAction iconAct = GuildStampIconAction.Create(gameObject);
				// Each icon's atlas is looked up again by its id, not taken from the list built
				// above.
				INGUIAtlas atlas = MasterStampModel.StampAtlas(current2);
				iconAct.SetIcon(current2.ToString(), atlas);
				GameView.UpdateButtonAction(iconAct.gameObject, delegate
				{
					this.OnSelectIcon(iconAct);
				}, 1);
				this.iconList.Add(iconAct);
			}
			this.grid.Reposition();
			this.scrollView.ResetPosition();
		}

		private void OnSelectIcon(GuildStampIconAction act)
		{
			if (act == null)
			{
				return;
			}
			this.OnSend(act);
		}

		private void OnSend(GuildStampIconAction act)
		{
			Observable.FromCoroutineValue<int>(() => GameCore.instance.LoadC<QuizBattleCoopController>().SendStamp(act.id), true).Subscribe(delegate(int type)
			{
				// Only a result of 1 triggers a battle data sync, starting from
				// MaxSyncUserRoomActionId with 2f as the second argument.
				if (type == 1)
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().SyncBattleData(GameBattle.CoopManager.CoopGameBattle.MaxSyncUserRoomActionId, 2f));
				}
			}).AddTo(base.gameObject);
			if (this.backObj != null)
			{
				// Sends a simulated click to backObj so that object's own handler closes the
				// picker.
				UICamera.Notify(this.backObj, "OnClick", null);
			}
			// The button is disabled at once, whatever the send result, and comes back after three
			// seconds. The timer is disposed together with this GameObject.
			this.stampBtn.isEnabled = false;
			Observable.Timer(TimeSpan.FromSeconds(3.0)).Subscribe(delegate
			{
				this.stampBtn.isEnabled = true;
			}).AddTo(base.gameObject);
		}
	}
