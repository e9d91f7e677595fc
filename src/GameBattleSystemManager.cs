/*
 * Holds the battle state for a question-and-answer fight: question timing, combo counters and two
 * GameBattleData slots, with index 0 for the player and index 1 for the enemy. The state is saved
 * to and read back from SaveData2 under saveName. In a round, PushGenre first prepares the player
 * slot with the answer data and the units' passive bonuses. PushAnser then records the answer with
 * an elapsed time of QuestionTimeMax minus the remaining time. The nested GameBattleData uses
 * answer time and push count to pick the panel skill and the damage rate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameBattleSystemManager
{
    string saveName;


    /// <summary>
    /// Treated as time remaining: PushAnser(bool) passes it as nowTime, and the elapsed time is
    /// derived as QuestionTimeMax minus it.
    /// </summary>
    float queationTime;

	const float defaultQuestionTime = 20.0f;
	float questionTimeMax;

	int comboNum;
	int maxComboNum;
	
	const float defaultAnswerSkillTime = 5.0f;
	private float answerSkillTime;
	

	public List<GameBattleData> gameBattleDataList;


	public GameBattleSystemManager()
	{
		saveName = "battleSystem";
		questionTimeMax = defaultQuestionTime;
		answerSkillTime = defaultAnswerSkillTime;

		List<GameBattleData> gBD = new List<GameBattleData> ();
		gBD.Add (new GameBattleData());
		gBD.Add (new GameBattleData());
		gameBattleDataList = gBD;
	}

	public GameBattleSystemManager(string savename)
	{
		saveName = "battleSystem";
		questionTimeMax = defaultQuestionTime;
		answerSkillTime = defaultAnswerSkillTime;

		List<GameBattleData> gBD = new List<GameBattleData> ();
		gBD.Add (new GameBattleData());
		gBD.Add (new GameBattleData());
		gameBattleDataList = gBD;


		saveName = savename;
	}

	public void Reset()
	{
		comboNum = 0;
		maxComboNum = 0;

		// Init(true) also clears answerSubNum and the per-slot comboNum, which the plain Init
		// keeps between questions.
		gameBattleDataList[0].Init(true);
		gameBattleDataList[1].Init(true);
		SaveData2.SetClass<GameBattleSystemManager>(saveName,this);
	}

	public void Save()
	{
		SaveData2.SetClass<GameBattleSystemManager>(saveName,this);
	}

	public GameBattleSystemManager Load()
	{
		GameBattleSystemManager tempGBSM = SaveData2.GetClass<GameBattleSystemManager>(saveName,this);

		// These four values are copied from the live instance onto the loaded one, so timing and
		// wrong-count settings come from the current object, not from the saved data.
		tempGBSM.QuestionTime = this.QuestionTime;
		tempGBSM.QuestionTimeMax = this.QuestionTimeMax;
		tempGBSM.SafeWrongCount = this.SafeWrongCount;
		tempGBSM.AnswerSkillTime = this.AnswerSkillTime;

		return tempGBSM;
	}

	public void Init()
	{
		gameBattleDataList[0].Init();
		gameBattleDataList[1].Init();
	}

	public float QuestionTime 
	{ 
		get 
		{ 
			return queationTime; 
		}
		set
		{ 
			queationTime = value; 
		}

	}

	public float QuestionTimeMax
	{ 
		get 
		{ 
			return questionTimeMax; 
		}
		set
		{ 
			questionTimeMax = value; 
		}

	}


	public void PushGenre(GameQuestionModel q)
	{
		var answerData = new GameBattleAnswerManager.GameBattleAnswerData(q, true);

		// Only the player slot is prepared here; the enemy slot is left as it was.
		PlayerGameBattleData.Init(AnswerSkillTime, answerData, BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper());
	}



	public void PushAnser(bool right)
	{

		PushAnser (QuestionTime,right);
	}


	/// <summary>
	/// With QuestionTimeMax 20 and nowTime 14, the slot records an answer time of 6.
	/// </summary>
	public void PushAnser(float nowTime, bool right)
	{
		PlayerGameBattleData.PushAnswer (right, QuestionTimeMax - nowTime);
	}


	public int SafeWrongCount
	{
		get;set;
	}


	public int ComboNum
	{ 
		get 
		{ 
			return comboNum; 
		} 
		set
		{
			// maxComboNum is a high-water mark: combos of 3, then 0, then 2 leave it at 3.
			comboNum = value;
		
			if(maxComboNum < comboNum)
			{
				maxComboNum = comboNum;
			}

		}
	}
	

	public int MaxComboNum
	{ 
		get 
		{ 
			return maxComboNum; 
		} 
		set
		{
			maxComboNum = value;
		}
	}

	public float AnswerSkillTime
	{ 
		get 
		{ 
			return answerSkillTime; 
		} 
		set
		{
			answerSkillTime = value;
		}
	}


	public List<string> ProcChoices(List<string> list)
	{
		// Shuffle's result is what gets returned, so callers must use the return value.
		list = CustomList.Shuffle<string> (list);
		return list;

	}



	public GameBattleData PlayerGameBattleData
	{
		get
		{	return gameBattleDataList[0];}
	}


	public GameBattleData EnemyGameBattleData
	{
		get
		{	return gameBattleDataList[1];}
	}




	[System.Serializable]
	public class GameBattleData
	{
		public GameBattleAnswerManager.GameBattleAnswerData answerData;
		public int	answerSubNum;
		public float addAnswerSkillTime;
		public float answerTime;
		
		public float answerSkillTime;//初期設定値
		
		public int	comboNum;

		public bool isEnablePanelSkill = true;


		public int PushNum
		{
			get
			{
				if(answerData != null)
				{
					return answerData.pushNum;
				}
				return 0;
			}
		}



		public int AnswerType
		{
			get
			{
				if(answerData != null)
				{
					return answerData.answerType;
				}
				return 0;
			}
		}


		/// <summary>
		/// Keeps the largest bonus rather than a sum: passives of 2 and 3 give 3.
		/// </summary>
		private void SetAnswerSkillTime(float time)
		{
			if(addAnswerSkillTime < time)
			{	
				addAnswerSkillTime = time;
			}
		}



		private void SetEnablePanelSkill(bool panelSkill)
		{
			isEnablePanelSkill = panelSkill;
		}

		
		/// <summary>
		/// isReset defaults to false, so per-question setup keeps answerSubNum and comboNum.
		/// </summary>
		public void Init(bool isReset = false)
		{
			answerData = null;
			addAnswerSkillTime = 0;
			
			answerTime = 0;
			
			answerSkillTime = 0;
			isEnablePanelSkill = true;
			if(isReset)
			{
				answerSubNum = 0;
				comboNum = 0;
			}
		}

		
		public void Init(float asTime, GameBattleAnswerManager.GameBattleAnswerData aData, List<GameBattleUnit> unitList)
		{
			Init();
			answerData = aData;
			answerSkillTime = asTime;
			
			foreach(var elm in unitList)
			{
				if(elm != null)
				{
					// Every non-null unit offers this passive value, and SetAnswerSkillTime keeps
					// the highest one.
					int tempValue = elm.GetPassiveValue(218);
					SetAnswerSkillTime(tempValue);
				}
			}
		}



		public void PushAnswer(bool right, float aTime)
		{
			if(answerData == null)
			{
				Debug.Log("フローおかしい");
				return;
			}
			// answerTime must be set before SetAsnwerType, because IsAnswerSkillTime reads it.
			answerTime = aTime;
			answerData.PushAnswer(right, aTime);
			answerData.SetAsnwerType (right, answerData.pushNum, IsAnswerSkillTime());

			// A first-try answer (pushNum 1) extends the combo; any answer after a retry resets it
			// to 0.
			if(answerData.pushNum > 1)
			{
				comboNum = 0;
			}
			else
			{
				comboNum++;
			}
		}


		public float PushDamageRate
		{
			get
			{
				var answerD = answerData;
				int replay = 0;
				if(answerD != null)
				{
					// pushNum 3 gives index 2. If the rate list has only 2 entries, the next check
					// clamps the index to 1, so extra retries reuse the last rate.
					replay = answerD.pushNum - 1;
				}
				if(replay < 0)
				{replay = 0;}

				var list = MasterDefineModel.GetBattleConfigData().AnswerCountDamageRate;

				if(list.Count <= replay)
				{
					replay = list.Count-1;
				}

				return list[replay];
			}
		}







		/// <summary>
		/// パネルスキル
		/// </summary>
		/// <returns>The select panel skill.</returns>
		public MasterPanelSkillModel GetSelectPanelSkill
		{
			get
			{

				// Falls back to the default skill when there is no answer or no skill, or when the
				// conditions in IsEnablePanelSkill fail.
				if(answerData == null || answerData.GetPanelSkill == null)
				{
					return MasterPanelSkillModels.Instance.DefaultPanelSkill;
				}
				if(!IsEnablePanelSkill())
				{
					return MasterPanelSkillModels.Instance.DefaultPanelSkill;
				}

				return answerData.GetPanelSkill;
			}
		}


		/// <summary>
		/// Returns true only when the slot's last answer was right on the first push and the unit
		/// shares an element with the list.
		/// </summary>
		public bool IsEnablePrevAnserSkill(GameBattleUnit bu, List<int> elements)
		{
			bool isEPrevASkill = false;

			if(bu == null){return isEPrevASkill;}


			if(   answerData != null
			   && answerData.isRight
			   && answerData.pushNum <= 1
			   )
			{
				isEPrevASkill  = true;			
			}


			if(isEPrevASkill)
			{	 
				isEPrevASkill = bu.IsSameElement(elements);
			}

			return isEPrevASkill;
		}



		/// <summary>
		/// All three conditions are needed: the flag, answering inside the skill window, and a
		/// right first-push answer.
		/// </summary>
		public bool IsEnablePanelSkill()
		{
			if(!isEnablePanelSkill){return false;}


			if(!this.IsAnswerSkillTime()){return false;}

			
			if(   answerData != null
			   && answerData.isRight
			   && answerData.pushNum <= 1
			   )
			{
				return true;			
			}
			return false;
		}


		public bool IsAnswerSkillTime()
		{
			// With a base of 5, a bonus of 3 and an answer time of 6, 6 < 8 gives true; the
			// comparison is strict, so exactly 8 gives false.
			if(answerTime < answerSkillTime + addAnswerSkillTime)
			{	return true;	}

			return false;
		}


		public int PanelElementNum()
		{
			int num = 0;
			if(answerData != null && answerData.question != null)
			{
				num = answerData.question.elements.Count;
			}
			return num;
		}

		public List<int> GetPanelElement()
		{
			List<int> elements = new List<int>();
			if(answerData != null && answerData.question != null)
			{
				// Returns the question's own list, so changes made by the caller reach the
				// question.
				elements = answerData.question.elements;
			}
			return elements;
		}

		/// <summary>
		/// Uses up one spare on a wrong answer and returns true if one was available; right answers
		/// never use one.
		/// </summary>
		public bool AnswerSubProcess(bool isRight)
		{
			if(isRight)
			{
				return false;
			}
			if(answerSubNum > 0)
			{
				answerSubNum -- ;
				return true;
			}
			return false;
		}
	}
	
	public class BattleData
	{
		/// <summary>
		/// Unity-serialized fields, with defaults that apply when the serialized data does not set
		/// them.
		/// </summary>
		[SerializeField]
		List<float> answer_count_damage_rate = new List<float>();
		[SerializeField]
		int base_critical = 5;
		[SerializeField]
		int base_block = 5;
		[SerializeField]
		int normal_attack_value = 70;
		
		
		public int BaseCritical
		{
			get
			{
				return base_critical;
			}
		}
		
		public int BaseBlock
		{
			get
			{
				return base_block;
			}
		}
		
		public int NormalAttackValue
		{
			get
			{
				return normal_attack_value;
			}
		}


		public List<float> AnswerCountDamageRate
		{
			get
			{
				return answer_count_damage_rate;
			}
		}
	}
}
