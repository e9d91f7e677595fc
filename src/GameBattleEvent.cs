/// <summary>
/// Builds, queues and runs the steps of battle presentation, one plain object per step. Static
/// Event* factories each build an instance carrying an actionId and only the fields that step
/// reads, and the matching Add* wrappers append it to the shared GameBattle.battleEvents list in
/// call order. Instance methods then run one step: waits, sounds, voices, effects, HP/MP and death
/// updates on the unit's BattleUnitButton, and panel or question changes in the battle UI. The
/// Action* methods do not draw anything; they expand a high-level event into a list of smaller
/// events, and some also apply game state first, such as HP damage, death turn or status-effect
/// rolls. Several fields are reused with different meanings depending on which factory built the
/// instance.
/// </summary>
public class GameBattleEvent
{
	/// <summary>
	/// Set by each factory to tag the kind of step. It stays -1 only for an instance built directly
	/// rather than through a factory.
	/// </summary>
	public int actionId = -1;
	
	public UnityEngine.WaitForSeconds WaitSecond()
	{
		// A new yield instruction is built on each call, using time as the wait in scaled seconds.
		// The Realtime variant below ignores the time scale.
		return new UnityEngine.WaitForSeconds(this.time);
	}

	public UnityEngine.WaitForSecondsRealtime WaitSecondRealtime()
	{
		return new UnityEngine.WaitForSecondsRealtime(this.time);
	}

	public void PlaySE()
	{
		SoundManager.Instance.PlaySE(this.index, false);
	}

	public void UpdateUnitDamageBlink()
	{
		this.bua.UpdateDamageBlink(this.isBlink);
	}

	public void UpdateUnitDamageShake()
	{
		// Here position is the horizontal offset for the shake, set by EventUpdateUnitDamageShake.
		// It is not a shake amount as in PlayAllShakeEffect.
		this.bua.UpdatePosX(this.position);
	}

	/// <summary>
	/// The process is passed by ref into the effect, so the effect can refer to the caller's
	/// variable rather than to a copy. The coroutine runs on GameCore.instance because this class
	/// is not a MonoBehaviour and cannot start one itself. The returned action lets the caller
	/// track the effect while it plays.
	/// </summary>
	public EffectAction PlayEffect(ref BattleEventProcess process)
	{
		EffectAction effectAction = EffectAction.Create(this.index).GetComponent<EffectAction>();
		effectAction.AddUnits(this.targets);
		effectAction.AddAttacker(this.attacker);
		effectAction.AddEventProcess(ref process);
		GameCore.instance.StartCoroutine(effectAction.Execute());
		return effectAction;
	}

	/// <summary>
	/// Shows the damage or heal number on the unit's button and, for plain hits, changes the
	/// displayed HP, plays the hurt voice and adds challenge score. It returns at once when no
	/// button reference was captured.
	/// </summary>
	public void PlayDamageEffect()
	{
		if (this.bua == null)
		{
			return;
		}
		DamageAction damageAction = DamageAction.Create(this.bua.gameObject);
		damageAction.Setting(this.damage, this.eventType, this.bua.IsPlayer());
		damageAction.Play();
		// Bit 16 is the MP-heal display set by ActionForHealMp. For MP heals the HP bar is never
		// touched.
		if (!CustomInt.IsOnBit(this.eventType, 16))
		{
			// Mask 40 is 8 (heal) plus 32 (guts heal), the two flags that ActionForHeal and
			// ActionForHealGuts pass. Those add to HP, while every other kind subtracts.
			if (CustomInt.IsOnBit(this.eventType, 40))
			{
				this.bua.AddSetHp(this.damage);
			}
			else
			{
				this.bua.AddSetHp(-this.damage);
				if (this.target != null)
				{
					// Voice 14 is played for the hit unit's master id, and only on the damage
					// path, not on heals.
					MasterUnitVoiceModels.Instance.PlayVoice(this.target.masterUnitId, 14);
				}
			}
		}
		// The tween and the score only apply to ordinary damage. The three heal kinds, 8, 16 and
		// 32, are all excluded.
		if (!CustomInt.IsOnBit(this.eventType, 16) && !CustomInt.IsOnBit(this.eventType, 8) && !CustomInt.IsOnBit(this.eventType, 32))
		{
			if (this.bua.damageData != null && this.damage > 0)
			{
				this.bua.damageData.PlayTween();
			}
			// Score needs a positive amount and an enemy target. Zero damage, such as a miss shown
			// as 0, earns nothing.
			if (this.damage > 0 && this.target.IsEnemy)
			{
				GameBattle.AddScore(GameBattle.ChallengeManager.GetScoreDamage(this.damage), true);
				// Bit 2 is the weak flag set by the bool overload of EventActionForDamage. A weak
				// hit earns the bonus on top of the base damage score, and it shows a popup such
				// as "+120" after the challenge name.
				if (CustomInt.IsOnBit(this.eventType, 2))
				{
					int scoreWeakDamage = GameBattle.ChallengeManager.GetScoreWeakDamage(this.damage);
					if (scoreWeakDamage > 0)
					{
						GameBattle.AddScore(scoreWeakDamage, true);
						GameBattle.PlayScorePlus(GameWord.GetChallengeName(2) + CustomString.Formats("+{0}", new object[]
						{
							scoreWeakDamage
						}));
					}
				}
			}
		}
	}

