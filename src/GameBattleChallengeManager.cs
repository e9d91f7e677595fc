/*
 * Computes challenge-dungeon score bonuses from score rules that Init loads for the current
 * dungeon. Each rule has a type, a conditionValue and a value. CalcSetScoreTurnEnd and
 * CalcSetScoreResult each clear scoreResultDic and refill it with (bonus, measured value) pairs
 * keyed by score type. The turn-end path adds its bonuses straight to BaseGameBattle.score, while
 * the result path returns its total. Both do nothing unless the quest is a score quest, and with
 * no dungeon loaded every rule lookup falls back to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using Battle;

/// <summary>
/// チャレンジクエストクラス
/// </summary>
public class GameBattleChallengeManager {
	/// <summary>
	/// スコア名前、値
	/// </summary>
	public Dictionary<int, Tuple<int, float>> ScoreResultDic {
		get {
			return scoreResultDic;
		}
	}
	/// <summary>
	/// スコア名前、値、ex
	/// </summary>
	public Dictionary<int, Tuple<int, float, string>> CreateScoreResultDic {
		get {
			var d = new Dictionary<int, Tuple<int, float, string>> ();
			foreach (var a in ScoreResultDic) {
				// The extra name comes from the shared GameBattle.ChallengeManager instance, not
				// from this object, so it follows that instance's score list.
				var e = new Tuple<int, float, string> (a.Value.Item1, a.Value.Item2, GameBattle.ChallengeManager.ScoreNameEx (a.Key));
				d.Add (a.Key, e);
			}
			return d;
		}
	}
	/// <summary>
	/// ターンキル数
	/// </summary>
	/// <value>The turn kill number.</value>
	public int TurnKillNum {
		get {
			return turnKillNum;
		}
		set {
			turnKillNum = value;
		}
	}

	int turnKillNum = 0;

	Dictionary<int, Tuple<int, float>> scoreResultDic = new Dictionary<int, Tuple<int, float>> ();
	List<MasterChallengeDungeonScoreModel> scoreList = new List<MasterChallengeDungeonScoreModel> ();

	/// <summary>
	/// Returns the value of the first rule of this type, or def when the list has none.
	/// </summary>
	int ScoreListValue(int type,int def = 0) {
		var s = scoreList.Find (x => x.type == type);
		if (s != null)
			return s.value;
		return def;
	}
	/// <summary>
	/// Matches the condition value exactly, so a count with no rule of its own gets def instead of
	/// a nearby rule.
	/// </summary>
	int ScoreListValue(int type,int cond,int def) {
		var s = scoreList.Find (x => x.type == type && x.conditionValue == cond);
		if (s != null)
			return s.value;
		return def;
	}

	/// <summary>
	/// スコア名前
	/// </summary>
	public string ScoreName(int type) {
		var s = scoreList.Find (x => x.type == type);
		if (s != null)
			return s.name;
		return string.Empty;
	}	
	/// <summary>
	/// スコア名前
	/// </summary>
	public string ScoreNameEx(int type) {
		var s = scoreList.Find (x => x.type == type);
		if (s != null)
			return s.name +"  [05E3E3FF]"+ s.nameEx + "[-]";
		return string.Empty;
	}	

	/// <summary>
	/// 全体をクリア
	/// </summary>
	public void AllClear() {
		scoreResultDic.Clear ();
		scoreList.Clear ();
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		// Clears first, so a missing dungeon leaves no rules from an earlier battle.
		AllClear ();
		var dungeon = UserModel.myUser.UserDungeonAction.MasterDungeon;
		if (dungeon == null)
			return;
		scoreList = MasterChallengeDungeonScoreModels.Instance.GetDungeonScores (dungeon.id);
	}
	/// <summary>
	/// ターンエンド時にターンキルスコア計算
	/// 結果に追加
	/// </summary>
	public void CalcSetScoreTurnEnd() {
		if (!GameBattle.QuestManager.IsScore)
			return;
		// Keeps the best kill count of any single turn in BaseGameBattle.turnKillNum, then zeroes
		// the counter for the next turn.
		if (BaseGameBattle.turnKillNum < GameBattle.ChallengeManager.TurnKillNum)
			BaseGameBattle.turnKillNum = GameBattle.ChallengeManager.TurnKillNum;
		GameBattle.ChallengeManager.TurnKillNum = 0;
		scoreResultDic.Clear ();
		// Uses the turn count minus one, raised to at least 1; turns 0, 1 and 2 all score as turn
		// 1.
		var turn = BaseGameBattle.turn - 1;
		if (turn <= 0)
			turn = 1;
		var bonus = GetScoreSpeedClear (turn);
		scoreResultDic.AddOrReplase (5, new Tuple<int, float> (bonus, turn));
		BaseGameBattle.score += bonus;
		// The kill bonus uses the best turn so far, not the turn just ended.
		var killNum = BaseGameBattle.turnKillNum;
		var killBonus = GetScoreTurnKillNum (killNum);
		scoreResultDic.AddOrReplase (9,new Tuple<int, float> (killBonus, killNum));
		BaseGameBattle.score += killBonus;
	}
	/// <summary>
	/// リザルト結果にスコアをセットする
	/// </summary>
	public int CalcSetScoreResult() {
		if (!GameBattle.QuestManager.IsScore)
			return 0;
		scoreResultDic.Clear ();
		// Continue数
		var cBonus = GetNoContinueBonus ();
		scoreResultDic.AddOrReplase (8, new Tuple<int, float> (cBonus, GameBattle.QuestManager.ContinueCount));
		// 与えた最大ダメージ
		var damage = GetScoreMaxDamage ();
		scoreResultDic.AddOrReplase (10, new Tuple<int, float> (damage, BaseGameBattle.maxDamage));
		// 平均回答時間
		var time = GameBattle.AnswerManger.AnswerAverageTime;
		var speed = GetScoreAnswerSpeed ((int)time);
		scoreResultDic.AddOrReplase (11, new Tuple<int, float> (speed, time));
		// ノーミス回答率
		var rate = GameBattle.AnswerManger.AnswerRightRate;
		var right = GetScoreRightRate ((int)rate);
		scoreResultDic.AddOrReplase (12, new Tuple<int, float> (right, rate));
		// 難問想起回数
		var rateQ = GetScoreDifficutQuestionRate ();
		var retQ = GetScoreDifficutQuestion (rateQ);
		scoreResultDic.AddOrReplase (13, new Tuple<int, float> (retQ, rateQ));
		// The total is only returned; unlike the turn-end path, nothing is added to
		// BaseGameBattle.score here.
		return cBonus + damage + speed + right + retQ;
	}

	/// <summary>
	/// ターンキルスコア前バトル計算
	/// </summary>
	public int GetScoreSpeedClear(int turn) {
		var list = scoreList.FindAll (x => x.type == 5);
		// Sorted ascending, the first threshold at or above the turn wins: with thresholds 3, 5
		// and 10, turn 4 gets the rule for 5, and turn 11 gets 0.
		list.Sort((x,y)=>{
			return  x.conditionValue - y.conditionValue;
		});
		foreach (var item in list) {
			if (turn <= item.conditionValue) {
				return item.value;
			}
		}
		return 0;
	}
	/// <summary>
	/// 最大ダメージスコア
	/// </summary>
	public int GetScoreMaxDamage() {
		var rate = ScoreListValue(10,0);
		// The rule value is a percent of the max damage, floored: 150 with 1000 damage gives 1500.
		rate = Mathf.FloorToInt(rate * 0.01f * BaseGameBattle.maxDamage);
		return rate;
	}
	/// <summary>
	/// ノーコンテニューボーナス
	/// </summary>
	public int GetNoContinueBonus() {
		// Pays only when the final phase was reached and no continue was used.
		if (BaseGameBattle.phaseMax > BaseGameBattle.phase)
			return 0;
		if (GameBattle.QuestManager.ContinueCount > 0)
			return 0;
		return ScoreListValue (8, 0);
	}
	/// <summary>
	/// 1バトル計算スコア
	/// 与ダメ
	/// </summary>
	public int GetScoreDamage(int damage) {
		var per = ScoreListValue(1,0);
		per = Mathf.FloorToInt (per * 0.01f * damage);
		return per;
	}
	/// <summary>
	/// 1バトル計算スコア
	/// 弱点倍率
	/// </summary>
	public int GetScoreWeakDamage(int damage) {
		var per = ScoreListValue(2,0);
		per = Mathf.FloorToInt (per * 0.01f * damage);
		return per;
	}
	/// <summary>
	/// 平均回答時間スコア
	/// </summary>
	public int GetScoreAnswerSpeed(int time) {
		// Same threshold search as the speed clear; the caller truncates the average time to an
		// int first.
		var list = scoreList.FindAll (x => x.type == 11);
		list.Sort((x,y)=>{
			return  x.conditionValue - y.conditionValue;
		});
		foreach (var item in list) {
			if (time <= item.conditionValue) {
				return item.value;
			}
		}
		return 0;
	}
	/// <summary>
	/// ノーミス回答率スコア
	/// </summary>
	public int GetScoreRightRate(int rate) {
		var list = scoreList.FindAll (x => x.type == 12);
		// Sorted descending, the highest threshold not above the rate wins: with 90, 70 and 50, a
		// rate of 75 gets the rule for 70.
		list.Sort((x,y)=>{
			return  y.conditionValue - x.conditionValue;
		});
		foreach (var item in list) {
			if (rate >= item.conditionValue) {
				return item.value;
			}
		}
		return 0;
	}
	/// <summary>
	/// 難問想起回数スコア
	/// </summary>
	public float GetScoreDifficutQuestionRate() {
		var s = scoreList.Find(x=>x.type == 13);
		if (s == null)
			return 0;
		// conditionValue is how many right answers to average; 0 turns the score off.
		var num = s.conditionValue;
		if (num == 0)
			return 0;
		var list = GameBattle.AnswerManger.RightAnswerDataList;
		// Sorts the answer manager's list in place by questionRate cast to int, lowest first, then
		// averages up to num of them: rates 10, 20 and 40 with num 2 give 15.
		list.Sort ((x, y) => {
			return (int)x.question.questionRate - (int)y.question.questionRate;
		});
		var cnt = 0;
		var rate = 0f;
		foreach (var item in list) {
			rate += item.question.questionRate;
			cnt++;
			if (cnt >= num)
				break;
		}
		if (rate <= 0)
			return 0f;
		rate /= cnt;
		return rate;
	}
	/// <summary>
	/// 難問問題想起スコア
	/// </summary>
	public int GetScoreDifficutQuestion(float rate) {
		if (rate <= 0)
			return 0;
		var s = scoreList.Find(x=>x.type == 13);
		if (s == null)
			return 0;
		// Squares the gap to 100 and divides by 100, so rate 15 gives 72.25 and a rule value of 10
		// gives 722; rates above 90 fall below 1 and score 0.
		rate = Mathf.Pow (100 - rate, 2) / 100;
		if (rate < 1)
			return 0;
		var score = s.value;
		return (int)(rate * score);
	}
	/// <summary>
	/// ターンキルスコア
	/// </summary>
	/// <param name="killNum">Kill number.</param>
	public int GetScoreTurnKillNum(int killNum) {
		// Counts of zero or less score nothing without a rule lookup.
		if (killNum <= 0)
			return 0;
		var score = ScoreListValue(9,killNum,0);
		return score;
	}

}
