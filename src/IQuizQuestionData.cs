/*
 * Contract for quiz question data: two integer rate lists, two float time values and an integer
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IQuizQuestionData {
	List<int> ElementRateData();
	List<int> PanelSkillRateData();
	float anserTime{get;}
	float anserSkillTime{get;}
	int safeWrongCount{get;}
}