	public void PlayStEffect()
	{
		if (this.bua == null)
		{
			return;
		}
		StEffectAction.Create(this.bua.gameObject, this.text);
	}

	public void PlayUnitStEffect()
	{
		GameBattleEffect.PlayUnitStEffect(this.target, this.effectStatus, true);
	}

	public void RemoveUnitStEffect()
	{
		GameBattleEffect.RemoveUnitStEffect(this.target, this.battleEffect, this.isDead);
	}

	public ShakePositionOnce PlayAllShakeEffect()
	{
		Battle.BattleUIAction instance = Battle.BattleUIAction.Instance;
		if (instance == null)
		{
			return null;
		}
		ShakePositionOnce shakePositionOnce = CustomGameObject.AddComponentSafe<ShakePositionOnce>(instance.gameObject);
		shakePositionOnce.ShakeAmount = this.position;
		shakePositionOnce.PlayShake(this.time);
		return shakePositionOnce;
	}

	/// <summary>
	/// With no target, the hp and mp captured when the event was built are shown. With a target,
	/// the unit's live values are read instead. EventUpdateRightNowUnit sets no target, so its
	/// events show the values as they were when queued.
	/// </summary>
	public void UpdateRightNowUnit()
	{
		if (this.bua == null)
		{
			return;
		}
		if (this.target == null)
		{
			this.bua.UpdateRightNowUnit(this.hp, this.mp);
		}
		else
		{
			this.bua.UpdateRightNowUnit(this.target.nowHp, this.target.nowMp);
		}
	}

	public void UpdateUnitSkills()
	{
		// When no target is set, isEnemy decides the side. Skills are only refreshed for the
		// non-enemy side.
		bool flag = (this.target == null) ? this.isEnemy : this.target.IsEnemy;
		if (!flag)
		{
			if (this.bua == null)
			{
				return;
			}
			this.bua.UpdateSkills();
		}
	}

	public void UpdateRightNowUnitMp()
	{
		if (this.bua == null)
		{
			return;
		}
		if (this.target == null)
		{
			this.bua.UpdateRightNowUnitMp(this.mp);
		}
		else
		{
			this.bua.UpdateRightNowUnitMp(this.target.nowMp);
		}
	}

	public void UpdateRightNowUnitDead()
	{
		if (this.bua == null)
		{
			return;
		}
		// Only calls the button when the captured flag is false, and it passes that false value
		// on.
		if (!this.isDead)
		{
			this.bua.UpdateDeadUnit(this.isDead, false);
		}
	}

	public void PlayVoice()
	{
		MasterUnitVoiceModels.Instance.PlayVoice(this.index, this.value);
	}

	/// <summary>
	/// Expands a damage event into its display steps. It marks this event as used before building
	/// the list.
	/// </summary>
	public System.Collections.Generic.List<GameBattleEvent> ActionForDamage()
	{
		this.isUsed = true;
		System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
		bool flag = this.damage > 0;
		// Damage of zero or less produces only the number display, with no sound and no death
		// follow-up.
		if (!flag)
		{
			list.Add(GameBattleEvent.EventPlayDamageEffect(this.target, this.damage, this.eventType));
			return list;
		}
		// Order matters here: the sound comes first, then the number display that changes HP, then
		// the death handling.
		list.Add(GameBattleEvent.EventPlaySE(70));
		list.Add(GameBattleEvent.EventPlayDamageEffect(this.target, this.damage, this.eventType));
		// Death handling is queued only when the event was created with isDead set and
		// GameBattle.isDebugEffect is off.
		if (this.isDead && flag && !GameBattle.isDebugEffect)
		{
			list.Add(GameBattleEvent.EventActionForDead(this.target, this.attacker));
		}
		return list;
	}

	/// <summary>
	/// Returns null rather than an empty list when the target is not dead, so callers must handle
	/// null.
	/// </summary>
	public System.Collections.Generic.List<GameBattleEvent> ActionForDead()
	{
		if (this.target.IsDead)
		{
			System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
			list.Add(GameBattleEvent.EventUpdateRightNowUnitDead(this.target));
			// Records the current total turn as the turn of death. Note that this changes game
			// state during expansion, not during playback.
			this.target.deadTurn = BaseGameBattle.totalTurn;
			// Passing no effect with isDead true asks RemoveUnitStEffect to clear the unit's
			// status effects for death.
			list.Add(GameBattleEvent.EventRemovePlayUnitStEffect(this.target, null, true));
			list.Add(GameBattleEvent.EventUpdateRightNowUnit(this.target));
			return list;
		}
		return null;
	}

	public System.Collections.Generic.List<GameBattleEvent> ActionForHeal()
	{
		System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
		list.Add(GameBattleEvent.EventPlayDamageEffect(this.target, this.damage, 8));
		return list;
	}

	/// <summary>
	/// MP is refreshed before the number appears. Flag 16 then keeps PlayDamageEffect from touching
	/// HP or score.
	/// </summary>
	public System.Collections.Generic.List<GameBattleEvent> ActionForHealMp()
	{
		System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
		list.Add(GameBattleEvent.EventUpdateRightNowUnitMp(this.target));
		list.Add(GameBattleEvent.EventPlayDamageEffect(this.target, this.damage, 16));
		return list;
	}

	public System.Collections.Generic.List<GameBattleEvent> ActionForRevive()
	{
		System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
		list.Add(GameBattleEvent.EventUpdateRightNowUnit(this.target));
		list.Add(GameBattleEvent.EventUpdateRightNowUnitDead(this.target));
		return list;
	}

