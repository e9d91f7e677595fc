/*
 * Plays one battle animation, built from a master animation record, over a list of battle units,
 * then removes itself. Create makes the host object and stores the animation id; callers then add
 * targets, the attacker and the event process, and run Execute as a coroutine. Execute expands the
 * record's actions into one cloned event per target, starts each by its action name, and waits
 * until the shared count reaches the number of events. Every Execute* coroutine raises that count
 * once when it finishes, either directly or through an animation, tween or shake callback. Spawned
 * effect sprites are kept in destroyReserve and destroyed with the host at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectAction : MonoBehaviour
{
	/// <summary>
	/// Number of finished events; Execute compares it against the expanded event list to know when
	/// every event is done.
	/// </summary>
	private int count;
	/// <summary>
	/// Stays -1 until Create assigns it, so anim can only resolve after Create.
	/// </summary>
	private int animationId = -1;
	private MasterAnimationModel _anim;
	/// <summary>
	/// Units the animation plays on; index 0 also decides player or enemy side for positioning and
	/// backgrounds.
	/// </summary>
	private List<GameBattleUnit> targets = new List<GameBattleUnit>();
	/// <summary>
	/// Effect objects spawned by ExecuteEffect, destroyed together once all events finish.
	/// </summary>
	private List<GameObject> destroyReserve = new List<GameObject>();
	private GameBattleUnit attacker;
	/// <summary>
	/// Per-target number of damage reactions already played in this animation, used to match damage
	/// events by their count.
	/// </summary>
	private Dictionary<GameBattleUnit, int> dicDamageCount = new Dictionary<GameBattleUnit, int>();

	private BattleEventProcess eventProcess;

	public static GameObject Create(int animationId)
	{
		GameObject go = new GameObject("Effect");
		CustomGameObject.SetParent(go, GameCore.instance.Main);
		EffectAction action = CustomGameObject.AddComponentSafe<EffectAction>(go);
		action.animationId = animationId;
		return go;
	}

	/// <summary>
	/// Looks up the master record on first read and caches it; stays null while nothing matches, so
	/// the lookup repeats on each read.
	/// </summary>
	private MasterAnimationModel anim { get {
			if (_anim == null) {
				_anim = MasterAnimationModels.Instance.FindId(animationId);
			}
			return _anim;
		} }

	/// <summary>
	/// Requires at least one target; Execute only runs events when targets is not empty.
	/// </summary>
	private GameBattleUnit target {
		get
		{
			return targets [0];
		}
	}

	public GameBattleEvent gameBattleEvent { get; set; }

	public void AddUnit(GameBattleUnit unit)
	{
		targets.Add (unit);
	}

	public void AddUnits(List<GameBattleUnit> units)
	{
		targets.AddRange (units);
	}

	public void AddAttacker(GameBattleUnit atk)
	{
		attacker = atk;
	}

	/// <summary>
	/// Only the reference is stored; the ref keyword has no further effect here.
	/// </summary>
	public void AddEventProcess(ref BattleEventProcess process)
	{
		eventProcess = process;
	}

	/// <summary>
	/// With no animation record or no targets, no events run and the method goes straight to
	/// cleanup.
	/// </summary>
	public IEnumerator Execute()
	{
		if (anim != null && targets.Count > 0) {
			// 対象数分処理してかつ並列実行する
			List<MasterAnimationModel.AnimEvent> events = new List<MasterAnimationModel.AnimEvent>();
			InitForest (events);
			yield return null;
			foreach (MasterAnimationModel.AnimEvent ev in events) {
				// The action string is a coroutine method name, so it must match one of the
				// Execute* methods below exactly; renaming them breaks the lookup.
				StartCoroutine (ev.action, ev);
			}
			yield return null;

			// Waits a frame at a time until every event has called AddCount; an event that never
			// reports keeps this loop and the host object alive.
			while (count < events.Count) {
				yield return null;
			}
		}

		yield return null;
		foreach (GameObject obj in destroyReserve) {
			Destroy (obj);
		}

		yield return null;
		// Destroys the host one frame after the spawned effects.
		Destroy (gameObject);
	}

	/// <summary>
	/// Maps each action's target mode to an object index: "single" uses index 0, "all" makes one
	/// copy per target, and "center" or any other value uses -1 for the panel centre. For example,
	/// an "all" action with three targets adds three events with indices 0, 1 and 2.
	/// </summary>
	private void InitForest(List<MasterAnimationModel.AnimEvent> events)
	{
		foreach (MasterAnimationModel.AnimEvent ev in anim.AnimActions) {
			if (ev.target == "single") {
				SetForest (events, ev, 0);
			} else if (ev.target == "all") {
				for(int i = 0; i < targets.Count; ++i) {
					SetForest (events, ev, i);
				}
			} else if (ev.target == "center") {
				SetForest (events, ev, -1);
			} else {
				SetForest (events, ev, -1);
			}
		}
	}

	/// <summary>
	/// Adds a clone of the event, then recursively adds every action it references with the same
	/// object index. Each referenced clone is built from the referencing action passed as its
	/// reference.
	/// </summary>
	private void SetForest(List<MasterAnimationModel.AnimEvent> events, MasterAnimationModel.AnimEvent ev, int objectIndex, MasterAnimationModel.AnimEvent reference = null)
	{
		MasterAnimationModel.AnimEvent clone = ev.Clone (reference);
		clone.objectIndex = objectIndex;
		events.Add (clone);
		if (clone.references != null) {
			foreach (string key in clone.references) {
				MasterAnimationModel.AnimEvent reference2 = anim.AnimReferences.ContainsKey (key) ? anim.AnimReferences [key] : null;
				if (reference2 == null) {
					// A missing key stops the remaining references of this event too, not just the
					// missing one.
					break;
				}
				SetForest (events, reference2, objectIndex, ev);
			}
		}
	}

	/// <summary>
	/// Spawns a sprite animation on the target's "Unit" child, or on the side panel for index -1,
	/// and reports completion through the animation callback.
	/// </summary>
	private IEnumerator ExecuteEffect(MasterAnimationModel.AnimEvent ev)
	{
		GameObject targetObject = null;
		// Base vertical offset; units on the player side move a further 59 down to -109.
		float systemY = -50; //スプライトの高さ
		bool isCenter = false;
		if (ev.objectIndex > -1) {
			targetObject = targets [ev.objectIndex].gameObject;
			if (targetObject != null) {
				GameObject child = CustomGameObject.FindChild (targetObject, "Unit");
				if (child != null) {
					targetObject = child;
				}
			}
			// The side check uses the first target, whatever object index this event has.
			if (target.IsPlayer) {
				systemY += -59;
			}
		} else {
			const int CenterDistance = 0;
			targetObject = CenterTarget;
			// Centre effects start at 0, or at 235 when the first target is an enemy.
			systemY = CenterDistance;
			if (target.IsEnemy) {
				systemY = 235;
			}
			isCenter = true;
		}


		// Real-time mode uses the unscaled wait so the delay ignores Time.timeScale.
		if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
			yield return ev.startWaitRealTime;
		} else {
			yield return ev.startWait;
		}

		GameObject _effect = GameView.CreateObject ("UI/Battle/Effect/Effect", targetObject);
		UISprite sprite = _effect.GetComponent<UISprite> ();
		UISpriteAnimationCustom anm = _effect.GetComponent<UISpriteAnimationCustom> ();
		sprite.atlas = ev.Atlas;
		sprite.color = ev.color;
		// Nearly invisible for the frames before position, scale and rotation are applied; the
		// real alpha is set just before playing.
		sprite.alpha = 0.01f;
		sprite.spriteName = "eff_001";
		sprite.depth = ev.depth;
		anm.loop = false;
		anm.snap = false;
		anm.endDelete = true;
		// Speed follows timeScale(); for example, 20 fps at game speed x2 becomes 20 × 1.5 = 30.
		anm.framesPerSecond = (int)(ev.fps * timeScale());
		// The animation's end callback is this event's only completion signal.
		anm.callback = AddCount;
		// A cast failure is logged and reported to analytics, and the effect still goes on to
		// play.
		try {
			anm.CastNumber ("eff_");
		} catch (System.Exception e) {
			Debug.Log (e);
			AnalyticsManager.Instance.SendEvent ("spriteAnimation cast error", new Dictionary<string, object> { { "EffectID", ev.id } });
		}

		yield return null;

		sprite.MakePixelPerfect ();
		CustomGameObject.SetPosition (_effect, ev.x, systemY + ev.y, 0);
		CustomGameObject.SetScale (_effect, ev.scale);
		var widget = _effect.GetComponent<UIWidget> ();
		widget.pivot = UIWidget.Pivot.Center;
		CustomGameObject.SetRocation (_effect, ev.rot);

		// An enemy attacker uses the separate enemy rotation, but only when it is zero or above.
		if (attacker != null && attacker.IsEnemy && ev.rotEnemy >= 0) {
			CustomGameObject.SetRocation (_effect, ev.rotEnemy);
		}

		if (isCenter) {
			CustomGameObject.SetPosition (_effect, ev.x, systemY + ev.y, 0);
		}
		destroyReserve.Add(_effect);

		yield return null;
		sprite.alpha = ev.color.a;

		anm.Play ();
	}

	private IEnumerator ExecuteSE(MasterAnimationModel.AnimEvent ev)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
			yield return ev.startWaitRealTime;
		} else {
			yield return ev.startWait;
		}

		SoundManager.Instance.PlaySE ((int)ev.value);
		AddCount();
	}

	// blink
	private IEnumerator ExecuteBlink(MasterAnimationModel.AnimEvent ev)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
			yield return ev.startWaitRealTime;
		} else {
			yield return ev.startWait;
		}

		GameBattleUnit target =  null;
		if (ev.objectIndex > -1) {
			target = targets [ev.objectIndex];
		}
		if (target != null) {
			// Runs count × 2 steps, alternating the event colour and white; a count of 3 gives
			// three flashes, then the colour is reset to white.
			for (int i = 0; i < ev.count * 2; i++) {
				if (i % 2 == 0) {
					target.reference.UpdateColor (ev.color);
				} else {
					target.reference.UpdateColor (Color.white);
				}

				if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
					yield return ev.waitRealTime;
				} else {
					yield return ev.wait;
				}
			}
			target.reference.UpdateColor (Color.white);
		}
		AddCount();
	}

	/// <summary>
	/// Shakes without triggering the damage reaction that ExecuteShake plays first.
	/// </summary>
	private IEnumerator ExecuteShakeOnly(MasterAnimationModel.AnimEvent ev)
	{
		yield return ExecuteShake (ev, false);
	}

	private IEnumerator ExecuteShake(MasterAnimationModel.AnimEvent ev)
	{
		yield return ExecuteShake (ev, true);
	}

	private IEnumerator ExecuteShake(MasterAnimationModel.AnimEvent ev, bool actDamage)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
			yield return ev.startWaitRealTime;
		} else {
			yield return ev.startWait;
		}

		GameBattleUnit target = null;
		if (ev.objectIndex > -1) {
			target = targets [ev.objectIndex];
		}
		if (target != null) {
			if (actDamage) {
				PlayActionForDamage (target);
			}

			// Unlike blinking, count is the total number of steps, alternating +value and -value;
			// the unit returns to offset 0 afterwards.
			for (int i = 0; i < ev.count; i++) {
				if (i % 2 == 0) {
					target.reference.UpdatePosX (ev.value);
				} else {
					target.reference.UpdatePosX (-ev.value);
				}

				if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
					yield return ev.waitRealTime;
				} else {
					yield return ev.wait;
				}
			}
			target.reference.UpdatePosX (0);
		}
		AddCount();
	}


	private IEnumerator ExecuteBgBlink(MasterAnimationModel.AnimEvent ev)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
			yield return ev.startWaitRealTime;
		} else {
			yield return ev.startWait;
		}

		// Guarded by the first target; it needs a battle UI instance for Bg to be non-null.
		if (target != null) {
			var sprite = Bg.GetComponent<UISprite> ();
			for (int i = 0; i < ev.count * 2; i++) {
				if (i % 2 == 0) {
					sprite.color = ev.color;
				} else {
					sprite.color = Color.white;
				}
				
				if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
					yield return ev.waitRealTime;
				} else {
					yield return ev.wait;
				}
			}
			sprite.color = Color.white;
		}
		AddCount();
	}

	private IEnumerator ExecuteBgColorFade(MasterAnimationModel.AnimEvent ev)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
			yield return ev.startWaitRealTime;
		} else {
			yield return ev.startWait;
		}

		if (target != null) {
			// A positive waitTime is used as seconds; otherwise the duration is count frames at
			// the target frame rate, for example 30 / 60 = 0.5 s.
			float duration = ev.waitTime;
			if (duration <= 0) {
				duration = (float)ev.count / (float)Application.targetFrameRate;
			}

			var twCol = Bg.AddComponent<TweenColor> ();
			twCol.from = Bg.GetComponent<UISprite> ().color;
			twCol.to = ev.color;
			twCol.duration = duration;
			twCol.ignoreTimeScale = SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime ? true : false;
			twCol.AddOnFinished (AddCount);
			// The tween component is removed after finishing, so each fade adds its own fresh
			// TweenColor.
			twCol.AddOnFinished (() => Destroy(twCol));
			twCol.PlayForward ();
		} else {
			AddCount ();
		}
	}

	private IEnumerator ExecuteAllShake(MasterAnimationModel.AnimEvent ev)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
			yield return ev.startWaitRealTime;
		} else {
			yield return ev.startWait;
		}

		float playTime = ev.playTime;
		// A non-positive play time counts the event as finished immediately without shaking.
		if (playTime <= 0) {
			AddCount ();
		} else {
			var shake = CustomGameObject.AddComponentSafe<ShakePositionOnce> (GameCore.instance.Main);
			shake.AddShakeEnd (AddCount);
			shake.ShakeAmount = ev.value;
			shake.PlayShake (ev.playTime);
		}
	}

	private IEnumerator ExecuteActionForDamage(MasterAnimationModel.AnimEvent ev)
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectActionRealTime) {
			yield return ev.startWaitRealTime;
		} else {
			yield return ev.startWait;
		}

		GameBattleUnit target = null;
		if (ev.objectIndex > -1) {
			target = targets [ev.objectIndex];
		}
		if (target != null) {
			PlayActionForDamage (target);
		}
		AddCount();
	}

	/// <summary>
	/// Null when no battle UI instance exists.
	/// </summary>
	private GameObject Bg {
		get {
			if (Battle.BattleUIAction.Instance != null) {
				return Battle.BattleUIAction.Instance.BgSprite().gameObject;
			}
			return null;
		}
	}

	/// <summary>
	/// Chooses the player panel when the first target is a player, otherwise the enemy panel; null
	/// without a battle UI.
	/// </summary>
	private GameObject CenterTarget {
		get {
			if (Battle.BattleUIAction.Instance != null) {
				if (target != null && target.IsPlayer) {
					return Battle.BattleUIAction.Instance.GetPlayerPanel ();
				} else {
					return Battle.BattleUIAction.Instance.GetEnemyPanel ();
				}
			}
			return null;
		}
	}

	public void AddCount()
	{
		count++;
	}

	/// <summary>
	/// Applies to effect frame rates only; with the flag off the speed is always 1.
	/// </summary>
	public float timeScale()
	{
		if (!SingletonMonoBehaviour<GameManager>.Instance.BattleData.isEffectTimeScale) {
			return 1;
		}

		// timeScale
		//  x0.5 → x1
		//	x1   → x1
		//  x2   → x1.5
		//  x5   → x4.5
		float t = Time.timeScale;
		t -= 0.5f;
		if (t < 1) {
			t = 1;
		}
		return t;
	}

	private int GetDamageCount(GameBattleUnit target)
	{
		if (dicDamageCount.ContainsKey (target)) {
			return dicDamageCount [target];
		}
		return 0;
	}

	private void AddDamageCount(GameBattleUnit target)
	{
		if (dicDamageCount.ContainsKey (target)) {
			dicDamageCount[target]++;
		} else {
			dicDamageCount.Add (target, 1);
		}
	}

	/// <summary>
	/// Starts unused damage events for this target whose attacker matches and whose count equals
	/// the hits already played on it, so the first hit matches count 0 and the second matches count
	/// 1.
	/// </summary>
	private void PlayActionForDamage(GameBattleUnit target)
	{
		if (eventProcess != null) {
			var events = eventProcess.GetBattleEvent ((int)eEventType.DAMAGE_EVENT, target);
			foreach (var e in events) {
				if (e != null && !e.isUsed) {
					// Events tied to a different battle event are skipped; events with no
					// effectEvent match any effect.
					if (e.effectEvent != null && e.effectEvent != gameBattleEvent) {
						continue;
					}
					if (attacker == e.attacker && target == e.target && e.count == GetDamageCount(target)) {
						GameCore.instance.StartCoroutine (eventProcess.ExecuteAction (e));
					}
				}
			}
			// Counted once per call even when nothing matched, so later hits keep their index.
			AddDamageCount (target);
		}
	}
}
