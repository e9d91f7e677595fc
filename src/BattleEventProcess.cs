/*
 * Plays a list of GameBattleEvent objects in order in a coroutine started on GameCore.instance,
 * dispatching each by actionId to waits, effects, sounds or unit updates. Some events spawn child
 * processes that start at once and run alongside the remaining events. After the last event the
 * parent waits for every child to report IsEnd, plays its end process, and then plays the death
 * events it deferred as one more process. Each running coroutine sits in the static
 * activeEventProcessList from start to finish, so isEndAllProcess tells when nothing is playing
 * anywhere.
 */
using System.Collections;
using System.Collections.Generic;
using GameDefines;

public class BattleEventProcess
{
	/// <summary>
	/// 実行中フラグ
	/// </summary>
	private bool isExecute;
	public bool IsExecute { get { return this.isExecute; } }

	/// <summary>
	/// 処理が終了したか
	/// </summary>
	private bool isEnd;
	public bool IsEnd { get { return this.isEnd; } }

	/// <summary>
	/// アクティブなイベントプロセスリスト
	/// </summary>
	public static List<BattleEventProcess> activeEventProcessList = new List<BattleEventProcess>();

	/// <summary>
	/// 処理が終了したか
	/// </summary>
	public static bool isEndAllProcess
	{
		get
		{
			// True when no coroutine is registered, including before any playback has started.
			return (BattleEventProcess.activeEventProcessList.Count == 0);
		}
	}

	/// <summary>
	/// バトルイベントリスト
	/// </summary>
	private List<GameBattleEvent> battleEvents;

	/// <summary>
	/// 収束処理
	/// </summary>
	private GameBattleEvent endProcess;

	/// <summary>
	/// 終了予約
	/// </summary>
	private List<GameBattleEvent> endProcessList = new List<GameBattleEvent>();

	/// <summary>
	/// 子マネージャー
	/// </summary>
	private List<BattleEventProcess> childEvent = new List<BattleEventProcess>();

	/// <summary>
	/// アクティブなイベントプロセスリストを破棄
	/// </summary>
	public static void ClearActiveEventProcess()
	{
		// This only empties the registry; coroutines already running keep going, and their final
		// Remove then finds nothing.
		BattleEventProcess.activeEventProcessList.Clear();
	}

	/// <summary>
	/// アクション再生
	/// </summary>
	public void DebugExecuteBattleEventAction(List<GameBattleEvent> battleEvent)
	{
		// Only copies the events and clears isEnd; no coroutine starts and isExecute is left
		// unchanged.
		if (!this.isExecute && battleEvent != null)
		{
			this.isEnd = false;
			this.battleEvents = new List<GameBattleEvent>(battleEvent);
		}
		else
		{
			this.isEnd = true;
		}
	}

	/// <summary>
	/// アクション再生
	/// </summary>
	public void ExecuteBattleEventAction(List<GameBattleEvent> battleEvent, GameBattleEvent process = null)
	{
		// Stored before the guard below, so it is set even when the call is rejected.
		this.endProcess = process;
		if (!this.isExecute && battleEvent != null)
		{
			this.isExecute = true;
			this.isEnd = false;
			// Playback works on a copy, so later changes to the caller's list do not affect it.
			this.battleEvents = new List<GameBattleEvent>(battleEvent);
			GameCore.instance.StartCoroutine(this.BattleEventAction());
		}
		else
		{
			// A rejected call, made while already running or with a null list, reports IsEnd at
			// once so anything waiting on it does not block; child processes built from a null
			// list finish this way.
			this.isEnd = true;
		}
	}

	/// <summary>
	/// バトルイベントの再生
	/// </summary>
	/// <returns></returns>
	private IEnumerator BattleEventAction()
	{
		// Registered from inside the coroutine, so the entry appears once the coroutine first
		// runs.
		BattleEventProcess.activeEventProcessList.Add(this);

		foreach (var item in this.battleEvents)
		{
			if (this.battleEvents == null)
			{
				continue;
			}

			// Events play strictly in order, and each waits until its ExecuteAction coroutine
			// finishes.
			yield return this.ExecuteAction(item);
		}

		while (true)
		{
			bool isAllEnd = true;

			// Children are polled once per frame; with no children the loop exits at once.
			foreach (var js in this.childEvent)
			{
				if (!js.IsEnd)
				{
					isAllEnd = false;
					break;
				}
			}

			if (isAllEnd)
			{
				break;
			}

			yield return null;
		}

		if (this.endProcess != null)
		{
			yield return this.ExecuteAction(this.endProcess);
		}

		// Death events gathered from DEAD_EVENT run last in a fresh process, and this one waits
		// for that process to end.
		if (!CustomList.IsEmpty(this.endProcessList))
		{
			BattleEventProcess eventProcess = new BattleEventProcess();
			eventProcess.ExecuteBattleEventAction(this.endProcessList);
			while (!eventProcess.IsEnd)
			{
				yield return null;
			}
		}

		// IsEnd turns true only after every child, the end process and the deferred death events
		// are done.
		this.isExecute = false;
		this.isEnd = true;
		BattleEventProcess.activeEventProcessList.Remove(this);
	}