	public System.Collections.Generic.List<GameBattleEvent> ActionForHealGuts()
	{
		System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
		list.Add(GameBattleEvent.EventPlayDamageEffect(this.target, this.damage, 32));
		return list;
	}

	/// <summary>
	/// Applies one status effect from the attacker to the target and returns the follow-up events.
	/// Here time holds the hit rate set by EventActionForExcuteEffect, not a wait. Some branches
	/// return null, for example when the unit involved is already dead or the effect id is not
	/// mapped, so callers must handle null as well as an empty list.
	/// </summary>
	public System.Collections.Generic.List<GameBattleEvent> ActionForExcuteEffect()
	{
		System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
		GameBattleUnit a = this.attacker;
		MasterEffectStatusModel effectStatus = this.effectStatus;
		float num = this.time;
		int effect = effectStatus.effect;
		int type = effectStatus.type;
		int value = effectStatus.value;
		// The chance is rounded up. For example, hit 80 with a rate of 0.5 gives CeilToInt(40) =
		// 40.
		int num2 = UnityEngine.Mathf.CeilToInt(effectStatus.hit * num);
		// Unit status types skip the hit roll entirely and just queue the target's effect display.
		if (GameBattleEffect.IsUnitStatusType(type))
		{
			this.target.SetShowEffect(list);
			// Type 3 with effect 14 deals damage equal to the target's hp field, then queues death
			// handling.
			if (type == 3 && effect == 14)
			{
				this.target.ExecuteDamageHp(this.target.hp, this.attacker, true);
				list.Add(GameBattleEvent.EventActionForDead(this.target, a));
			}
			return list;
		}
		int passiveValue = this.target.GetPassiveValue(effect);
		// The target's passive value for this effect lowers the chance by that percentage. For
		// example, 40 with a passive of 25 gives FloorToInt(40 * 75 / 100f) = 30.
		num2 = UnityEngine.Mathf.FloorToInt((float)(num2 * (100 - passiveValue) / 100f));
		// A failed roll returns an empty list, not null.
		if (!GameBattleCal.RandHit(num2, a))
		{
			return list;
		}
		// Types other than 6, 7, 10, 11, 13 and 14 pass the roll and add nothing.
		if (type == 6)
		{
			list.Add(GameBattleEvent.EventActionForRevive(this.target));
		}
		else if (type == 7)
		{
			if (a.IsDead)
			{
				return null;
			}
			// The amount is a percentage of this event's damage, rounded down. For example, damage
			// 250 with value 20 gives 50, which is dealt to the attacker.
			int num3 = UnityEngine.Mathf.FloorToInt((float)this.damage * ((float)effectStatus.value / 100f));
			a.ExecuteDamageHp(num3, this.attacker, true);
			list.Add(GameBattleEvent.EventActionForDamage(a, this.attacker, num3, false, false, false, false, 1, a.IsDead, 0, null));
		}
		else if (type == 10)
		{
			if (a.IsDead)
			{
				return null;
			}
			int num4 = UnityEngine.Mathf.FloorToInt((float)this.damage * ((float)effectStatus.value / 100f));
			// A negative amount passed to ExecuteDamageHp restores the attacker's HP by num4, and
			// that amount is then shown as a heal.
			a.ExecuteDamageHp(-1 * num4, this.attacker, true);
			list.Add(GameBattleEvent.EventActionForHeal(a, num4));
		}
		else if (type == 11)
		{
			if (this.target.IsDead)
			{
				return null;
			}
			int beforeAttackType = 0;
			int num5 = value;
			int num6 = 0;
			// Effects 156 to 161 use attack type 1 and effects 162 to 167 use attack type 2.
			// Within each run, num6 counts from 1 to 6. num6 goes to DamageLate and becomes the
			// element of the damage event.
			if (effect == 156)
			{
				beforeAttackType = 1;
				num6 = 1;
			}
			else if (effect == 157)
			{
				beforeAttackType = 1;
				num6 = 2;
			}
			else if (effect == 158)
			{
				beforeAttackType = 1;
				num6 = 3;
			}
			else if (effect == 159)
			{
				beforeAttackType = 1;
				num6 = 4;
			}
			else if (effect == 160)
			{
				beforeAttackType = 1;
				num6 = 5;
			}
			else if (effect == 161)
			{
				beforeAttackType = 1;
				num6 = 6;
			}
			else if (effect == 162)
			{
				beforeAttackType = 2;
				num6 = 1;
			}
			else if (effect == 163)
			{
				beforeAttackType = 2;
				num6 = 2;
			}
			else if (effect == 164)
			{
				beforeAttackType = 2;
				num6 = 3;
			}
			else if (effect == 165)
			{
				beforeAttackType = 2;
				num6 = 4;
			}
			else if (effect == 166)
			{
				beforeAttackType = 2;
				num6 = 5;
			}
			else if (effect == 167)
			{
				beforeAttackType = 2;
				num6 = 6;
			}
			// Any type-11 effect outside 156 to 167 leaves num6 at 0 and yields null.
			if (num6 == 0)
			{
				return null;
			}
			// The damage is computed in three passes, each taking the previous result: base damage
			// using value as the power, then the rate adjustment, then the element-based
			// adjustment. The result overwrites this event's damage field.
			this.damage = GameBattleCal.Damage(a, this.target, num5, null, false, beforeAttackType, false, false);
			this.damage = GameBattleCal.DamageRate(a, this.target, this.damage);
			this.damage = GameBattleCal.DamageLate(a, this.target, this.damage, num6);
			this.target.ExecuteDamageHp(this.damage, this.attacker, true);
			list.Add(GameBattleEvent.EventActionForDamage(this.target, this.attacker, this.damage, false, false, false, false, num6, this.target.IsDead, 0, null));
		}
		else if (type == 13)
		{
			if (this.target.IsDead)
			{
				return null;
			}
			if (effect == 251)
			{
				// Integer division comes before the float cast. For example, nowHp 900 with value
				// 10 gives 90.
				this.damage = UnityEngine.Mathf.FloorToInt((float)(this.target.nowHp * value / 100));
				// The result is capped at value times the RATE_DAMAGE_COEFFICIENT setting. With a
				// coefficient of 5 and value 10, the 90 above would become 50.
				if (this.damage > value * MasterDefineModel.GetValueToInt("RATE_DAMAGE_COEFFICIENT", -1))
				{
					this.damage = value * MasterDefineModel.GetValueToInt("RATE_DAMAGE_COEFFICIENT", -1);
				}
				// At least 1 damage is always dealt, even when the target's HP is very low.
				this.damage = ((this.damage >= 1) ? this.damage : 1);
			}
			// Other type-13 effects deal this event's incoming damage unchanged.
			this.target.ExecuteDamageHp(this.damage, this.attacker, true);
			list.Add(GameBattleEvent.EventActionForDamage(this.target, this.attacker, this.damage, false, false, false, false, 1, this.target.IsDead, 0, null));
		}
		else if (type == 14)
		{
			if (this.target.IsDead)
			{
				return null;
			}
			if (effect == 288)
			{
				// Effect 288 pushes the target's next action back by value turns. Other type-14
				// effects add nothing.
				list.Add(GameBattleEvent.EventActionPlayDelayTurn(this.target, value));
			}
		}
		return list;
	}

