/*
 * Holds the static battle state for a quiz battle and the operations that act on it: effect atlas
 * preloading, per-side answer and skill queries, saving and restoring to local storage, turn-end
 * processing and score display. The per-side queries pick PlayerGameBattleData or
 * EnemyGameBattleData from SystemManager and delegate to it. GameBattleAnswerManager keeps one
 * record per answered question, adding a record to its list when a pushed answer first gives it a
 * positive time, and turns that list into averages, rates, counts and an encrypted result string.
 * GameBattleArenaManager starts a record for each side per question, forwards pushed answers as
 * elapsed time, and simulates the enemy's answers from an arena rank. The managers are public
 * static fields, so when Load and Load2 replace them every caller sees the restored objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Battle;


/// <summary>
/// ゲーム専用バトルデータのメモリ
/// </summary>
public class GameBattle : BaseGameBattle {
	/// <summary> ExecuteBattleUnitAction's type: the attack answered right (an answer skill). </summary>
	public const int JUDGE_CORRECT = 1;
	/// <summary> ExecuteBattleUnitAction's type: a plain attack. </summary>
	public const int JUDGE_NG = 0;

	public static int DEFAULT_GET_QUIZ_NUM = 30;
	/// <summary>
	/// Atlases collected by PreLoadEffectAtlas and later handed to ClearBattleEffect by
	/// DeletePreLoadEffectAtlas. The enemy preload uses the overloads without a list, so its
	/// atlases are never added here.
	/// </summary>
	static List<INGUIAtlas> atlasHoldList = new List<INGUIAtlas>();
	/// <summary>
	/// クイズマネージャー
	/// </summary>
	public static GameQuestionManager QuestionManager = new GameQuestionManager();

	/// <summary>
	/// Load and Load2 replace this instance from SaveData2. Each answer record's PushAnswer appends
	/// to the list of whatever instance is stored here at that moment.
	/// </summary>
	public static GameBattleAnswerManager AnswerManger = new GameBattleAnswerManager();

	/// <summary>
	/// Holds the question time limits, the safe wrong count and the two per-side data objects that
	/// most static queries below delegate to. Load and Load2 replace it with whatever its own Load
	/// returns.
	/// </summary>
	public static GameBattleSystemManager SystemManager = new GameBattleSystemManager();

	public static GameBattleArenaManager ArenaManager = new GameBattleArenaManager();

	public static GameBattleCoopManager CoopManager = new GameBattleCoopManager();

	public static GameBattleQuestManager QuestManager = new GameBattleQuestManager();

	public static GameBattleChallengeManager ChallengeManager = new GameBattleChallengeManager();

	/// <summary>
	/// バトルイベント
	/// </summary>
	public static List<GameBattleEvent> battleEvents = new List<GameBattleEvent>();

	public static bool isDebugEffect = false;

	#region screenEffect
	/// <summary>
	/// Preloads atlases for every unit's attack animation and battle skill effects and collects
	/// them in atlasHoldList so they can be released later. It yields one frame after each skill
	/// effect but not after animations, so running it as a coroutine spreads only the skill loading
	/// over frames.
	/// </summary>
	public static IEnumerator PreLoadEffectAtlas() {
		List<GameBattleUnit> unitList = UnitManager.UnitList;
		// Cleared first so that the held list reflects only this run's units.
		atlasHoldList.Clear();
		//各UIEffect
		foreach(GameBattleUnit unit in unitList) {
			if (unit == null) continue;
			int attackId = unit.AttackAnimationId;
			// An attack id of zero or less means the unit has no attack animation, so it is
			// skipped.
			if (0 < attackId){
				MasterAnimationModel animationModel = MasterAnimationModels.Instance.FindId(attackId);
				if (animationModel == null) continue;
				animationModel.PreLoadAtlas(atlasHoldList);
			}
		}
        //スキル
		foreach(GameBattleUnit unit in unitList) {
			if (unit == null) continue;
			List<MasterSkillModel> battleSkillList = unit.BattleSkills;
			foreach(MasterSkillModel skill in battleSkillList) {
				MasterEffectModel effect = skill.BattleEffect;
				if (effect == null) continue;
				effect.PreLoadAtlas(atlasHoldList);
				yield return null;
			}
		}
		// Deduplicated once after every unit is processed, because several units can add the same
		// atlas.
		atlasHoldList = CustomList.RemoveDistinct(atlasHoldList);
	}

	/// <summary>
	/// Preloads effects for enemy units only, without a hold list, so nothing loaded here is
	/// released by DeletePreLoadEffectAtlas. A third pass also loads the effect of every action in
	/// each enemy's routines, even if that skill is not in the unit's BattleSkills.
	/// </summary>
	public static IEnumerator PreLoadEnemyEffectAtlas() {
		List<GameBattleUnit> unitList = UnitManager.GetUnitByEnemies();
		//各UIEffect
		foreach(GameBattleUnit unit in unitList) {
			
			if (unit == null) continue;
			int attackId = unit.AttackAnimationId;
			if (0 < attackId){
				MasterAnimationModel animationModel = MasterAnimationModels.Instance.FindId(attackId);
				if (animationModel == null) continue;
				//詠唱とかは、読み込みにどうしても時間がかかる分、Preしない。
				animationModel.PreLoadAtlas();
			}
		}
		//スキル
		foreach(GameBattleUnit unit in unitList) {
			
			if (unit == null) continue;
			List<MasterSkillModel> battleSkillList = unit.BattleSkills;
			foreach(MasterSkillModel skill in battleSkillList) {
				MasterEffectModel effect = skill.BattleEffect;
				if (effect == null) continue;
				effect.PreLoadAtlas();
				yield return null;
			}
		}
		//ルーチンの中にいるかもしれないので事前に
		foreach(GameBattleUnit unit in unitList) {
			if (unit == null) continue;
			// Only enemies with a positive routine id are looked up, and that id is matched
			// against masterEnemyId rather than the unit's own id.
			if (!unit.IsEnemy || unit.unitRoutine <= 0) continue;
			List<MasterEnemyRoutineModel> routineList = MasterEnemyRoutineModels.Instance.FindAll(x => x.masterEnemyId == unit.unitRoutine);
			foreach(MasterEnemyRoutineModel routine in routineList) {
				List<int> actList = routine.GetAllActions();
				foreach(int act in actList) {
					MasterSkillModel skill = MasterSkillModels.Instance.FindId(act);
					// Action ids with no skill or no effect are skipped without yielding a frame.
					if (skill == null || skill.BattleEffect == null) continue;
					skill.BattleEffect.PreLoadAtlas();
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// Releases what PreLoadEffectAtlas collected. The list itself is not emptied here; the next
	/// PreLoadEffectAtlas clears it.
	/// </summary>
	public static IEnumerator DeletePreLoadEffectAtlas() {
		SingletonMonoBehaviour<CacheTextureManager>.Instance.ClearBattleEffect(atlasHoldList);
		yield return null;
	}
	#endregion

	/// <summary>
	/// With null data the timer, answer-skill time and safe wrong count keep their previous values,
	/// but the challenge manager is reinitialized in either case.
	/// </summary>
	public static void SetSystemData(IQuizQuestionData data) {
		if (data != null) {
			TimerMax = data.anserTime;
			AnserSkillTime = data.anserSkillTime;
			SystemManager.SafeWrongCount = data.safeWrongCount;
		}
		ChallengeManager.Init();
	}

	/// <summary>
	/// 制限時間
	/// </summary>
	public static float TimerMax {
		// Stored on SystemManager, so the value follows that object when Load or Load2 replaces
		// it.
		get {
			return SystemManager.QuestionTimeMax;
		}
		set {
			SystemManager.QuestionTimeMax = value;
		}
	}

	/// <summary>
	/// 正解スキルの追加する時間
	/// </summary>
	public static float AnserSkillTime {
		get {
			return SystemManager.AnswerSkillTime;
		}
		set {
			SystemManager.AnswerSkillTime = value;
		}
	}

	/// <summary>
	/// 解答スキルが使用可能か
	/// </summary>
	/// <param name="bu"></param>
	/// <param name="elements"></param>
	/// <returns></returns>
	public static bool IsEnableAnserSkill(GameBattleUnit bu,List<int> elements,bool isPlayer=true) {
		// The per-side queries below follow this pattern: isPlayer selects PlayerGameBattleData,
		// otherwise EnemyGameBattleData, and the result comes straight from that object.
		if (isPlayer) {
			return SystemManager.PlayerGameBattleData.IsEnablePrevAnserSkill(bu ,elements);
		}
		else {
			return SystemManager.EnemyGameBattleData.IsEnablePrevAnserSkill(bu, elements);
		}
	}


	/// <summary>
	/// 警告スキルの与えるダメージ倍率
	/// </summary>
	/// <returns></returns>
	public static float PushDamageRate(bool isPlayer) {
		if (isPlayer) {
			return SystemManager.PlayerGameBattleData.PushDamageRate;
		}
		else {
			return SystemManager.EnemyGameBattleData.PushDamageRate;
		}
	}

	/// <summary>
	/// 解答まで、何回タップしたか
	/// 
	/// </summary>
	/// <returns></returns>
	public static int PushAnswerNum (bool isPlayer) {
		if (isPlayer) {
			return SystemManager.PlayerGameBattleData.PushNum;
		}
		else {
			return SystemManager.EnemyGameBattleData.PushNum;
		}
	}

	/// <summary>
	/// 正解スキルの判定の発動
	/// 
	/// </summary>
	/// <returns></returns>
	public static float AnswerSkillTime (bool isPlayer) {
		// The base window plus the chosen side's extra time. For example, a base of 3 with 0.5
		// added for that side gives 3.5.
		float result = SystemManager.AnswerSkillTime;
		if (isPlayer) {
			result += SystemManager.PlayerGameBattleData.addAnswerSkillTime;
		}
		else {
			result += SystemManager.EnemyGameBattleData.addAnswerSkillTime;
		}
		return result;
	}

	/// <summary>
	/// 正解スキル判定を見る
	/// </summary>
	/// <returns></returns>
	public static bool IsAnswerSkillTime (bool isPlayer) {
		if (isPlayer) {
			return SystemManager.PlayerGameBattleData.IsAnswerSkillTime();
		}
		else {
			return SystemManager.EnemyGameBattleData.IsAnswerSkillTime();
		}
	}

	/// <summary>
	/// パネルスキルが使用ができるか
	/// </summary>
	/// <returns></returns>
	public static bool IsEnablePanelSkill (bool isPlayer) {
		if (isPlayer) {
			return SystemManager.PlayerGameBattleData.IsEnablePanelSkill();
		}
		else {
			return SystemManager.EnemyGameBattleData.IsEnablePanelSkill();
		}
	}

	/// <summary>
	/// 解答した判定
	/// </summary>
	public static bool AnswerSubProcess(bool isRight, bool isPlayer) {
		if (isPlayer) {
			return SystemManager.PlayerGameBattleData.AnswerSubProcess(isRight);
		}
		else {
			return SystemManager.EnemyGameBattleData.AnswerSubProcess(isRight);
		}
	}

    /// <summary>
    /// 全部間違いかどうかを確認し、間違いだったら次の問題へに行くためのBool値を返す
    /// </summary>
    public static bool IsCheckWrongToNextQuestion(List<BattleAnserButton> btnList) {
        {
            // Starts as true and turns false at the first non-null button that is still enabled.
            // Null entries are ignored, so an empty or all-null list also counts as every button
            // used.
            bool exit = true;
            foreach (var b in btnList)
            {
                if (b == null)
                    continue;
                
                if (b.getButton.isEnabled)
                {
                    exit = false;
                    break;
                }
            }
            if (exit)
            {
                return true;
            }
        }

        // Otherwise the method moves on once the player's push count exceeds SafeWrongCount. Only
        // the player side is checked. With SafeWrongCount 1, the first push returns false and the
        // second returns true.
        if (GameBattle.PushAnswerNum(true) > GameBattle.SystemManager.SafeWrongCount)
        {
            //不正解だったら
            return true;
        }

        return false;
    }

	/// <summary>
	/// セーブデータをロードする
	/// </summary>
	public static bool Load () {
		//記録ファイルを取得
		string loadData = UniSave.Load<string>("data", savePathPre, string.Empty);
		// Returns false before changing any state when nothing is stored. Otherwise it resets the
		// item, text and unit data before refilling them from the decoded entries "1", "3" and
		// "4".
		if (CustomString.IsNullOrEmpty(loadData)) {
			return false;
		}
		Dictionary<string, object> loadDataDic = new Dictionary<string, object>(JsonObject.JsonDecode(loadData) as Dictionary<string, object>);
		dataFlg = new Dictionary<int, int>();
		//アイテム管理
		BaseGameBattle.ItemManger.Reset();
        //テクストデータ
        BaseGameBattle.textData = new Dictionary<int, string>();
		//ユニット関連の再開
		BaseGameBattle.UnitManager.Reset();

		// Replaced by the object returned from calling Load on the current instance.
		SystemManager = SystemManager.Load();

		//=============================
		//パートのデータを読みます
		object outData = null;
		if (loadDataDic.TryGetValue("1", out outData ) ) {
			Dictionary<string, object> jdic2 = JsonObject.JsonDecode(outData.ToString()) as Dictionary<string, object>;
			if (jdic2 != null) {
				foreach(KeyValuePair<string, object> data2 in jdic2) {
					// Keys and values go through int.Parse, so a non-numeric entry throws and the
					// load stops partway, after the resets above.
					int uId = int.Parse(data2.Key.ToString());
					int num = int.Parse(data2.Value.ToString());
					SetDataFlg(uId, num);
				}
			}
		}

        //totalTurnには元のバトルのターンがセットされる、それの−１のデータがないデータと判別
        if (totalTurn < 0)
            totalTurn = turn;

        //======================================
        //ユーザーデータを読み込みます
        outData = null;
		if (loadDataDic.TryGetValue("3", out outData) ) {
			List<object> jlist = JsonObject.JsonDecode(outData.ToString()) as List<object>;
			if (jlist != null) {
				foreach(object str in jlist ) {
					// The created unit is not kept here, so any registration with the emptied
					// UnitManager has to happen inside that constructor.
					new GameBattleUnit(str.ToString());
				} 
			}
		}

        //================
        //テキストデータを読み込みます
        outData = null;
        if(loadDataDic.TryGetValue("4", out outData))
        {
            Dictionary<string, object> jdic2 = JsonObject.JsonDecode(outData.ToString()) as Dictionary<string, object>;
            if (jdic2 != null)
            {
                foreach (KeyValuePair<string, object> data2 in jdic2)
                {
                    int num = int.Parse(data2.Key.ToString());
                    string value = data2.Value.ToString();
                    SetText(num, value);
                }
            }
        }


        // QuestionModel's list is replaced only when the saved list is non-empty. An empty save
        // leaves the current questions in place.
        List<QuestionDataModel> qdmList = SaveData2.GetList<QuestionDataModel>("questionDataModel");
		if(!CustomList.IsEmpty(qdmList))
		{
			QuestionModel.Instance.List().Clear();
			QuestionModel.Instance.List().AddRange(qdmList);
		}

		QuestionManager = SaveData2.GetClass<GameQuestionManager>("question",QuestionManager);
		AnswerManger = SaveData2.GetClass<GameBattleAnswerManager>(GameBattleAnswerManager.SAVE_KEY,AnswerManger);
		return true;
	}

	/// <summary>
	/// Reads the format that CreateSave writes to savePath2: an int-to-string map whose entries 1,
	/// 3 and 4 hold data flags, the unit manager and text. A missing entry 1 or 4 produces an empty
	/// dictionary rather than leaving the old one, and an empty file returns before any reset.
	/// </summary>
	public static void Load2 () {

		string uniFileName = savePath2;
		string loadData = UniSave.LoadRawString(uniFileName);
		if (CustomString.IsNullOrEmpty(loadData)) {
			return;
		}
		JsonUtilitySerialization<int, string> loadedData = JsonUtility.FromJson<JsonUtilitySerialization<int, string>>(loadData);
		Dictionary<int, string> loadDataDic = loadedData.ToDictionary();
		//アイテム管理
		BaseGameBattle.ItemManger.Reset();
		//ユニット関連の再開
		BaseGameBattle.UnitManager.Reset();

		SystemManager = SystemManager.Load();

		//=============================
		//パートのデータを読みます
		string outData = null;
		if (loadDataDic.TryGetValue(1, out outData)) {
			JsonUtilitySerialization<int, int> loadedData2 = JsonUtility.FromJson<JsonUtilitySerialization<int, int>>(outData.ToString());
			dataFlg = loadedData2.ToDictionary();
		}
		else {
			dataFlg = new Dictionary<int, int>();
		}

		//totalTurnには元のバトルのターンがセットされる、それの−１のデータがないデータと判別
		if (totalTurn < 0)
			totalTurn = turn;
		
		//======================================
		//ユーザーデータを読み込みます
		outData = null;
		if (loadDataDic.TryGetValue(3, out outData) ) {
			// Assigns a newly deserialized manager instead of filling the one reset above. Without
			// entry 3, the reset manager stays.
			UnitManager = JsonUtility.FromJson<GameBattleUnitManager>(outData.ToString());
		}

		//================
		//テキストデータを読み込みます
		outData = null;
		if(loadDataDic.TryGetValue(4, out outData))
		{
			JsonUtilitySerialization<int, string> loadedData2 = JsonUtility.FromJson<JsonUtilitySerialization<int, string>>(outData.ToString());
			textData = loadedData2.ToDictionary();
		}
		else {
			textData = new Dictionary<int, string>();
		}
		
		List<QuestionDataModel> qdmList = SaveData2.GetList<QuestionDataModel>("questionDataModel");
		if(!CustomList.IsEmpty(qdmList))
		{
			QuestionModel.Instance.List().Clear();
			QuestionModel.Instance.List().AddRange(qdmList);
		}

		QuestionManager = SaveData2.GetClass<GameQuestionManager>("question",QuestionManager);
		AnswerManger = SaveData2.GetClass<GameBattleAnswerManager>(GameBattleAnswerManager.SAVE_KEY,AnswerManger);
	}

	/// <summary>
	/// 上記のセーブ処理でエラーが出たら、
	/// バトルデータを削除して、
	/// </summary>
	/// <returns>失敗してエラー判定ならfalse</returns>
	public static bool SaveTry () {
		//問題のセーブデータの保存
		try {
			// After a first failure the battle file is blanked and the save is tried once more.
			// Only a second failure is logged to analytics and returns false.
			Save();
		}
		catch (Exception e) {
			Debug.Log(e);
			try {
				BattleDataOnlyDelete();
				Save();
			}
			catch (Exception ex) {
				Debug.Log(ex);
				//念の為、解析
				AnalyticsManager.Instance.SendEvent("gamebattle_save_error2", new Dictionary<string,object>(){{"ex", ex.Message}});

				return false; //エラー報告
			}
		}

		return true; //成功
	}

	/// <summary>
	/// バトルデータを保存する
	/// </summary>
	public static void Save () {
		// The current UI state is captured only when the battle UI exists. Otherwise the last
		// recorded nowBattleState is saved.
		if (BattleUIAction.Instance != null) {
			nowBattleState = BattleUIAction.Instance.NowBattleState;
		}
		userId = UserModel.myUser.userId;
		// The battle file is written first, and then QuizSave stores the question, answer and
		// system managers through SaveData2 and flushes it.
		UniSave.SaveRaw(CreateSave(), savePath2);
		QuizSave();
	}
	public static void QuizSave() {
		QuestionManager.Save();
		AnswerManger.Save();
		SystemManager.Save();
		SaveData2.Save();
	}

	/// <summary>
	/// セーブデータ削除
	/// </summary>
	public static void BattleDataRefresh () {
		// Discards both the stored battle file and SaveData2, then calls Reset for the live state.
		BattleDataOnlyDelete();
		SaveData2.Clear();
		SaveData2.Save();
		Reset();
	}

	public static void BattleDataOnlyDelete () {
		//エラーなどでセーブができない場合は削除して始め直し
		//記録ファイルを空データに
		try {
			// Writing an empty string is tried first, because CheckInitSave and Load2 treat empty
			// contents as no saved battle. Deleting the file is the fallback, and a failure there
			// is only logged.
			UniSave.SaveRaw(string.Empty, savePath2);
		}
		catch (Exception e) {
			Debug.Log(e);
			try {
				UniSave.DeleteFile(savePath2);
			}
			catch (Exception ex) {
				Debug.Log(ex);
			}
		}
	}

	/// <summary>
	/// 結果タイム送信用のセーブデータを作成
	/// </summary>
	/// <returns>The result.</returns>
	public static string CreateResult() {
		// Uses JsonObject rather than JsonUtility and adds the used and possible item lists under
		// keys 2 and 6, which CreateSave leaves out. The whole JSON string is then encrypted.
		return CustomString.EncryptString(JsonObject.JsonEncode(new Dictionary<int, string> {
			{1, JsonObject.JsonEncode(dataFlg)},
			{2, JsonObject.JsonEncode(ItemManger.UsetemList)},
			{3, JsonObject.JsonEncode(UnitManager.GenerateSave())},
			{4, JsonObject.JsonEncode(textData)},
			{6, JsonObject.JsonEncode(ItemManger.PossibleItemList)}
		}));
	}

	/// <summary>
	/// セーブデータ作成
	/// </summary>
	/// <returns>The save.</returns>
	public static string CreateSave () {
		// Each part is serialized on its own and stored as a string value, so Load2 decodes in the
		// same two steps. Dictionaries are wrapped in JsonUtilitySerialization because JsonUtility
		// cannot serialize a Dictionary directly.
		return JsonUtility.ToJson(new JsonUtilitySerialization<int, string>(new Dictionary<int, string> {
			{1, JsonUtility.ToJson(new JsonUtilitySerialization<int,int>(dataFlg))},
			{3, JsonUtility.ToJson(UnitManager)},
			{4, JsonUtility.ToJson(new JsonUtilitySerialization<int, string>(textData))}
		}));
	}

	/// <summary>
	/// 初期化が必要なセーブ状態か
	/// </summary>
	/// <returns>The save.</returns>
	public static bool CheckInitSave () {
		// True when a non-empty battle file exists. A read error also returns true, so a failing
		// read is treated like a saved battle.
		try {
			string loadData = UniSave.LoadRawString(savePath2);
			return ! CustomString.IsNullOrEmpty(loadData);
		}
		catch (Exception e) {
			Debug.Log(e);
			return true;
		}
	}

	/// <summary>
	/// バトルイベントリストをリセットする。
	/// </summary>
	public static void ResetBattleEvent() {
		// Assigns a new list instead of clearing the old one, so a list already passed to
		// BattleEventProcess is not emptied while it is in use.
		battleEvents = new List<GameBattleEvent>();
	}

	/// <summary>
	/// ターン行動ルーチン
	/// </summary>
	/// <param name="battleUnit">Battle unit.</param>
	public static void ExecuteBattleUnitAction (GameBattleUnit battleUnit, int type = 0) {
		// type is JUDGE_CORRECT or JUDGE_NG. A fresh command process is built for each action and
		// run immediately.
		BattleCommandProcess battleCommandProcess = new BattleCommandProcess(battleUnit, type);
		battleCommandProcess.ExecuteCommandAction();
	}

	/// <summary>
	/// バトルのターン終了時の処理を実行する。
	/// </summary>
	public static void BattleTurnEndProcess(bool enemy) {
		// Clear and loss are checked once before the loop, so effects run for one unit cannot stop
		// later units in the same call. Every alive unit's display gets its HP and MP, but only
		// units on the side given by enemy run turn-end effects.
		List<GameBattleUnit> list = GetUnitByAlive();
		bool isClear = CheckClear();
		bool isPlayerLose = CheckPlayerLose();
		foreach(GameBattleUnit battleUnit in list) {
			if (battleUnit == null || battleUnit.reference == null) continue;
			battleUnit.reference.UpdateRightNowUnit(battleUnit.nowHp, battleUnit.nowMp);
			//リストのユニットが対象でない場合はスキップ
			if (battleUnit.IsEnemy != enemy) continue;
			// Each unit on that side starts from an empty event list, so its own
			// BattleEventProcess runs only the events its effects queued.
			ResetBattleEvent();
			if (!isClear && !isPlayerLose) {
				GameBattleEffect.ExecuteTurnEndEffect(battleUnit);
				GameBattleEffect.ExecuteBattleEnd(battleUnit);
				battleUnit.ResetCommand();
				BattleEventProcess battleEventProcess = new BattleEventProcess();
				battleEventProcess.ExecuteBattleEventAction(battleEvents);
			}
		}
		//ターン終わりの処理が無い場合でも処理を実行させる。
		ResetBattleEvent();
	}

	/// <summary>
	/// Same shape as BattleTurnEndProcess, but it only resets commands and runs the after-command
	/// MP recovery, and it does not refresh displays of the other side's units.
	/// </summary>
	public static void BattleTurnEndMpRecovery(bool enemy) {
		List<GameBattleUnit> list = GetUnitByAlive();
		bool isClear = CheckClear();
		bool isPlayerLose = CheckPlayerLose();
		foreach(GameBattleUnit battleUnit in list) {
			if (battleUnit == null || battleUnit.reference == null) continue;
			//リストのユニットが対象でない場合はスキップ
			if (battleUnit.IsEnemy != enemy) continue;
			if (!isClear && !isPlayerLose) {
				ResetBattleEvent();
				battleUnit.ResetCommand();
				battleUnit.reference.CommandAfterMpRecovery();
				BattleEventProcess battleEventProcess = new BattleEventProcess();
				battleEventProcess.ExecuteBattleEventAction(battleEvents);
			}
		}
		//ターン終わりの処理が無い場合でも処理を実行させる。
		ResetBattleEvent();
	}

	public static void ActionForDamage(GameBattleUnit targetUnit, GameBattleUnit attacker, int damage,
										bool isCritical = false, bool isWeak = false, bool isDefence = false, bool isBlock = false, int element = 1,
										bool isDead = false, int count = 0, GameBattleEvent effectEvent = null) {
		GameBattleEvent.AddActionForDamage(targetUnit, attacker, damage, isCritical, isWeak, isDefence, isBlock, element, isDead, count, effectEvent);
	}

	public static void ActionForHeal(GameBattleUnit targetUnit, int damage) {
		GameBattleEvent.AddActionForHeal(targetUnit, damage);
	}

	/// <summary>
	/// 死亡者のUI処理
	/// </summary>
	public static void BattleProcessDeadUnit() {
		// Walks all units rather than only alive ones, so units that died this turn are marked
		// dead. HP is pushed to the display of every unit that has a reference.
		List<GameBattleUnit> list = UnitManager.UnitList;
		foreach(GameBattleUnit battleUnit in list) {
			if (battleUnit == null || battleUnit.reference == null) continue;
			if (battleUnit.IsDead) {
				battleUnit.reference.UpdateDeadUnit(true);
			}
			battleUnit.reference.SetHp(battleUnit.nowHp);
		}
	}

    /// <summary>
    /// スコアを加える
    /// </summary>
    /// <param name="num"></param>
    public static void AddScore(int num, bool apply = true) {
		// Zero or negative amounts are ignored, so the score never drops here. With apply false
		// the total changes, but the display waits for a later SetNowScore.
		if (num <= 0) return;
		score += num;
		if (apply) {
			SetNowScore();
		}
    }

	/// <summary>
	/// アクションスピードの設定に合わせてスコアを表示させる
	/// </summary>
	public static void SetNowScore () {
		// Without a battle UI or score action, nothing is shown and the stored score is untouched.
		BattleUIAction ui = Battle.BattleUIAction.Instance;
		if (ui == null) return;
		BattleUIScoreAction action = ui.GetScoreAction();
		if (action != null) {
			action.PlayAddScore();
			action.SetTartget(score);
		}
	}

	public static void PlayScorePlus(string text) {
		BattleUIAction ui = Battle.BattleUIAction.Instance;
		if (ui == null) return;
		BattleUIScoreAction action = ui.GetScoreAction();
		if (action != null) {
			action.PlayScorePlus(text);
		}
	}

    /// <summary>
    /// 標準の戦闘スピードを返します
    /// </summary>
    /// <returns>The default battle speed.</returns>
    public static float GetDefaultBattleSpeed () {
		return 1.5f;
	}

    /// <summary>
    /// プレイヤー向け戦闘スピードをかえす
    /// </summary>
    /// <returns>The battle speed.</returns>
    public static float GetBattleSpeed () {
		// Multi battles always use 1.5 + 2 = 3.5 and ignore the option. Otherwise each option step
		// adds 1, so option 0 gives 1.5 and option 2 gives 3.5.
		float speed = GetDefaultBattleSpeed();
		if(isMultiBattle) {
			return speed + 2f;
		}
		return speed + 1f * UserModel.myUser.OptionSpdOption;
	}


    /// <summary>
    /// 标准游戏内整体速度
    /// </summary>
    /// <returns>The default game speed.</returns>
    public static float GetDefaultGameSpeed () {
		return 1f;
	}

	/// <summary>
	/// A new phase restarts turn at 1 and clears the per-turn kill count, while totalTurn keeps
	/// counting across phases.
	/// </summary>
	public static void ChangePhase () {
		phase++;
		turnKillNum = 0;
		turn = 1;
    }

	/// <summary>
	/// Advances both counters. Only ChangePhase resets turn, so totalTurn is the running count for
	/// the whole battle.
	/// </summary>
	public static void ChangeTurn() {
		turn++;
		totalTurn++;
	}
}

/// <summary>
/// ゲームちょくせつの管理クラス
/// クイズの管理クラスに移行予定
/// </summary>
[Serializable]
public class GameBattleAnswerManager {

	/// <summary>
	/// The key under which Save stores this manager in SaveData2 and under which Load and Load2
	/// read it back.
	/// </summary>
	public static string SAVE_KEY = "anserData";

	[SerializeField]
	List<GameBattleAnswerData> answerDataList = new List<GameBattleAnswerData>();

	public List<GameBattleAnswerData> AnswerDataList {
		get {
			return answerDataList;
		}
	}

	/// <summary>
	/// This and RightAnswerDataList return a new filtered list each call, so changing the result
	/// does not change the manager.
	/// </summary>
	public List<GameBattleAnswerData> PlayerAnswerDataList {
		get {
			return answerDataList.FindAll (x => x.isPlayer == true);
		}
	}

	public List<GameBattleAnswerData> RightAnswerDataList {
		get {
			return answerDataList.FindAll (x => x.isFirstRight == true);
		}
	}

	public int AnswerCount {
		get {
			return answerDataList.Count;
		}
	}

	/// <summary>
	/// クイズの平均解答時間を取得
	/// </summary>
	public float AnswerAverageTime {
		// With no records it returns 100 instead of dividing by zero. Otherwise it returns the
		// mean AnswerTime, so answers of 2 and 4 seconds give 3.
		get {
			float time = 0;
			if (CustomList.IsEmpty(AnswerDataList)) {
				return 100f;
			}
			foreach(GameBattleAnswerData a in AnswerDataList) {
				time += a.AnswerTime;
			}
			return time / AnswerDataList.Count;
		}
	}

	/// <summary>
	/// 正解率
	/// </summary>
	public float AnswerRightRate {
		// The percentage of records whose first push was right, so 3 of 4 gives 75. An empty list
		// gives 0.
		get {
			int right = 0;
			int total = 0;
			float rate = 0;
			foreach(GameBattleAnswerData a in AnswerDataList) {
				if (a.isFirstRight) {
					right++;
				}
				total ++;
			}
			if (total > 0) {
				rate = ((float) right / (float) total) * 100f;
			}
			return rate;
		}
	}

	public void Save() {
		SaveData2.SetClass<GameBattleAnswerManager>(SAVE_KEY,this);
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset () {
		answerDataList.Clear();
		reportIdList.Clear();
	}

	public void Init () {
	}

	[Serializable]
	public class GameBattleAnswerData {
		/// <summary>
		/// Starts at -1 so IsUsed stays false until a push sets a positive time. The setter clamps
		/// negatives to 0, which also leaves IsUsed false.
		/// </summary>
		[SerializeField]
		float answerTime = -1;

		/// <summary>
		///  回答時間
		/// </summary>
		public float AnswerTime {
			get {
				return answerTime;
			}
			set {
				answerTime = value;
				if (answerTime < 0) {
					answerTime = 0;
				}
			}
		}
		public bool IsUsed {
			get {
				return answerTime > 0;
			}
		}
		/// <summary>
		/// 警告を押した回数
		/// </summary>
		public int pushNum;
		/// <summary>
		/// 一発目が正解か
		/// </summary>
		public bool isFirstRight;

		/// <summary>
		/// 問題が外部じゃない場合、正解の問題が送られてくるので正解かはこちで管理する
		/// </summary>
		public bool isRight;
		/// <summary>
		/// 回答の種類 データ追加順 
		///				0 なし
		/// 1	正解率UPスキル
		/// 2	１発目正解
		/// 3	２発目以降正解
		/// 4	解答時間が短いボーナス
		/// 5	不正解
		/// </summary>
		public int answerType = -1;

		
		/// <summary>
		/// クイズモデル
		/// </summary>
		public GameQuestionModel question;

		/// <summary>
		/// パネルスキル対象者
		/// </summary>
		/// <value>The get panel skill.</value>
		public MasterPanelSkillModel GetPanelSkill {
			get {
				if (question == null) {
					return MasterPanelSkillModels.Instance.DefaultPanelSkill;
				}
				return question.masterPanelSkill;
			}
		}

		/// <summary>
		/// プレイヤーか否か
		/// </summary>
		public bool isPlayer = true;


		public GameBattleAnswerData() {

		}

		public GameBattleAnswerData(GameQuestionModel gameQuestion, bool player=true) {
			question = gameQuestion;
			isPlayer = player;
		}

		/// <summary>
		/// Every push increments pushNum and overwrites isRight with the latest result. Time,
		/// isFirstRight and the append to AnswerManger happen only while the record is unused, so a
		/// push at time 0 leaves it unused and a later push takes that branch again.
		/// </summary>
		public void PushAnswer(bool right, float time) {
			pushNum ++;
			isRight = right;
			if (!IsUsed) {
				AnswerTime = time;
				isFirstRight = right;
				GameBattle.AnswerManger.AnswerDataList.Add(this);
			}
		}

		/// <summary>
		/// タイプの定義
		/// </summary>
		public void SetAsnwerType(bool right , int pushNum, bool isAnswerSkill) {
			// Branches on the isRight field rather than the right parameter, and on the pushNum
			// passed in. A right answer on push 1 gives 1 with the answer skill or 2 without; push
			// 2 gives 3, push 3 gives 4, and any other count or a wrong answer gives 5.
			if (isRight) {
				switch (pushNum) {
				case 1:
					if (isAnswerSkill) {
						answerType = 1;
					}
					else {
						answerType = 2;
					}
					break;
				case 2:
					answerType = 3;
					break;
				case 3:
					answerType = 4;
					break;
				default:
					answerType = 5;
					break;
				}
			}
			else {
				//不正解
				answerType = 5;
			}
		}
	}

	/// <summary>
	/// Read by IsReportId and cleared by Reset together with the answer records.
	/// </summary>
	List<int> reportIdList = new List<int>();

	public List<int> ReportIdList {
		get {
			return reportIdList;
		}
	}

	/// <summary>
	/// 報告したidリスト
	/// </summary>
	/// <returns><c>true</c>, if report identifier was ised, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool IsReportId (int id) {
		return reportIdList.Contains(id);
	}

	public void LogShowAnswerData () {
	}

	/// <summary>
	/// アンケートに送りこむための文字列作成
	/// 
	/// 					* 0 不正解
	/// 					* 1	１発目正解
	/// 					* 2	２発目以降正解
	/// * 	どのジャンルか * isRight 回答時間
	/// [46,0,0.05]
	/// </summary>
	/// <returns>resultAnswerDataList</returns>
	public string ToResultData () {
		// Only player records are used. Each question id maps to [1 or 0 for first right, answer
		// time in whole hundredths, genre, question index, relation id], so 1.234 seconds becomes
		// 123. The JSON is encrypted before it is returned.
		Dictionary<int, List<int>> reqData = new Dictionary<int, List<int>>();
		foreach (var player in answerDataList)
		{
			if (!player.isPlayer)
				continue;

			if (player.question != null)
			{
				QuestionDataModel qdm = player.question.question;
				if (qdm != null)
				{
					int questionId = qdm.id;
					int genreId = player.question.genreType;

					var list = new List<int> { player.isFirstRight ? 1 : 0, (int)(player.AnswerTime * 100.0f), genreId, qdm.questionIndex, qdm.masterQuestionRelationId };
                    CustomDictionary.AddOrReplase(reqData, questionId, list);
                }
            } else {
                // A record without a question is logged and left out of the result.
                Debug.Log("データの不具合");
            }
        }

        string resultAnswerDataList = JsonObject.JsonEncode(reqData);

		resultAnswerDataList = CustomString.EncryptString(resultAnswerDataList);

		return resultAnswerDataList;
	}

	/// <summary>
	/// 走っているクエストの4つのクイズの回答のカウント数
	/// 回答なしはリストに入っていないため数えない
	/// </summary>
	/// <returns>The answer count list.</returns>
	public List<int> CalcAnswerCountList () {
		//0:正解率UPスキル
		//1:１発目正解
		//2:２発目以降正解
		//3:解答時間が短いボーナス
		//4:不正解
		List<int> result = new List<int>(){0,0,0,0,0};
		// answerType 1 to 4 map to slots 0 to 3, and anything else, including 5 and the unset -1,
		// lands in slot 4. For types 2, 2 and 5 the result is [0,2,0,0,1].
		foreach(GameBattleAnswerData g in AnswerDataList) {
			switch (g.answerType){
			case 1:
				result[0] += 1;
				break;
			case 2:
				result[1] += 1;
				break;
			case 3:
				result[2] += 1;
				break;
			case 4:
				result[3] += 1;
				break;
			default:
				result[4] += 1;
				break;
			}
		}
		return result;
	}
}


/// <summary>
/// バトルアリーナデータ管理
/// </summary>
[Serializable]
public class GameBattleArenaManager {
	public GameBattleArenaManager () {
	}

	/// <summary>
	/// Only the enemy-answer flag is reset; the wrong-answer display list keeps its contents until
	/// the next CalcEnemyAnswer.
	/// </summary>
	public void Init () {
		IsEnemyAnswer = false;
	}

	/// <summary>
	/// Starts a new answer record for the question and hands it to that side's battle data,
	/// together with the answer-skill time and that side's units; the player side includes helpers.
	/// </summary>
	public void PushGenre (GameQuestionModel q, bool isPlayer) {
		GameBattleAnswerManager.GameBattleAnswerData answerData = new GameBattleAnswerManager.GameBattleAnswerData(q, isPlayer);
		if (isPlayer) {
			GameBattle.SystemManager.PlayerGameBattleData.Init(GameBattle.SystemManager.AnswerSkillTime, answerData, BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper());
		}
		else {
			GameBattle.SystemManager.EnemyGameBattleData.Init(GameBattle.SystemManager.AnswerSkillTime, answerData, BaseGameBattle.UnitManager.GetUnitByEnemies());
		}
	}

	/// <summary>
	/// テスト用にプレイヤーを前提としたクイズデータを押す
	/// </summary>
	/// <param name="right">If set to <c>true</c> right.</param>
	/// <param name="nowTime">Now time.</param>
	public void PushAnswer (bool right, float nowTime, bool isPlayer) {
		if (isPlayer) {
			// The elapsed time is pushed, so with a 20-second limit and 15 seconds left the record
			// gets 5.
			GameBattle.SystemManager.PlayerGameBattleData.PushAnswer(right, GameBattle.SystemManager.QuestionTimeMax - nowTime); // nowTimeが残り時間なので...
		}
		else {
			GameBattle.SystemManager.EnemyGameBattleData.PushAnswer(right, GameBattle.SystemManager.QuestionTimeMax - nowTime); // nowTimeが残り時間なので...
		}
	}

	public bool IsEnemyAnswer {get; set; }

	List<float> showAnswerList = new List<float>();

	public List<float> ShowAnswerList {
		get {
			return showAnswerList;
		}
	}


	/// <summary>
	/// 敵の回答時間と警告回数を計算する。
	/// </summary>
	public void CalcEnemyAnswer (MasterArenaRankModel arenaRank) {
		// time is the remaining time at which the enemy answers. It is pushed num times with only
		// the last push right, and because PushAnswer subtracts it from the limit, each record's
		// elapsed time equals the rank's answer time. For example, 20 minus 6 gives time 14, which
		// records 6.
		float time = GameBattle.TimerMax - arenaRank.CalcAnswerTime();
		int num = arenaRank.CalcPushNum();
		for (int i = 0; i < num; i++) {
			GameBattle.ArenaManager.PushAnswer(i + 1 == num, time, false);
		}
		showAnswerList.Clear();
		// Draws num - 1 wrong-answer moments between the answer time and the limit, which are
		// earlier in the countdown. They are sorted in descending order so index 0 is reached
		// first as the clock falls. For num 3 there are two entries; for num 1 or 0 the list stays
		// empty.
		while (num > 1) {
			num --;
			showAnswerList.Add(UnityEngine.Random.Range(time, GameBattle.TimerMax));
		}
		showAnswerList.Sort((x, y) =>{
			if(x < y){
				return 1;
			}else if (x > y){
				return -1;
			}else{
				return 0;
			}
		});
	}

	/// <summary>
	/// Pops at most one entry per call, once qTime is below the largest remaining entry, so each
	/// drawn wrong answer is reported exactly once.
	/// </summary>
	public bool CheckShowWrongAnswer (float qTime) {
		if (CustomList.IsEmpty(showAnswerList)) {
			return false;
		}
		if (showAnswerList[0] > qTime) {
			float time = CustomList.GetAndRemove<float>(showAnswerList, 0);
			Debug.Log(time);
			return true;
		}
		return false;
	}

	public string DisplayTurn {
		get {
			// Empty when turn ends are disabled. Otherwise it shows totalTurn capped at turnMax,
			// so turn 12 of 10 shows "10/10".
			if (!BaseGameBattle.IsEnableTurnEnd()) {
				return string.Empty;
			}
			int nowTurn = BaseGameBattle.totalTurn;
			
			if (BaseGameBattle.turnMax < nowTurn) {
				nowTurn = BaseGameBattle.turnMax;
			}
			return CustomString.Formats("{0}/{1}", nowTurn, BaseGameBattle.turnMax);
		}
	}
}