	/// <summary>
	/// アクション再生
	/// </summary>
	public IEnumerator ExecuteAction(GameBattleEvent battleEvent)
	{
		// Null or already used events are skipped without waiting a frame.
		if (battleEvent == null)
		{
			yield break;
		}

		if (battleEvent.isUsed)
		{
			yield break;
		}

		switch (battleEvent.actionId)
		{
			case (int)eEventType.WAIT_UPDATE: // 操作待機
				{
					// Skips one frame, waits for ClickManager to report a release, then skips
					// another frame.
					yield return null;
					while (!ClickManager.Instance.IsRelease)
					{
						yield return null;
					}
					yield return null;
				}
				break;
			case (int)eEventType.WAIT_TIME: // 時間待機
				yield return battleEvent.WaitSecond();
				break;
			case (int)eEventType.WAIT_TIME_REALTIME: // Realtime時間待機
				yield return battleEvent.WaitSecondRealtime();
				break;
			case (int)eEventType.PLAY_EFFECT: // エフェクト再生
				// With the effect option set to 1 or more the effect is not played and no wait
				// happens.
				if (UserModel.myUser.OptionEffectOff < 1)
				{
					BattleEventProcess process = this;
					EffectAction effectAction = battleEvent.PlayEffect(ref process);
					effectAction.gameBattleEvent = battleEvent;
					while (effectAction != null)
					{
						yield return null;
					}
				}
				break;
			case (int)eEventType.UPDATE_CURRENT_UNIT: // ユニット情報を最新に
				battleEvent.UpdateRightNowUnit();
				break;
			case (int)eEventType.PLAY_SE: // サウンド再生
				battleEvent.PlaySE();
				break;
			case (int)eEventType.UPDATE_CURRENT_UNIT_DEAD: // ユニットの死亡状態を最新に
				battleEvent.UpdateRightNowUnitDead();
				break;
			case (int)eEventType.UNIT_BLINK: // ユニットを点滅
				battleEvent.UpdateUnitDamageBlink();
				break;
			case (int)eEventType.UNIT_SHAKE: // ユニットを震わせる
				battleEvent.UpdateUnitDamageShake();
				break;
			case (int)eEventType.PLAY_DAMAGE: // ダメージ表示再生
				battleEvent.PlayDamageEffect();
				break;
			case (int)eEventType.REMOVE_PLAY_ST_EFFECT: // 取得スキルエフェクト消す
				battleEvent.RemoveUnitStEffect();
				break;
			case (int)eEventType.PLAY_ST_EFFECT: // 取得スキルエフェクト再生
				battleEvent.PlayUnitStEffect();
				break;
			case (int)eEventType.PLAY_MESSAGE: // メッセージ再生
				battleEvent.PlayStEffect();
				break;
			case (int)eEventType.RESET_DAMAGE_DEPTH: // ダメージ表示優先度リセット
				DamageAction.depthPri = 0;
				break;
			case (int)eEventType.PLAY_ALL_SHAKE: // 全体を震わせる
				battleEvent.PlayAllShakeEffect();
				break;
			case (int)eEventType.NONE: // なし
				break;
			// Child processes start immediately and play in parallel with the remaining events;
			// the parent waits for them only after its own list is done.
			case (int)eEventType.DAMAGE_EVENT: // ダメージの子イベント追加
				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForDamage();

					if (eventData != null)
					{
						BattleEventProcess mana = new BattleEventProcess();
						mana.ExecuteBattleEventAction(
							eventData);
						this.childEvent.Add(mana);
					}
				}
				break;
			case (int)eEventType.HEAL_EVENT: // 回復の子イベント追加
				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForHeal();
					// The heal-type lists are not checked for null, and a null list just yields a
					// child that ends at once.
					BattleEventProcess mana = new BattleEventProcess();
					mana.ExecuteBattleEventAction(eventData);
					this.childEvent.Add(mana);
				}
				break;
			case (int)eEventType.HEAL_MP_EVENT: // MP回復の子イベント追加
				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForHealMp();
					BattleEventProcess mana = new BattleEventProcess();
					mana.ExecuteBattleEventAction(eventData);
					this.childEvent.Add(mana);
				}
				break;
			case (int)eEventType.REVIVE_EVENT: // 復活の子イベント追加
				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForRevive();
					BattleEventProcess mana = new BattleEventProcess();
					mana.ExecuteBattleEventAction(eventData);
					this.childEvent.Add(mana);
				}
				break;
			case (int)eEventType.DEAD_EVENT: // 死亡の子イベント追加
				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForDead();
					// Death events are not played here but appended to endProcessList, so they
					// play after everything else.
					if (eventData != null)
					{
						this.endProcessList.AddRange(eventData);
					}
				}
				break;
			case (int)eEventType.EXCUTE_EFFECT_EVENT: // ステータス変動の

				// 子イベント追加

				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForExcuteEffect();
					if (eventData != null)
					{
						BattleEventProcess mana = new BattleEventProcess();
						mana.ExecuteBattleEventAction(
							eventData);
						this.childEvent.Add(mana);
					}
				}
				break;
			case (int)eEventType.EXCUTE_EFFECT_ONCE_EVENT: // 一度きりステータス変動の
				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForExcuteEffectOnce();
					if (eventData != null)
					{
						BattleEventProcess mana = new BattleEventProcess();
						mana.ExecuteBattleEventAction(
							eventData);
						this.childEvent.Add(mana);
					}
				}
				break;
			case (int)eEventType.PLAY_EVENT_END: // 各種再生終了（内部的に使う）
				yield return battleEvent.PlayEventsEnd();
				break;
			case (int)eEventType.UPDATE_CURRENT_UNIT_MP: // ユニットのMP状態を最新に
				battleEvent.UpdateRightNowUnitMp();
				break;
			case (int)eEventType.GUTS_EVENT: // 気合のたまかぶり防止の子イベント追加
				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForGuts();
					if (eventData != null)
					{
						BattleEventProcess mana = new BattleEventProcess();
						mana.ExecuteBattleEventAction(eventData);
						this.childEvent.Add(mana);
					}
				}
				break;
			case (int)eEventType.HEAL_GUTS_EVENT: // 気合回復の子イベント追加
				{
					List<GameBattleEvent> eventData =
						battleEvent.ActionForHealGuts();
					BattleEventProcess mana = new BattleEventProcess();
					mana.ExecuteBattleEventAction(eventData);
					this.childEvent.Add(mana);
				}
				break;
			case (int)eEventType.PLAY_EVENT_START: // 各種再生フェードアウト（内部的に使う）
				yield return battleEvent.PlayEventsStart();
				break;
			case (int)eEventType.PLAY_VOICE: // ボイス再生
				battleEvent.PlayVoice();
				break;
			case (int)eEventType.PLAY_DELAY_TURN: // ディレイターン
				battleEvent.PlayDelayTurn();
				break;
		}

		// The same actionId is checked again as an eQuizBattleActionType, so quiz battle actions
		// are handled after the first switch has run.
		switch ((eQuizBattleActionType)battleEvent.actionId)
		{
			case eQuizBattleActionType.PanelElementChange:
				battleEvent.PanelElementChange();
				break;
			case eQuizBattleActionType.QuestionChange:
				battleEvent.QuestionChange();
				break;
			case eQuizBattleActionType.QuestionChangeElement:
				battleEvent.QuestionChangeElement();
				break;
			case eQuizBattleActionType.AnswerSub:
				battleEvent.AnswerSub();
				break;
			case eQuizBattleActionType.PanelBoostChange:
				battleEvent.PanelBoostChange();
				break;
		}
	}

	/// <summary>
	/// 特定のIDのバトルイベント情報を抜き取る
	/// </summary>
	public List<GameBattleEvent> GetBattleEvent(int actionId, GameBattleUnit target)
	{
		// Searches the list copied by the last accepted Execute call; before any such call
		// battleEvents is null.
		List<GameBattleEvent> ret = this.battleEvents.FindAll(x => x.actionId == actionId && x.target == target);
		return ret;
	}
}