	/// <summary>
	/// Handles one-shot effects that change the answer panels or questions. Each branch only acts
	/// when the attacker is a player unit, and no hit roll is made. Unmatched types or effects
	/// return an empty list.
	/// </summary>
	public System.Collections.Generic.List<GameBattleEvent> ActionForExcuteEffectOnce()
	{
		System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
		MasterEffectStatusModel effectStatus = this.effectStatus;
		int effect = effectStatus.effect;
		int type = effectStatus.type;
		int value = effectStatus.value;
		if (type == 101)
		{
			if (this.attacker.IsPlayer)
			{
				if (effect == 1001)
				{
					// Effect 1001 changes panels of the element given by passiveTarget across all
					// 4 panels. 1002 uses element 1 across all 4, and 1003 uses element 1 with
					// passiveTarget as the panel count.
					list.Add(GameBattleEvent.EventPanelElementChange(this.attacker, effectStatus.passiveTarget, value, 4));
				}
				else if (effect == 1002)
				{
					list.Add(GameBattleEvent.EventPanelElementChange(this.attacker, 1, value, 4));
				}
				else if (effect == 1003)
				{
					list.Add(GameBattleEvent.EventPanelElementChange(this.attacker, 1, value, effectStatus.passiveTarget));
				}
			}
		}
		else if (type == 102)
		{
			if (this.attacker.IsPlayer)
			{
				if (effect == 1011)
				{
					list.Add(GameBattleEvent.EventQuestionChange(this.attacker, value));
				}
				else if (effect == 1012)
				{
					list.Add(GameBattleEvent.EventQuestionChangeElement(this.attacker, value));
				}
			}
		}
		else if (type == 103)
		{
			if (this.attacker.IsPlayer && effect == 1021)
			{
				list.Add(GameBattleEvent.EventAnswerSub(this.attacker, value));
			}
		}
		else if (type == 104 && this.attacker.IsPlayer)
		{
			if (effect == 1031)
			{
				list.Add(GameBattleEvent.EventPanelBoostChange(this.attacker, value, 4));
			}
			else if (effect == 1032)
			{
				// For effect 1032, passiveTarget limits the boost to that many leading panels,
				// while 1031 boosts all 4.
				list.Add(GameBattleEvent.EventPanelBoostChange(this.attacker, value, effectStatus.passiveTarget));
			}
		}
		return list;
	}

	public System.Collections.Generic.List<GameBattleEvent> ActionForGuts()
	{
		System.Collections.Generic.List<GameBattleEvent> list = new System.Collections.Generic.List<GameBattleEvent>();
		list.Add(GameBattleEvent.EventActionForHealGuts(this.target, this.damage));
		return list;
	}

	/// <summary>
	/// This coroutine runs the attack start on the unit's button, then waits in real time for as
	/// long as the attack tween reports for animation index. It ends at once when there is no
	/// button.
	/// </summary>
	public System.Collections.IEnumerator PlayEventsStart()
	{
		if (this.bua == null)
		{
			yield break;
		}
		this.bua.AttackCommandStartProcess();
		float waitTime = this.bua.PlayAttackTween(this.index);
		yield return new UnityEngine.WaitForSecondsRealtime(waitTime);
		yield break;
	}

	public System.Collections.IEnumerator PlayEventsEnd()
	{
		yield return null;
	}

