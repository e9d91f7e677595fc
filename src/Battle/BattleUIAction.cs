/*
 * Drives the battle screen's UI as a single live MonoBehaviour. It holds serialized view
 * references, advances a battle state machine each frame, and gives states helpers for questions,
 * answer choices, genre buttons, the answer timer, unit buttons and indexed start animations.
 * BattleStart picks the first state and the special-skill callback by battle type. After that,
 * Update hands control to battleProcess, and states call back through Instance. Answer and genre
 * buttons are rebound for each question by clearing their listeners before adding one. The nested
 * QuestionAction keeps the text between InitQuestion and PlayQuestion, so InitQuestion must run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

namespace Battle
{
	/// <summary>
	/// Instance refers to the most recently awakened copy; Awake destroys the GameObject of any
	/// earlier one before replacing it.
	/// </summary>
	public class BattleUIAction : CommonUIAction
	{
		public static BattleUIAction Instance = null;

		[Serializable]
		public class View
		{
			public List<BattleUnitButton> unitButtons;
			public List<BattleAnserButton> anserButtons;
			public List<BattleUnitButton> enemyUnitButtons;
			public BattleAnserTime anserTime;
			public BattleUIGetsAction getsAction;
			public BattleUIScoreAction scoreAction;
			public UISprite bgSprite;
			public GameObject enemyPanel;
			public GameObject enemyPos;
			public GameObject playerPanel;
			public GameObject specialSkillPanel;
			public GameObject tapWaitObj;
			public UILabel panelSkillAtkLabel;
			public UILabel panelSkillDefLabel;
			public UILabel damageRate;

			/// <summary>
			/// Rebuilds the cache from enemyPos's children when the list is empty or any entry
			/// compares equal to null, which Unity reports for destroyed objects. Buttons created
			/// later under enemyPos by GenerateUnitsForEnemies are then found; otherwise the cached
			/// list is returned unchanged.
			/// </summary>
			public List<BattleUnitButton> GetEnemyUnitButtons()
			{
				var isFirst = false;
				if (enemyUnitButtons.IsEmpty())
				{
					isFirst = true;
				}
				else
				{
					foreach (var x in enemyUnitButtons)
					{
						if (x == null)
						{
							isFirst = true;
							break;
						}
					}
				}
				if (isFirst)
				{
					// Cleared first so rebuilt entries are not appended after stale ones.
					enemyUnitButtons.Clear();
					var childs = enemyPos.GetChilds();
					foreach (var o in childs)
					{
						var unit = o.GetComponent<BattleUnitButton>();
						if (unit != null)
						{
							enemyUnitButtons.Add(unit);
						}
					}
				}
				return enemyUnitButtons;
			}
		}

		[SerializeField]
		private ViewAnimation viewAnim = new ViewAnimation();
		[SerializeField]
		private View view;

		[SerializeField]
		private List<EnemySetDatas> enemySetDatas;
		[SerializeField]
		private BattleParamData battleParam;
		[SerializeField]
		private GenreSelectAction genreSelAct = new GenreSelectAction();
		[SerializeField]
		private QuestionAction qustionAct = new QuestionAction();

		private UnityAction<GameSkillModel, GameBattleUnit> onUseSkill;
		private BaseBattleProcess battleProcess = new BaseBattleProcess();

		private UIPanel enemyPanel;

		[Serializable]
		public class BattleAnimationData
		{
			public GameObject anim;
			/// <summary>
			/// Seconds of real time before isEnd turns true; a negative value ends the timer at
			/// once. isEnd starts true, so an entry never played counts as finished.
			/// </summary>
			public float endTime = 1f;
			public bool isEnd = true;
			public Coroutine corPlaying;

			/// <summary>
			/// Uses WaitForSecondsRealtime, so the wait is not scaled by Time.timeScale.
			/// </summary>
			public IEnumerator PlayTimer()
			{
				isEnd = false;
				if (endTime < 0)
				{
					isEnd = true;
					yield break;
				}

				yield return new WaitForSecondsRealtime(endTime);
				isEnd = true;
			}
			/// <summary>
			/// Plays every UIPlayTween on anim forward; a null anim does nothing.
			/// </summary>
			public void PlayStartAnim()
			{
				var obj = anim;
				if (obj != null)
				{
					var tweens = obj.GetComponents<UIPlayTween>();
					foreach (var tween in tweens)
					{
						tween.Play(true);
					}
				}
			}
		}
		[Serializable]
		public class ViewAnimation
		{
			public List<BattleAnimationData> datas = new List<BattleAnimationData>();
		}

		public class SelectAction
		{
			public const int NONE = -1;
			public const int ATTACK = 1;
			public const int SKILL = 2;
			public const int ITEM = 3;
			public const int GUARD = 4;
			/// <summary>
			/// Value 3 here is ITEM, the same number UpdateTargetWindowForEffect tests selAction
			/// against.
			/// </summary>
			public const int KABAU = 5;
			// 力ためる
			public const int CHARGE = 10;
		}

		[Serializable]
		public class EnemySetData
		{
			public bool isStatusTop;
			public Vector3 pos = Vector3.zero;
			public Vector3 scale = Vector3.one;
			public int depth = 5;
		}
		[Serializable]
		public class EnemySetDatas
		{
			public List<EnemySetData> datas;
		}
		[Serializable]
		public class BattleParamData
		{
			public float attackWaitTime = 0.1f;
			public float attackEndWaitTime = 0.5f;
		}

		#region getter setter

		public GameObject GetEnemyPanel()
		{
			return view.enemyPanel;
		}
		public GameObject GetPlayerPanel()
		{
			return this.view.playerPanel;
		}
		public BattleUIGetsAction GetGetsAction()
		{
			return this.view.getsAction;
		}
		public BattleUIScoreAction GetScoreAction()
		{
			return this.view.scoreAction;
		}
		public GameObject GetSpecialSkillPanel()
		{
			return this.view.specialSkillPanel;
		}
		public List<BattleAnserButton> GetAnswerButtonList()
		{
			return this.view.anserButtons;
		}
		public GameObject GetEnemySetPos()
		{
			return this.view.enemyPos;
		}
		public GameObject GetTapWait()
		{
			return view.tapWaitObj;
		}
		public List<EnemySetDatas> GetEnemySetDatas
		{
			get
			{
				return this.enemySetDatas;
			}
		}
		public string NowBattleState
		{
			get
			{
				return this.battleProcess.NowState;
			}
		}
		public BattleParamData BattleParam
		{
			get
			{
				return this.battleParam;
			}
		}
		public GenreSelectAction GenreSelectAct
		{
			get
			{
				return this.genreSelAct;
			}
		}

		#endregion

		#region cycle
		protected override void Awake()
		{
			base.Awake();
			if (Instance != null)
			{
				DestroyImmediate(Instance.gameObject);
			}
			// Any earlier instance is destroyed with DestroyImmediate before this one is stored,
			// so only one instance remains reachable.
			Instance = this;

			//ミッションクリア時の演出
			GameManager.Instance.isEnableMissionClear = false;
		}
		protected override void StartInit()
		{
			// Instance is set again before base.StartInit, so code that reads Instance during base
			// initialization gets this object.
			Instance = this;
			base.StartInit();
			// Falls back to components on this same GameObject when the inspector references are
			// unset. The gets UI is refreshed only if one is found.
			if (this.view.anserTime == null)
			{
				this.view.anserTime = this.GetComponent<BattleAnserTime>();
			}
			if (this.view.getsAction == null)
			{
				this.view.getsAction = this.GetComponent<BattleUIGetsAction>();
			}
			if (this.view.getsAction != null)
			{
				view.getsAction.UpdateGetUI();
			}
		}
		public override void Close()
		{
			// 戻り禁止
		}
		private void Update()
		{
			// Advances the battle state machine once per frame; SetNextState hands states to the
			// same process.
			battleProcess.Update();
		}
		#endregion

		#region bottle
		public void SetNextState(BaseBattleState state)
		{
			battleProcess.SetNextState(state);
		}
		/// <summary>
		/// Looks up an animation slot by index, plays its tweens, and starts its real-time timer.
		/// Callers use fixed ranges: 16 or 20 plus an answer-button index, 31 to 35 for answer
		/// results, and 40 or 44 for panel skills. Any exception, such as an index past the list,
		/// is swallowed. A fresh data object is then returned whose isEnd is already true, so
		/// callers waiting on isEnd continue at once.
		/// </summary>
		public BattleAnimationData PlayStartAnim(int num)
		{
			try
			{
				var data = viewAnim.datas[num];
				data.PlayStartAnim();
				data.corPlaying = StartCoroutine(data.PlayTimer());
				return data;
			}
			catch
			{
			}
			return new BattleAnimationData();
		}
		/// <summary>
		/// Passes the element list to every player unit button; the overload below does the same
		/// with a single element.
		/// </summary>
		public void InitAttackUnit(List<int> elements)
		{
			foreach (var unit in view.unitButtons)
			{
				unit.AttackUnit(elements);
			}
		}
		public void InitAttackUnit(int element)
		{
			foreach (var unit in view.unitButtons)
			{
				unit.AttackUnit(element);
			}
		}

		public List<BattleUnitButton> GetEnemyUnitButtons()
		{
			return view.GetEnemyUnitButtons();
		}

		/// <summary>
		/// Delegates to GenreSelectAction.Setting with this instance.
		/// </summary>
		public void InitGenreButton(Action<GameQuestionModel, int> onPush = null)
		{
			genreSelAct.Setting(this, onPush);
		}
		public void InitQuestion(string text, int genre, float rate = 100, string header = "", QuestionDataModel masterQuestion = null)
		{
			qustionAct.InitQuestion(text, genre, rate, header, masterQuestion);
		}

		/// <summary>
		/// Copies the master choices into a new list before ProcChoices, and resets the answer
		/// timer to TimerMax without starting it. Only min(buttons, choices) buttons are bound.
		/// Example: 4 buttons and 3 choices gives countMax 3, and the fourth button keeps its
		/// previous state. A choice counts as right by string equality with the answer, so
		/// duplicate right strings all count as right.
		/// </summary>
		public void InitAnser(GameQuestionModel qData, Action<BattleAnserButton, List<BattleAnserButton>, int> onPush = null)
		{
			var data = qData.question;
			var choices = new List<string>(data.choises);
			var anser = data.anser;
			SetAnserTimer(GameBattle.TimerMax);
			choices = GameBattle.SystemManager.ProcChoices(choices);

			var countMax = view.anserButtons.Count;
			if (countMax > choices.Count) countMax = choices.Count;
			for (var i = 0; i < countMax; i++)
			{
				var btn = view.anserButtons[i];
				var choice = choices[i];
				var isRight = false;
				if (choice == anser)
				{
					isRight = true;
				}
				btn.Initilaze(choice, isRight, i);
				// NOTE: 何かの拍子でイベントを初期化していないと未定義の動作（多重にイベント追加）をする
				btn.ButtonEvent.RemoveAllListeners();
				// btn is declared inside the loop, so each listener reports its own button along
				// with the full list and countMax.
				btn.ButtonEvent.AddListener(() => { if (onPush != null) { onPush(btn, view.anserButtons, countMax); } });
			}
		}
		public void InitAnserNull()
		{
			// Blanks up to four answer buttons, marks none right and removes their listeners, so
			// taps do nothing.
			List<string> choices = new List<string>() { string.Empty,string.Empty,string.Empty ,string.Empty };
			SetAnserTimer(GameBattle.TimerMax);

			var countMax = view.anserButtons.Count;
			if (countMax > choices.Count) countMax = choices.Count;
			for (var i = 0; i < countMax; i++)
			{
				var btn = view.anserButtons[i];
				var choice = choices[i];
				var isRight = false;
				btn.Initilaze(choice, isRight, i);
				btn.ButtonEvent.RemoveAllListeners();
			}
		}

		/// <summary>
		/// Calls Play with the new maximum and then Stop at once, so the timer is prepared but not
		/// running. PlayAnserTimer later starts it from the current Timer value.
		/// </summary>
		public void SetAnserTimer(float timerMax = 20)
		{
			if (view.anserTime != null)
			{
				view.anserTime.Play(timerMax);
				view.anserTime.Stop();
			}
		}
		public void SetAnserTimerSub(float time)
		{
			if (view.anserTime != null)
			{
				// Subtracts directly from the remaining time with no clamp. Example: 20 with time
				// 5 leaves 15.
				view.anserTime.Timer -= time;
			}
		}

		public void PlayAnserTimer(float timerMax, UnityAction act = null)
		{
			if (view.anserTime != null)
			{
				// Resumes from the current Timer rather than timerMax, so any SetAnserTimerSub
				// reductions carry over.
				view.anserTime.Play(view.anserTime.Timer, timerMax, act);
			}
		}

		public void StopAnserTimer()
		{
			if (view.anserTime != null)
			{
				view.anserTime.Stop();
			}
		}

		public void PlayAnserSelect(GameQuestionModel gameQuestion, bool fastShow = false, Action onTimeUp = null)
		{
			// The time-up callback is wrapped so a null onTimeUp is ignored. The timer starts
			// before the question text is shown.
			PlayAnserTimer(GameBattle.TimerMax, () => { if (onTimeUp != null) { onTimeUp(); } });
			qustionAct.PlayQuestion(fastShow, gameQuestion);
		}

		/// <summary>
		/// 押したアンサーを反映
		/// </summary>
		/// <param name="pushIndex"></param>
		public BattleAnserButton PushAnser(int pushIndex)
		{
			// Plays the right-answer animation (16 plus index) on each button marked right. The
			// wrong animation (20 plus index) plays on the pushed button only when it is not
			// right. Returns the last right button found, or null. Example: pushIndex 2 with the
			// right answer at 0 plays 16 and 22. Null buttons are skipped but still take up an
			// index.
			var num = view.anserButtons.Count;
			BattleAnserButton rightButton = null;
			for (int i = 0; i < num; i++)
			{
				var button = view.anserButtons[i];
				if (button == null)
				{
					continue;
				}
				if (button.IsRight)
				{
					PlayStartAnim(16 + i);
					rightButton = button;
				}
				else if (i == pushIndex)
				{
					// 不正解だったら
					PlayStartAnim(20 + i);
				}
			}
			return rightButton;
		}

		public UISprite BgSprite()
		{
			return view.bgSprite;
		}

		public void UpdateBg(INGUIAtlas atlas)
		{
			// A null atlas leaves the background unchanged.
			if (atlas == null)
			{
				return;
			}
			if (view.bgSprite != null)
			{
				view.bgSprite.atlas = atlas;
				view.bgSprite.spriteName = GameUIDefine.BgSpriteKey();
			}
		}

		protected BattleUnitButton GetBattleUnit(int member)
		{
			// member is a 1-based party slot: member 1 gives index 0, and out-of-range values give
			// null.
			var index = member - 1;
			var unitCount = view.unitButtons.Count;
			if (index >= 0 && index < unitCount)
			{
				return view.unitButtons[index];
			}
			return null;
		}

		public void UpdateUnit(int member)
		{
			// Searches players and the helper by partyMember and hides the button when no unit has
			// that slot.
			var unit = BaseGameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member);
			var unitButton = GetBattleUnit(member);
			if (unit == null)
			{
				unitButton.gameObject.SetActive(false);
			}
			else
			{
				unitButton.gameObject.SetActive(true);
			}
			unitButton.Initilaze(unit);
			// A tap uses the unit's skill slot 1 when it is usable. It goes through onUseSkill,
			// which BattleStart sets, so BattleStart must run before taps arrive. Subscriptions
			// are tied to this GameObject's lifetime through AddTo.
			unitButton.ButtonEvent.AsObservable().Subscribe(_ =>
			{
				var skill = unit.GetBattleSkill(1);
				if (skill != null && skill.IsEnableUsedSkill())
				{
					this.onUseSkill(skill, unit);
					// SE
					SoundManager.Instance.PlaySE(SoundSE.Enforcement, false);
				}
			}).AddTo(gameObject);

			unitButton.ButtonLongEvent.AsObservable().Subscribe(_ =>
			{
				var detailAct = UIUnitSkillDetailAction.Create(905, unit);
				// Routes a skill used from the detail window (created with 905) through this
				// class's onUseSkill, then closes that window.
				detailAct.onUseSkill = (GameSkillModel skill, GameBattleUnit gameUnit) =>
				{
					onUseSkill(skill, gameUnit);
					detailAct.ActionClose();
				};
			}).AddTo(gameObject);
		}

		/// <summary>
		/// 敵の配置生成
		/// </summary>
		/// <param name="type">0.通常 1.ボスラッシュ 2.協力</param>
		public void GenerateUnitsForEnemies(int type = 0)
		{
			// Creates one button per enemy under enemyPos and positions it from the enemy set
			// data. Type 2 uses CreateCoop; type 1 calls SetShowTurn(false).
			var units = BaseGameBattle.GetUnitByEnemies();
			foreach (var x in units)
			{
				BattleUnitButton button = null;
				if (type == 2)
				{
					button = BattleUnitButton.CreateCoop(view.enemyPos, x);
				}
				else
				{
					button = BattleUnitButton.Create(view.enemyPos, x);
				}
				button.Initilaze(x);
				button.SetPositionEnemy(GetEnemySetDatas);
				if (type == 1)
				{
					button.SetShowTurn(false);
				}
			}
		}

		public void Init()
		{
			// Resets the score UI when one is assigned.
			if (view.scoreAction != null)
			{
				view.scoreAction.Init();
			}
		}

		/// <summary>
		/// The parameter order is (to, from). Fades BottomAnchor over 0.16 seconds, then yields
		/// each frame while the tween component stays active and enabled.
		/// </summary>
		public IEnumerator BottomTweeAlpha(float to, float from)
		{
			var tw = TweenAlpha.Begin(BottomAnchor, 0.16f, to);
			tw.from = from;
			while (tw.isActiveAndEnabled)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Type 2 starts the arena states, type 3 the coop states, and any other value the standard
		/// Standby state. Each path sets onUseSkill to enter its own special-attack state when the
		/// skill is usable. Types 3 and the default play the battle-begin voice; only the default
		/// refreshes the gets UI.
		/// </summary>
		public void BattleStart(int type = 0)
		{
			if (type == 2)
			{
				this.onUseSkill = (GameSkillModel skill, GameBattleUnit unit) =>
				{
					if (skill.IsEnableUsedSkill())
					{
						Instance.SetNextState(new BattleStateArenaPlayerSpecialAttack(this, unit, skill));
					}
				};
				this.SetNextState(new BattleStateArenaStart(this));
			}
            else if (type == 3)
			{
				this.onUseSkill = (GameSkillModel skill, GameBattleUnit unit) =>
				{
					if (skill.IsEnableUsedSkill())
					{
						Instance.SetNextState(new BattleStateCoopSpecialAttack(this, unit, skill));
					}
				};
                MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(), MasterUnitVoice.VoiceID.BattleBegin);
                this.SetNextState(new BattleStateCoopStart(this));
            }
			else
			{
				this.onUseSkill = (GameSkillModel skill, GameBattleUnit unit) =>
				{
					if (skill.IsEnableUsedSkill())
					{
						Instance.SetNextState(new BattleStateSpecialAttack(this, unit, skill));
					}
				};
				if (view.getsAction != null)
				{
					view.getsAction.UpdateGetUI();
				}
				MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(), MasterUnitVoice.VoiceID.BattleBegin);
				this.SetNextState(new BattleStateStandby(this, true, true));
			}
		}
		#endregion

		#region select target
		public GameBattleUnit selectUnit
		{
			get
			{
				// Finds the player unit in slot selectPlayer; with the default -1, no unit matches
				// unless one has partyMember -1.
				return BaseGameBattle.UnitManager.UnitList.Find(x => x.IsPlayer && x.partyMember == this.selectPlayer);
			}
		}

		/// <summary>
		/// 選択している味方
		/// </summary>
		protected int selectPlayer = -1;

		/// <summary>
		/// 選択中の敵チーム
		/// </summary>
		public int selectTargetEnemy
		{
			// Works as a toggle: assigning the current value clears it to -1, and any other value
			// selects it. Example: setting 2 twice gives -1, while 2 then 3 gives 3.
			set
			{
				if (selectTarget == value)
				{
					this.selectTarget = -1;
				}
				else
				{
					this.selectTarget = value;
				}
			}
			get
			{
				return this.selectTarget;
			}
		}
		//プレイヤーの対象選択
		public int TargetPlayer
		{
			// Same toggle rule as selectTargetEnemy, applied to targetPlayer.
			set
			{
				if (targetPlayer == value)
				{
					targetPlayer = -1;
				}
				else
				{
					targetPlayer = value;
				}
			}
			get
			{
				return this.targetPlayer;
			}
		}

		protected int selectTarget = -1;
		protected int targetPlayer = -1;

		protected GameBattleUnit selectTargetPlayer
		{
			get
			{
				return BaseGameBattle.UnitManager.UnitList.Find(x => x.IsPlayer && x.partyMember == targetPlayer);
			}
		}

		/// <summary>
		/// Routes a command by target kind. Target 1 sends the enemy selected in selectTargetEnemy.
		/// Target 2 sends the chosen ally, or for heal skills the most hurt ally, and otherwise the
		/// actor itself. Target 5 sends the actor itself. Targets 3, 4, 6, 7, 10, 11 and 12 set a
		/// command with no target id. When selAction is 3 under targets 1 and 2, this method sets
		/// no command.
		/// </summary>
		public void UpdateTargetWindowForEffect(bool isAlive, int target, GameBattleUnit myPlayer, MasterSkillModel masterSkill = null, int selCommandId = -1, int selAction = -1)
		{
			List<GameBattleUnit> targets = null;
			switch (target)
			{
				case 1:
					if (selAction == 3)
					{
						// 全体
						// 蘇生は死んでる奴を対象にする
						targets = isAlive ? BaseGameBattle.GetUnitByAliveEnemies() : BaseGameBattle.GetUnitByDeadEnemies();
					}
					else
					{
						GameBattleUnit selectUnit = null;
						if (myPlayer.IsPlayer)
						{
							// The enemy is looked up only for player-side actors; for others
							// selectUnit stays null and ActionTargetNonNull sends target id -1.
							selectUnit = BaseGameBattle.GetUnitByEnemies().Find(
								x => x.partyMember == selectTargetEnemy
							);
						}
						ActionTargetNonNull(selectUnit, myPlayer, selCommandId, selAction);
						return;
					}
					break;

				case 2:
					if (selAction == 3)
					{
						targets = isAlive ? BaseGameBattle.GetUnitByAlivePlayers() : BaseGameBattle.GetUnitByDeadPlayers();
					}
					else
					{
						var unit = selectTargetPlayer;
						if (unit != null)
						{
							ActionTarget(unit, myPlayer, selCommandId, selAction);
						}
						else
						{
							targets = isAlive ? BaseGameBattle.GetUnitByAlivePlayers() : BaseGameBattle.GetUnitByDeadPlayers();
							GameBattleUnit target2 = null;
							if (masterSkill != null && masterSkill.isHeal)
							{
								// Sorts by ascending current HP, then takes the first unit below
								// its max. Example: allies at 30/100 and 80/80 sort as 30, 80, and
								// the 30 one is chosen. If every ally is at full HP, the actor
								// targets itself.
								targets.Sort((x, y) => x.nowHp - y.nowHp);
								target2 = targets.Find(x => x.hp - x.nowHp > 0);
							}
							if (target2 != null)
							{
								ActionTarget(target2, myPlayer, selCommandId, selAction);
							}
							else
							{
								ActionTarget(myPlayer, myPlayer, selCommandId, selAction);
							}
						}
						return;
					}
					break;

				case 5:
					if (selAction == 3)
					{
					}
					else
					{
						ActionTarget(myPlayer, myPlayer, selCommandId, selAction);
						return;
					}
					break;

				case 3:
				case 4:
				case 6:
				case 7:
				case 10:
				case 11:
                case 12:
					ActionTarget(myPlayer, selCommandId, selAction);
					return;

				default:
					UnityEngine.Debug.Log("ターゲットの設定がおかしい！！");
					break;
			}
			if (targets == null)
			{
				targets = isAlive ? BaseGameBattle.GetUnitByAlivePlayers() : BaseGameBattle.GetUnitByDeadPlayers();
			}
		}

		/// <summary>
		/// Sets the command with target id -1 and selAction passed through unchanged.
		/// </summary>
		protected void ActionTarget(GameBattleUnit myPlayer, int selCommandId, int selAction)
		{
			var unit = myPlayer;
			unit.SetCommand(selAction, -1, selCommandId);
		}

		public void ActionTarget(GameBattleUnit targetUnit, GameBattleUnit myPlayer, int selCommandId, int selAction)
		{
			if (targetUnit == null)
			{
				return;
			}
			var unit = myPlayer;
			// The action code is selAction only when a positive command id is given, otherwise 1
			// (ATTACK). Example: command id 0 with selAction 2 sends 1. This overload returns
			// without a command for a null target, while ActionTargetNonNull sends id -1.
			int code = selCommandId > 0 ? selAction : 1;
			int tId = targetUnit == null ? -1 : targetUnit.id;
			unit.SetCommand(code, tId, selCommandId);
		}

		public void ActionTargetNonNull(GameBattleUnit targetUnit, GameBattleUnit myPlayer, int selCommandId, int selAction)
		{
			var unit = myPlayer;
			int code = selCommandId > 0 ? selAction : 1;
			int tId = targetUnit == null ? -1 : targetUnit.id;
			unit.SetCommand(code, tId, selCommandId);
		}
		#endregion

		#region viewParts

		/// <summary>
		/// Waits a frame at a time until all battle events finish, then, if a gets UI exists, until
		/// its drops end.
		/// </summary>
		public IEnumerator BattleEndCorutine()
		{
			while (BattleEventProcess.isEndAllProcess == false)
			{
				yield return null;
			}
			if (view.getsAction != null)
			{
				while (view.getsAction.IsDropEnd() == false)
				{
					yield return null;
				}
			}
			yield break;
		}

		/// <summary>
		/// 敵リストの透満度設定
		/// </summary>
		/// <param name="alpha"></param>
		public void UpdateAlphaByEnemyPanel(float alpha)
		{
			// The UIPanel is fetched on first use and cached for later calls.
			if(enemyPanel == null)
			{
				enemyPanel = view.enemyPanel.GetComponent<UIPanel>();
			}
			enemyPanel.alpha = alpha;
		}

		/// <summary>
		/// パネルスキル発動アニメーション
		/// </summary>
		public void PlayPanelSkillAnim(MasterPanelSkillModel panelSkill, bool isEnemy)
		{
			// A null skill or EffectType.None shows nothing. Atk labels show 1 + CalcValue and Def
			// labels the raw value. Other effect types skip the labels but still play an
			// animation.
			if (panelSkill == null)
			{
				return;
			}
			if (panelSkill.effectType == MasterPanelSkillModel.EffectType.None)
			{
				return;
			}

			switch (panelSkill.effectType)
			{
				case MasterPanelSkillModel.EffectType.Atk:
					if (view.panelSkillAtkLabel != null)
					{
						view.panelSkillAtkLabel.text = CustomString.Formats(Localization.Get("BattleQuiz_PanelBoost1_Name"), (1 + panelSkill.CalcValue));
					}
					break;

				case MasterPanelSkillModel.EffectType.Def:
					if (view.panelSkillDefLabel != null)
						view.panelSkillDefLabel.text = CustomString.Formats(Localization.Get("BattleQuiz_PanelBoost2_Name"), panelSkill.value);
					break;
			}

			if (isEnemy)
			{
				// The index is taken from the enum's underlying value. Example: a value of 2 plays
				// 45 for the enemy, or 41 for the player below.
				PlayStartAnim(44 + panelSkill.effectType - 1);
			}
			else
			{
				PlayStartAnim(40 + panelSkill.effectType - 1);
			}
		}

		public BattleAnimationData PlayAnswerAnim(bool isRight, int pushNum, bool isAnswerSkill)
		{
			// For a right answer, pushNum 1 picks 31 with an answer skill or 32 without, 2 picks
			// 33, 3 picks 34, and any other value 35. A wrong answer plays 35.
			BattleAnimationData anim = null;
			if (isRight)
			{
				switch (pushNum)
				{
					case 1:
						if (isAnswerSkill)
						{
							anim = PlayStartAnim(31);
						}
						else
						{
							anim = PlayStartAnim(32);
						}
						break;

					case 2:
						anim = PlayStartAnim(33);
						break;

					case 3:
						anim = PlayStartAnim(34);
						break;

					default:
						anim = PlayStartAnim(35);
						break;
				}
			}
			else
			{
				anim = PlayStartAnim(35);
			}
			return anim;
		}
		public BattleAnimationData PlayAnswerAnim(int answerType)
		{
			BattleAnimationData anim = null;
			// answerType 1 to 4 maps to animations 31 to 34; anything else plays 35.
			switch (answerType)
			{
				case 1:
					anim = PlayStartAnim(31);
					break;
				case 2:
					anim = PlayStartAnim(32);
					break;
				case 3:
					anim = PlayStartAnim(33);
					break;
				case 4:
					anim = PlayStartAnim(34);
					break;
				default:
					anim = PlayStartAnim(35);
					break;
			}
			return anim;
		}

		public void SetDamageRate(float rate)
		{
			if (view.damageRate != null)
			{
				// Format "0.0#" keeps one to two decimals: 2 shows "2.0", 1.5 shows "1.5", and
				// 1.234 shows "1.23".
				view.damageRate.text = rate.ToString("0.0#");
			}
		}
		public void SetUnitButtons(bool btn)
		{
			// Null entries are skipped; each remaining button gets the same enabled flag.
			foreach (var unitButton in view.unitButtons)
			{
				if (unitButton != null)
				{
					unitButton.SetButton(btn);
				}
			}
		}
		#endregion

		[Serializable]
		public class GenreSelectAction
		{
			public List<BattleGenreButton> genreButtons;

			/// <summary>
			/// Clears used questions, then refills only buttons whose IsPressed is true; the others
			/// keep their question. A non-null onPush is remembered, so later calls without one,
			/// such as from QuestionChange, still route taps to it.
			/// </summary>
			public void Setting(BattleUIAction ba, Action<GameQuestionModel, int> onPush = null)
			{
				if (ba == null)
				{
					return;
				}

				int index = 0;
				GameBattle.QuestionManager.RemoveUsedQuestion();
				if (onPush != null)
				{
					_prevOnPush = onPush;
				}
				foreach (var genreButton in genreButtons)
				{
					if (genreButton.IsPressed == false)
					{
						index++;
						continue;
					}
					// index counts every button, skipped ones included, so positionNum matches the
					// button's slot. With no question for the slot, the first unselected question
					// is used.
					var question = GameBattle.QuestionManager.QuestionList.Find(x => x.positionNum == index);
					if (question == null)
					{
						question = GameBattle.QuestionManager.GetUnselectedQuestion().GetAt(0);
					}
					genreButton.Initilaze(question, index);
					// NOTE: 何かの拍子でイベントを初期化していないと未定義の動作（多重にイベント追加）をする
					genreButton.ButtonEvent.RemoveAllListeners();
					// Copied to a local because index keeps increasing after the closure is
					// created.
					int anserIndex = index;
					genreButton.ButtonEvent.AddListener(() =>
					{
						if (onPush != null)
						{
							onPush(question, anserIndex);
						}
						else if (_prevOnPush != null)
						{
							// 2.おかわり敵しゅっぎょーう =>生き残った敵に再度のジャンル選択ボタン登録
							_prevOnPush(question, anserIndex);
						}
					});
					index++;
				}
			}

			private Action<GameQuestionModel, int> _prevOnPush;

			public void SetAllElement(List<int> elements)
			{
				foreach (var genreButton in genreButtons)
				{
					genreButton.PlayChangeElement(elements);
				}
			}
			/// <summary>
			/// Only buttons whose position appears in idList are changed.
			/// </summary>
			public void SetAllElement(List<int> elements, List<int> idList)
			{
				for(int i = 0; i < genreButtons.Count; i++)
				{
					if (!idList.Contains(i)) continue;
					genreButtons[i].PlayChangeElement(elements);
				}
			}
			/// <summary>
			/// On each button, replaces the first targetElement with nextElement, unless the button
			/// already has nextElement, which avoids a duplicate. Example: [1,3] with target 1 and
			/// next 2 becomes [2,3]; [1,2] is left alone.
			/// </summary>
			public void ChangeReplaseElement(int targetElement, int nextElement)
			{
				foreach (var genreButton in genreButtons)
				{
					var currentElements = genreButton.GetElement();
					if (currentElements.Contains(nextElement)) continue;

					var sameElementIndex = currentElements.FindIndex(x => x == targetElement);
					if (sameElementIndex < 0) continue;

					currentElements[sameElementIndex] = nextElement;
					genreButton.PlayChangeElement(currentElements);
				}
			}

			/// <summary>
			/// Marks buttons used and plays their change animation, stopping after value buttons.
			/// value is decremented before the check, so 0 or less still changes the first button.
			/// isOnce is shared by all the closures, so Setting runs once, on the first completion
			/// callback, without onPush, and reuses the stored callback.
			/// </summary>
			public void QuestionChange(BattleUIAction ba, int value)
			{
				if (ba == null) return;
				bool isOnce = false;
				foreach (var genreButton in genreButtons)
				{
					genreButton.SetUsed(true);
					value--;
					genreButton.PlayChangeQuestion(
						() =>
						{
							if (!isOnce)
							{
								Setting(ba);
								isOnce = true;
							}
						}
					);
					if (value <= 0)
					{
						break;
					}
				}
			}

			/// <summary>
			/// Same as QuestionChange, but covers every button whose elements contain element, with
			/// no count limit.
			/// </summary>
			public void QuestionChangeElement (BattleUIAction ba, int element)
			{
				if (ba == null) return;
				bool isOnce = false;
				foreach (var genreButton in genreButtons)
				{
					if (!genreButton.GetElement().Contains(element)) continue;
					genreButton.SetUsed(true);
					genreButton.PlayChangeQuestion(
						() =>
						{
							if (!isOnce)
							{
								Setting(ba);
								isOnce = true;
							}
						}
					);
				}
			}

			public void ChangeAllPanelBoost(int id)
			{
				foreach (var genreButton in this.genreButtons)
				{
					genreButton.PlayChangePanelBoost(id);
				}
			}

			/// <summary>
			/// Only buttons whose position appears in idList get the boost.
			/// </summary>
			public void ChangeAllPanelBoost(int id, List<int> idList)
			{
				for (int i = 0; i < genreButtons.Count; i++)
				{
					if (!idList.Contains(i)) continue;
					genreButtons[i].PlayChangePanelBoost(id);
				}
			}

			public void AnswerSub(int num)
			{
				foreach (var genreButton in this.genreButtons)
				{
					genreButton.PlayAnswerSub(num);
				}
			}
		}

		[Serializable]
		public class QuestionAction
		{
			public TypewriterEffect questionTypewriter;
			public UILabel questionLabel;
			public UILabel questionInfoLabel;
			public UILabel questionHeader;
			public UILabel animQuestionHeader;

			/// <summary>
			/// Set by InitQuestion and shown by PlayQuestion; hearing questions blank it.
			/// </summary>
			protected string questionText = string.Empty;
			/// <summary>
			/// -1 means the inspector's typing speed has not been recorded yet; the first
			/// PlayQuestion with a typewriter records it.
			/// </summary>
			protected int defaultTypewriterPerSecond = -1;

			/// <summary>
			/// 最大文字数
			/// </summary>
			protected int MAX_BASE_QUESTION_LENGTH = 10;

			/// <summary>
			/// 問題文セット
			/// </summary>
			public void InitQuestion(string text, int genreType, float rate = 100f, string header = "", QuestionDataModel masterQuestion = null)
			{
				// The label is cleared right away, so the text appears only once PlayQuestion
				// runs. The info label shows the category name and the localized rate.
				questionText = text;
				SetQuestion(string.Empty);

				var categoryName = string.Empty;
				var category = MasterQuestionCategoryModels.Instance.Find(x => x.id == genreType);
				if (category != null)
				{
					categoryName = category.name.RemoveNewLine();
				}
				if (questionInfoLabel != null)
				{
					questionInfoLabel.text = categoryName + " " + CustomString.Formats(Localization.Get("BattleQuiz_Rate_Label"), rate);
				}

				if (questionHeader != null)
				{
					questionHeader.text = header.RemoveNewLine();
				}
				if (animQuestionHeader != null)
				{
					animQuestionHeader.text = header;
				}
			}

			/// <summary>
			/// 問題の表示をする
			/// </summary>
			public void PlayQuestion(bool fastShow = false, GameQuestionModel question = null)
			{
				if (question != null)
				{
					switch (question.question.questionType)
					{
						case GameDefines.QuestionType.FourSelect:
							break;

						case GameDefines.QuestionType.Hearing:
							// For hearing questions, the answer is translated and passed to
							// TTSUtil. The text is then blanked so no question text is shown.
							string anser = question.question.Translate2En(question.question.anser); TTSUtil.SelectAnswer(question.question.sentence, question.question.anser, anser, question.question.masterQuestionTemplateId);
							questionText = string.Empty;
							break;

						default:
							break;
					}
				}

				//問題文が長い時用
				int questionLength = 0;
				if (questionLabel != null)
				{
					questionLabel.text = questionText;
					// printedText is what the label actually displays, so its length is used when
					// a label exists.
					var pTex = questionLabel.printedText;//結果改行分の文字があるので
					questionLength = pTex.Length;
				}
				else
				{
					questionLength = questionText.Length;
				}

				if (questionTypewriter != null)
				{
					if (defaultTypewriterPerSecond < 0)
					{
						//どこにも被ってないから、デフォで入れておく
						defaultTypewriterPerSecond = questionTypewriter.charsPerSecond;
					}

					// fastShow types at 1,000,000 characters per second. Text shorter than 10
					// characters uses the default speed. Longer text scales speed by length/10, so
					// total time stays near that of 10 characters. Example: default 20 and length
					// 35 give rate 3.5 and 70 per second, which takes 0.5 seconds, the same as 10
					// characters at 20.
					if (fastShow)
					{
						questionTypewriter.charsPerSecond = 1000000;
					}
					else if (questionLength < MAX_BASE_QUESTION_LENGTH)
					{
						questionTypewriter.charsPerSecond = defaultTypewriterPerSecond;
					}
					else
					{
						var rate = (float)questionLength / (float)MAX_BASE_QUESTION_LENGTH;
						var flen = defaultTypewriterPerSecond * rate;
						questionTypewriter.charsPerSecond = (int)flen;
					}
					questionTypewriter.enabled = true;
				}

				SetQuestion(questionText);
			}

			/// <summary>
			/// 問題の表示をセットする
			/// </summary>
			protected void SetQuestion(string text)
			{
				// Finish runs before the text changes and ResetToBeginning after it, so typing
				// restarts on the new text.
				if (questionTypewriter != null)
				{
					questionTypewriter.Finish();
				}
				if (questionLabel != null)
				{
					questionLabel.text = text;
				}
				if (questionTypewriter != null)
				{
					questionTypewriter.ResetToBeginning();
				}
			}
		}
	}
}
