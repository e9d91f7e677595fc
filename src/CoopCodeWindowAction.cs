/*
 * Numeric keypad window for typing a room code. Each digit button appends its index to the input,
 * clear empties it, and search passes the text to CoopController.SearchRoom and closes the window.
 * Create builds the window but waits for OnStartAct before running Init and UpdateUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoopCodeWindowAction : CommonWindowAction
	{
		[Serializable]
		public class View
		{
			public List<GameObject> numBtnList;

			public GameObject clearBtn;

			public GameObject searchBtn;

			public UIInput numInput;
		}

		[SerializeField]
		private CoopCodeWindowAction.View view;

		protected override string ButtonTextNG
		{
			get
			{
				return string.Empty;
			}
		}

		public static GameObject Create(int depth)
		{
			GameObject gameObject = GameView.CreateObject("UI/Coop/CoopCodeWindow", GameCore.instance.Main, depth);
			CoopCodeWindowAction coopCodeWindowAction = CustomGameObject.AddComponentSafe<CoopCodeWindowAction>(gameObject);
			coopCodeWindowAction.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
			coopCodeWindowAction.OnStartAct.AddListener(delegate
			{
				coopCodeWindowAction.Init();
				coopCodeWindowAction.UpdateUI();
			});
			coopCodeWindowAction.PlayWindow();
			return gameObject;
		}

		public void UpdateUI()
		{
			for (int i = 0; i < this.view.numBtnList.Count; i++)
			{
				GameObject gameObject = this.view.numBtnList[i];
				// Copies the loop index so each closure keeps its own digit; tapping button 3
				// turns "12" into "123". The digit is the list position, so numBtnList must be
				// ordered from 0 upward.
				int tmp = i;
				GameView.UpdateButtonAction(gameObject, delegate
				{
					string value = this.view.numInput.value;
					this.view.numInput.value = value + tmp.ToString();
				}, 1);
			}
			GameView.UpdateButtonAction(this.view.clearBtn, delegate
			{
				this.view.numInput.value = string.Empty;
			}, 1);
			GameView.UpdateButtonAction(this.view.searchBtn, delegate
			{
				string value = this.view.numInput.value;
				// An empty input does nothing, and the window stays open.
				if (CustomString.IsNullOrEmpty(value))
				{
					return;
				}
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().SearchRoom(value));
				// The search coroutine runs on GameCore, so it keeps running after this window is
				// destroyed.
				UnityEngine.Object.Destroy(base.gameObject);
			}, 1);
		}
	}