	/// <summary>
	/// Does nothing while no BattleUIAction instance exists. For element 1, value is a bit set of
	/// elements that is converted into a list and applied across the panels. Any other element is
	/// replaced by value.
	/// </summary>
	public void PanelElementChange()
	{
		Battle.BattleUIAction instance = Battle.BattleUIAction.Instance;
		if (instance != null)
		{
			if (this.element == 1)
			{
				// A count of 4 applies to every panel. A smaller count covers the first panels
				// only; for example, index 2 builds the slot list [0, 1].
				if (this.index == 4)
				{
					System.Collections.Generic.List<int> list = GameDefines.ElemetBitType.ToElementList(this.value);
					instance.GenreSelectAct.SetAllElement(list);
				}
				else
				{
					System.Collections.Generic.List<int> list2 = GameDefines.ElemetBitType.ToElementList(this.value);
					System.Collections.Generic.List<int> list3 = new System.Collections.Generic.List<int>();
					for (int i = 0; i < this.index; i++)
					{
						list3.Add(i);
					}
					instance.GenreSelectAct.SetAllElement(list2, list3);
				}
			}
			else
			{
				instance.GenreSelectAct.ChangeReplaseElement(this.element, this.value);
			}
		}
	}

	public void QuestionChange()
	{
		Battle.BattleUIAction instance = Battle.BattleUIAction.Instance;
		if (instance != null)
		{
			instance.GenreSelectAct.QuestionChange(instance, this.value);
		}
	}

	public void QuestionChangeElement()
	{
		Battle.BattleUIAction instance = Battle.BattleUIAction.Instance;
		if (instance != null)
		{
			instance.GenreSelectAct.QuestionChangeElement(instance, this.value);
		}
	}

	public void AnswerSub()
	{
		// The player's answerSubNum is stored even when no UI instance is present, so the game
		// state still changes without a screen.
		GameBattle.SystemManager.PlayerGameBattleData.answerSubNum = this.value;
		Battle.BattleUIAction instance = Battle.BattleUIAction.Instance;
		if (instance != null)
		{
			instance.GenreSelectAct.AnswerSub(this.value);
		}
	}

	public void PanelBoostChange()
	{
		Battle.BattleUIAction instance = Battle.BattleUIAction.Instance;
		if (instance != null)
		{
			// As in PanelElementChange, 4 means all panels and a smaller count means that many
			// leading panel slots starting at 0.
			if (this.index == 4)
			{
				instance.GenreSelectAct.ChangeAllPanelBoost(this.value);
			}
			else
			{
				System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
				for (int i = 0; i < this.index; i++)
				{
					list.Add(i);
				}
				instance.GenreSelectAct.ChangeAllPanelBoost(this.value, list);
			}
		}
	}

	public void PlayDelayTurn()
	{
		if (this.target != null)
		{
			// The delay is added to the target's waitTurn even without a button. The next-turn
			// display and the text popup only appear when a reference exists.
			this.target.waitTurn += this.value;
			if (this.bua != null)
			{
				this.bua.SetNextAttackTurn();
				StEffectAction.Create(this.bua.gameObject, this.text);
			}
		}
	}

	/// <summary>
	/// Popup text for the status and delay-turn displays. It stays empty unless a factory sets it.
	/// </summary>
	private string text = string.Empty;

	public GameBattleUnit attacker;

	public GameBattleUnit target;

	private MasterEffectStatusModel effectStatus;

	/// <summary>
	/// Set only through EventActionForDamage and carried along with the damage event.
	/// </summary>
	public GameBattleEvent effectEvent;

	private GameBattleEffectModel battleEffect;

	/// <summary>
	/// Reused by kind: seconds for waits, duration for the screen shake, and hit rate for
	/// ActionForExcuteEffect.
	/// </summary>
	private float time;

	public int damage;

	/// <summary>
	/// Set from EventActionForDamage and left at -1 by other factories.
	/// </summary>
	public int count = -1;

	/// <summary>
	/// Bit flags for how damage is shown. The bool overload sets 1 critical, 2 weak, 4 defence and
	/// 64 block, and the heal expansions pass 8, 16 or 32. It starts at -1 when no factory sets it.
	/// </summary>
	private int eventType = -1;

	/// <summary>
	/// A snapshot of hp and mp taken when the event was built, used when no target is attached.
	/// </summary>
	private int hp;

	private int mp;

	/// <summary>
	/// Reused by kind: sound id, effect animation id, voice master unit id, panel count, start/end
	/// type, or attack tween id.
	/// </summary>
	private int index;

	private int element;

	/// <summary>
	/// Reused by kind: voice id, element bits, boost amount, question value, answer count, or added
	/// delay turns.
	/// </summary>
	private int value;

	/// <summary>
	/// A shake offset for one unit, or the shake amount for the whole screen.
	/// </summary>
	private float position;

	private bool isEnemy;

	private bool isDead;

	private bool isBlink;

	/// <summary>
	/// The unit's on-screen button, copied from unit.reference at build time. Many instance methods
	/// return early when it is null.
	/// </summary>
	private BattleUnitButton bua;

	private System.Collections.Generic.List<GameBattleUnit> targets = new System.Collections.Generic.List<GameBattleUnit>();

	/// <summary>
	/// Set by ActionForDamage once the event has been expanded.
	/// </summary>
	public bool isUsed;

	/// <summary>
	/// Build-only factories return the event without queuing it, so it can be placed in an
	/// expansion list. The matching Add* method queues it directly.
	/// </summary>
	public static GameBattleEvent EventWait(float time)
	{
		return new GameBattleEvent
		{
			actionId = 2,
			time = time
		};
	}

	public static void AddWait(float time)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventWait(time));
	}

	public static GameBattleEvent EventWaitRealTime(float time)
	{
		return new GameBattleEvent
		{
			actionId = 36,
			time = time
		};
	}

	public static void AddWaitRealtime(float time)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventWaitRealTime(time));
	}

	/// <summary>
	/// A short fixed wait of 0.1 seconds, reusing the plain wait kind. EventWaitShake below uses
	/// 0.01 seconds.
	/// </summary>
	public static GameBattleEvent EventWaitBlink()
	{
		return GameBattleEvent.EventWait(0.1f);
	}

	public static void AddWaitBlink()
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventWaitBlink());
	}

	public static GameBattleEvent EventWaitShake()
	{
		return GameBattleEvent.EventWait(0.01f);
	}

	public static void AddWaitShake()
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventWaitShake());
	}

	public static GameBattleEvent EventWaitForClick()
	{
		return new GameBattleEvent
		{
			actionId = 1
		};
	}

	public static void AddWaitForClick()
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventWaitForClick());
	}

	/// <summary>
	/// The targets list is stored by reference. AddPlayEffect returns the queued event so the
	/// caller can keep a handle on it.
	/// </summary>
	public static GameBattleEvent EventPlayEffect(GameBattleUnit attacker, int animationId, System.Collections.Generic.List<GameBattleUnit> targets)
	{
		return new GameBattleEvent
		{
			actionId = 3,
			index = animationId,
			targets = targets,
			attacker = attacker
		};
	}

	public static GameBattleEvent AddPlayEffect(GameBattleUnit attacker, int animationId, System.Collections.Generic.List<GameBattleUnit> targets)
	{
		GameBattleEvent gameBattleEvent = GameBattleEvent.EventPlayEffect(attacker, animationId, targets);
		GameBattleEvent.AddAction(gameBattleEvent);
		return gameBattleEvent;
	}

	public static GameBattleEvent EventPlaySE(int se)
	{
		return new GameBattleEvent
		{
			actionId = 5,
			index = se
		};
	}

	public static void AddPlaySE(int se)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventPlaySE(se));
	}

	/// <summary>
	/// Captures hp and mp at build time and sets no target, so UpdateRightNowUnit later shows these
	/// captured values.
	/// </summary>
	public static GameBattleEvent EventUpdateRightNowUnit(GameBattleUnit unit)
	{
		return new GameBattleEvent
		{
			actionId = 4,
			hp = unit.nowHp,
			mp = unit.nowMp,
			bua = unit.reference
		};
	}

	public static void AddUpdateRightNowUnit(GameBattleUnit unit)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventUpdateRightNowUnit(unit));
	}

	public static GameBattleEvent EventUpdateRightNowUnitMp(GameBattleUnit unit)
	{
		return new GameBattleEvent
		{
			actionId = 32,
			mp = unit.nowMp,
			bua = unit.reference
		};
	}

	public static void AddUpdateRightNowUnitMp(GameBattleUnit unit)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventUpdateRightNowUnitMp(unit));
	}

	public static GameBattleEvent EventUpdateRightNowUnitDead(GameBattleUnit unit)
	{
		return new GameBattleEvent
		{
			actionId = 6,
			isDead = unit.IsDead,
			bua = unit.reference
		};
	}

	public static void AddUpdateRightNowUnitDead(GameBattleUnit unit)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventUpdateRightNowUnitDead(unit));
	}

	public static GameBattleEvent EventUpdateUnitDamageBlink(GameBattleUnit unit, bool isBlink)
	{
		return new GameBattleEvent
		{
			actionId = 7,
			isBlink = isBlink,
			bua = unit.reference
		};
	}

	public static void AddUpdateUnitDamageBlink(GameBattleUnit unit, bool isBlink)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventUpdateUnitDamageBlink(unit, isBlink));
	}

	public static GameBattleEvent EventUpdateUnitDamageShake(GameBattleUnit unit, float position)
	{
		return new GameBattleEvent
		{
			actionId = 8,
			position = position,
			bua = unit.reference
		};
	}

	public static void AddUpdateUnitDamageShake(GameBattleUnit unit, float position)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventUpdateUnitDamageShake(unit, position));
	}

	/// <summary>
	/// The only factory that sets both the target and the display flags used by PlayDamageEffect.
	/// The unit must be non-null because its reference is read here.
	/// </summary>
	public static GameBattleEvent EventPlayDamageEffect(GameBattleUnit unit, int damage, int damageShowType)
	{
		return new GameBattleEvent
		{
			actionId = 11,
			damage = damage,
			bua = unit.reference,
			eventType = damageShowType,
			target = unit
		};
	}

	public static GameBattleEvent EventPlayStEffect(GameBattleUnit unit, string text)
	{
		return new GameBattleEvent
		{
			actionId = 14,
			text = text,
			bua = unit.reference
		};
	}

	public static void AddPlayStEffect(GameBattleUnit unit, string text)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventPlayStEffect(unit, text));
	}

	public static GameBattleEvent EventPlayUnitStEffect(GameBattleUnit unit, MasterEffectStatusModel effectStatus)
	{
		return new GameBattleEvent
		{
			actionId = 13,
			target = unit,
			effectStatus = effectStatus,
			bua = unit.reference
		};
	}

	/// <summary>
	/// A null bEffect together with isDead true is the form ActionForDead uses to clear a dead
	/// unit's effects.
	/// </summary>
	public static GameBattleEvent EventRemovePlayUnitStEffect(GameBattleUnit unit, GameBattleEffectModel bEffect, bool isDead = false)
	{
		return new GameBattleEvent
		{
			actionId = 12,
			target = unit,
			battleEffect = bEffect,
			isDead = isDead,
			bua = unit.reference
		};
	}

	public static GameBattleEvent EventPlayAllShakeEffect(float time, float amount)
	{
		return new GameBattleEvent
		{
			actionId = 20,
			time = time,
			position = amount
		};
	}

	public static void AddPlayAllShakeEffect(float time, float amount)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventPlayAllShakeEffect(time, amount));
	}

	public static GameBattleEvent EventActionForHeal(GameBattleUnit targetUnit, int damage)
	{
		return new GameBattleEvent
		{
			actionId = 26,
			target = targetUnit,
			damage = damage
		};
	}

	public static void AddActionForHeal(GameBattleUnit targetUnit, int damage)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForHeal(targetUnit, damage));
	}

	public static GameBattleEvent EventActionForHealMp(GameBattleUnit targetUnit, int damage)
	{
		return new GameBattleEvent
		{
			actionId = 27,
			target = targetUnit,
			damage = damage
		};
	}

	public static void AddActionForHealMp(GameBattleUnit targetUnit, int damage)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForHealMp(targetUnit, damage));
	}

	/// <summary>
	/// This int overload takes the display flags already combined as type. Calls that pass bools in
	/// that position resolve to the overload below instead.
	/// </summary>
	public static GameBattleEvent EventActionForDamage(GameBattleUnit targetUnit, GameBattleUnit attacker, int damage, int type = 0, int element = 1, bool isDead = false, int count = 0, GameBattleEvent effectEvent = null)
	{
		return new GameBattleEvent
		{
			actionId = 25,
			attacker = attacker,
			target = targetUnit,
			damage = damage,
			eventType = type,
			element = element,
			isDead = isDead,
			count = count,
			effectEvent = effectEvent
		};
	}

	/// <summary>
	/// Builds eventType by setting one bit per flag, starting from 0. For example, a critical weak
	/// hit gives 1 + 2 = 3.
	/// </summary>
	public static GameBattleEvent EventActionForDamage(GameBattleUnit targetUnit, GameBattleUnit attacker, int damage, bool isCritical = false, bool isWeak = false, bool isDefence = false, bool isBlock = false, int element = 1, bool isDead = false, int count = 0, GameBattleEvent effectEvent = null)
	{
		GameBattleEvent gameBattleEvent = new GameBattleEvent
		{
			actionId = 25,
			attacker = attacker,
			target = targetUnit,
			damage = damage,
			eventType = 0
		};
		if (isCritical)
		{
			gameBattleEvent.eventType = CustomInt.OnBit(gameBattleEvent.eventType, 1);
		}
		if (isWeak)
		{
			gameBattleEvent.eventType = CustomInt.OnBit(gameBattleEvent.eventType, 2);
		}
		if (isDefence)
		{
			gameBattleEvent.eventType = CustomInt.OnBit(gameBattleEvent.eventType, 4);
		}
		if (isBlock)
		{
			gameBattleEvent.eventType = CustomInt.OnBit(gameBattleEvent.eventType, 64);
		}
		gameBattleEvent.element = element;
		gameBattleEvent.isDead = isDead;
		gameBattleEvent.count = count;
		gameBattleEvent.effectEvent = effectEvent;
		return gameBattleEvent;
	}

	public static void AddActionForDamage(GameBattleUnit targetUnit, GameBattleUnit attacker, int damage, bool isCritical = false, bool isWeak = false, bool isDefence = false, bool isBlock = false, int element = 1, bool isDead = false, int count = 0, GameBattleEvent effectEvent = null)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForDamage(targetUnit, attacker, damage, isCritical, isWeak, isDefence, isBlock, element, isDead, count, effectEvent));
	}

	public static GameBattleEvent EventActionForRevive(GameBattleUnit targetUnit)
	{
		return new GameBattleEvent
		{
			actionId = 28,
			target = targetUnit
		};
	}

	public static void AddActionForRevive(GameBattleUnit targetUnit)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForRevive(targetUnit));
	}

	public static GameBattleEvent EventActionForDead(GameBattleUnit targetUnit, GameBattleUnit attacker = null)
	{
		return new GameBattleEvent
		{
			actionId = 29,
			target = targetUnit,
			attacker = attacker,
			bua = targetUnit.reference
		};
	}

	public static void AddActionForDead(GameBattleUnit targetUnit, GameBattleUnit attacker = null)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForDead(targetUnit, attacker));
	}

	/// <summary>
	/// hitRate is stored in time and is read back as the chance multiplier in
	/// ActionForExcuteEffect.
	/// </summary>
	public static GameBattleEvent EventActionForExcuteEffect(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1f)
	{
		return new GameBattleEvent
		{
			actionId = 30,
			attacker = use,
			target = target,
			effectStatus = masterEffectStatus,
			damage = damage,
			time = hitRate
		};
	}

	public static void AddActionForExcuteEffect(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1f)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForExcuteEffect(use, target, masterEffectStatus, damage, hitRate));
	}

	public static GameBattleEvent EventActionForExcuteEffectOnce(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage)
	{
		return new GameBattleEvent
		{
			actionId = 38,
			attacker = use,
			target = target,
			effectStatus = masterEffectStatus,
			damage = damage
		};
	}

	public static void AddActionForExcuteEffectOnce(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForExcuteEffectOnce(use, target, masterEffectStatus, damage));
	}

	/// <summary>
	/// Returns null for a null unit, so callers must check before queuing or running the event.
	/// EventStart below does the same and also sets the unit as attacker.
	/// </summary>
	public static GameBattleEvent EventEnd(GameBattleUnit unit, int type = 0)
	{
		if (unit == null)
		{
			return null;
		}
		return new GameBattleEvent
		{
			actionId = 31,
			target = unit,
			bua = unit.reference,
			index = type
		};
	}

	public static GameBattleEvent EventStart(GameBattleUnit unit, int type = 0)
	{
		if (unit == null)
		{
			return null;
		}
		return new GameBattleEvent
		{
			actionId = 35,
			target = unit,
			bua = unit.reference,
			attacker = unit,
			index = type
		};
	}

	public static GameBattleEvent EventActionForGuts(GameBattleUnit targetUnit, int damage, string text)
	{
		return new GameBattleEvent
		{
			actionId = 33,
			target = targetUnit,
			damage = damage,
			text = text,
			bua = targetUnit.reference
		};
	}

	public static void AddActionForGuts(GameBattleUnit targetUnit, int damage, string text)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForGuts(targetUnit, damage, text));
	}

	public static GameBattleEvent EventActionForHealGuts(GameBattleUnit targetUnit, int damage)
	{
		return new GameBattleEvent
		{
			actionId = 34,
			target = targetUnit,
			damage = damage
		};
	}

	public static void AddActionForHealGuts(GameBattleUnit targetUnit, int damage)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventActionForHealGuts(targetUnit, damage));
	}

	/// <summary>
	/// count defaults to 4, which PanelElementChange treats as all panels.
	/// </summary>
	public static GameBattleEvent EventPanelElementChange(GameBattleUnit unit, int element, int nextElement, int count = 4)
	{
		return new GameBattleEvent
		{
			actionId = 101,
			bua = unit.reference,
			element = element,
			value = nextElement,
			index = count
		};
	}

	/// <summary>
	/// Always queues the change for all 4 panels.
	/// </summary>
	public static void AddPanelElementChange(GameBattleUnit targetUnit, int element, int nextElement)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventPanelElementChange(targetUnit, element, nextElement, 4));
	}

	public static GameBattleEvent EventQuestionChange(GameBattleUnit unit, int value)
	{
		return new GameBattleEvent
		{
			actionId = 102,
			bua = unit.reference,
			value = value
		};
	}

	public static void AddQuestionChangeElement(GameBattleUnit targetUnit, int value)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventQuestionChangeElement(targetUnit, value));
	}

	public static GameBattleEvent EventQuestionChangeElement(GameBattleUnit unit, int value)
	{
		return new GameBattleEvent
		{
			actionId = 104,
			bua = unit.reference,
			value = value
		};
	}

	public static void AddQuestionChange(GameBattleUnit targetUnit, int value)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventQuestionChange(targetUnit, value));
	}

	public static GameBattleEvent EventAnswerSub(GameBattleUnit unit, int val)
	{
		return new GameBattleEvent
		{
			actionId = 103,
			bua = unit.reference,
			value = val
		};
	}

	public static void AddAnswerSub(GameBattleUnit targetUnit, int val)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventAnswerSub(targetUnit, val));
	}

	public static GameBattleEvent EventPanelBoostChange(GameBattleUnit unit, int value, int count = 4)
	{
		return new GameBattleEvent
		{
			actionId = 105,
			bua = unit.reference,
			value = value,
			index = count
		};
	}

	public static void AddPlayVoice(int masterUnitId, int voiceID)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventPlayVoice(masterUnitId, voiceID));
	}

	public static GameBattleEvent EventPlayVoice(int masterUnitId, int voiceID)
	{
		return new GameBattleEvent
		{
			actionId = 37,
			index = masterUnitId,
			value = voiceID
		};
	}

	public static void AddPanelBoostChange(GameBattleUnit targetUnit, int value)
	{
		GameBattleEvent.AddAction(GameBattleEvent.EventPanelBoostChange(targetUnit, value, 4));
	}

	/// <summary>
	/// The popup text is looked up once, when the event is built, and shown by PlayDelayTurn.
	/// </summary>
	public static GameBattleEvent EventActionPlayDelayTurn(GameBattleUnit targetUnit, int addValue)
	{
		return new GameBattleEvent
		{
			actionId = 39,
			target = targetUnit,
			bua = targetUnit.reference,
			value = addValue,
			text = Localization.Get("Effect_DelayTurn", true)
		};
	}

	/// <summary>
	/// Every Add* wrapper passes through here, so events are played in the order they were added to
	/// the shared list.
	/// </summary>
	private static void AddAction(GameBattleEvent battleEvent)
	{
		GameBattle.battleEvents.Add(battleEvent);
	}
}
