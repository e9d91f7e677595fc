/*
 * Provides debug tools: jumps to debug scenes, admin API calls that load master animation and quiz
 * data into the local models, a live overlay of unit stats, and a master data cross-check written
 * to the Unity log. Scene methods disable input, load a scene with SceneLoader, wait for
 * OnTransitionFinished and re-enable input. The quiz loaders add fetched questions while keeping
 * the ones already loaded. The unitDetail field is the only shared state and keeps the stats
 * overlay to one instance at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Transition;
using UniRx;
using UnityEngine;

public class DebugController : CommonController
{
    // ユニットステが登録される
    GameObject unitDetail;

    public IEnumerator Viewer()
    {
        GameCore.instance.ActiveClick(false);

        SceneLoader.LoadScene("DebugViewer");
        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
        GameCore.instance.ActiveClick(true);
    }

    public IEnumerator EffectEdit()
    {
        GameCore.instance.ActiveClick(false);

        SceneLoader.LoadScene("DebugEffectEdit");
        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
        GameCore.instance.ActiveClick(true);
    }

    public IEnumerator PlaySound()
    {
        GameCore.instance.ActiveClick(false);

        SceneLoader.LoadScene("DebugPlaySound");
        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
        GameCore.instance.ActiveClick(true);
    }

    // アセットバンドル用にマスタアニメーションをロードする
    public IEnumerator LoadMasterAnimation()
    {
        GameCore.instance.ActiveClick(false);

        GameApi api = new GameApi();
        api.AddParam("scene", "admin/get_master_animation_list");
        api.AddParam("game_key", GameValue.gameKey);
        api.AddParam("user_token", UserModel.myUser.LoginToken);

        yield return ExecuteAndNowLoad(api);
        // Errors are handled through CheckErrorForJson with the None retry status; a null result
        // ends the coroutine with input still disabled.
        JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.None, 0, true);
        if (result == null)
        {
            yield break;
        }
        // Master data from the response is applied first; master_animation is set only when the
        // response contains it.
        GameDataModel.SetDataForMaster(result, false);

        var master = result.GetObject("master_animation");
        if (master != null)
        {
            MasterAnimationModels.Instance.Set(master);
        }

        yield return null;
        GameCore.instance.ActiveClick(true);
    }

    public IEnumerator PlayScenario()
    {
        GameCore.instance.ActiveClick(false);
        SceneLoader.LoadScene("EasyStoryLoader");
        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
        // Once the transition has finished, the root EasyStoryLoader is looked up so that its back
        // button can be shown; if it is missing, the step is skipped.
        EasyStoryLoader act = SceneLoader.GetRootUIComponent<EasyStoryLoader>();
        if (act != null) {
            act.ShowBtnBack(true);
        }

        GameCore.instance.ActiveClick(true);
    }

    public IEnumerator ShowUnitDetail()
    {
        // Only one overlay may be open. Another call does nothing while the window still exists.
        if (unitDetail != null)
        {
            yield break;
        }
        GameCore.instance.ActiveClick(false);

        DebugWarningWindowAction act = DebugWarningWindowAction.Create(30000, string.Empty);
        unitDetail = act.gameObject;
        yield return null;

        // Rebuilds the whole text every 5 frames from the current battle unit list. AddTo ties the
        // subscription to the window object, so it is disposed when the window is destroyed.
        Observable.IntervalFrame(5).Subscribe(_ =>
        {
            string text = string.Empty;
            string line = string.Empty;
            List<GameBattleUnit> list = BaseGameBattle.UnitManager.UnitList;
            for (int i = 0; i < list.Count; i++) {
                line = CustomString.Formats("{2}.{0} Lv:{1}\n", list[i].DisplayName, list[i].unitLv, list[i].id);
                line += "HP:" + list[i].nowHp + "/" + list[i].hp;
                line += " ATK:" + list[i].atk;
                line += " DEF:" + list[i].def;
                line += " MAT:" + list[i].mat;
                line += " MDF:" + list[i].mdf;
                List<GameSkillModel> list2 = list[i].BattleGameSkills;

                for (int j = 0; j < list2.Count; j++)
                {
                    // Each skill line shows the skill name and that unit's current MP value for
                    // the skill.
                    line += CustomString.Formats("\n・{0}({1})", list2[j].masterSkill.name, list[i].SkillNowMp(list2[j].MasterSkillId));
                }

                text += line + "\n";
            }
            act.SetDetail(text);
        }).AddTo(act.gameObject);

        GameCore.instance.ActiveClick(true);
    }

    // クイズ画面テストシーンへ遷移する
    public IEnumerator DebugQuestion()
    {
        GameCore.instance.ActiveClick(false);
        SceneLoader.LoadScene("DebugQuestion");
        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
        GameCore.instance.ActiveClick(true);
    }

    // サーバからクイズのデータを取得する
    public IEnumerator GetQuizData(int id)
    {
        GameCore.instance.ActiveClick(false);

        GameApi api = new GameApi();
        api.AddParam("scene", "admin/get_quiz_data");
        // The single id is wrapped in a one-element list, so the request has the same JSON array
        // form as the list overload.
        api.AddParam("master_question_id_list_json", new JsonObject(new List<int> { id }).GetJsonString());
        api.AddParam("game_key", GameValue.gameKey);
        api.AddParam("user_token", UserModel.myUser.LoginToken);

        yield return ExecuteAndNowLoad(api);
        JsonObject result = CheckOnlyForJson(api);
        if (result == null)
        {
            // On failure an error dialog is shown and input is re-enabled before the coroutine
            // ends.
            WarningAction.CreateSingle(Localization.Get("ERROR"), Localization.Get("NET_ERROR"), Localization.Get("CLOSE"), 1000);
            GameCore.instance.ActiveClick(true);
            yield break;
        }


        // Takes a copy of the current questions before Set loads the fetched ones, then appends
        // the copy so earlier entries are kept. No duplicate check is made, so an id that was
        // already loaded may appear twice.
        List<QuestionDataModel> datas = new List<QuestionDataModel>(QuestionModel.Instance.List());
        QuestionModel.Instance.Set(result.GetObject("master_question"));
        QuestionModel.Instance.List().AddRange(datas);

        yield return null;
        GameCore.instance.ActiveClick(true);
    }
    // サーバからクイズのデータを取得する
    public IEnumerator GetQuizData(List<int> idList)
    {
        // An empty list returns at once without a result value, and input is not touched.
        if (idList.IsEmpty())
        {
            yield break;
        }

        GameCore.instance.ActiveClick(false);

        GameApi api = new GameApi();
        api.AddParam("scene", "admin/get_quiz_data");
        api.AddParam("master_question_id_list_json", new JsonObject(idList).GetJsonString());
        api.AddParam("game_key", GameValue.gameKey);
        api.AddParam("user_token", UserModel.myUser.LoginToken);

        yield return ExecuteAndNowLoad(api);
        JsonObject result = CheckOnlyForJson(api);
        if (result == null)
        {
            WarningAction.CreateSingle(Localization.Get("ERROR"), Localization.Get("NET_ERROR"), Localization.Get("CLOSE"), 1000);
            GameCore.instance.ActiveClick(true);
            // The yielded value is the result for callers that read the enumerator: -1 after a
            // failure, 1 after success.
            yield return -1;
            yield break;
        }

        List<QuestionDataModel> datas = new List<QuestionDataModel>(QuestionModel.Instance.List());
        QuestionModel.Instance.Set(result.GetObject("master_question"));
        QuestionModel.Instance.List().AddRange(datas);


        GameCore.instance.ActiveClick(true);
        yield return 1;
    }
	/// <summary>
	/// Cross-checks the master tables and writes one report to the Unity log. Each section is
	/// followed by a yield null, so the work is spread over frames while input is disabled.
	/// </summary>
	public IEnumerator DebugCheckMasterEnemyRoutine()
	{
		GameCore.instance.ActiveClick(false);
		string text = "チェックmaster_enemy_routineのmaster_skill\n";
		foreach (var model in MasterEnemyRoutineModels.Instance.List())
		{
			List<int> list = model.GetAllActions();
			foreach (int id in list)
			{
				// Negative action ids are skipped. At most one missing skill is reported for each
				// routine, because the loop breaks at the first one found.
				if (id < 0)
				{
					continue;
				}
				MasterSkillModel master = MasterSkillModels.Instance.FindId(id);
				if (master == null)
				{
					text += CustomString.Formats("None skill_id:{0} enemy_id:{1}\n", id, model.masterEnemyId);
					break;
				}
			}
		}
		yield return null;
		text += "-----------------------------\n\n";
		text += "チェックmaster_unit\n";
		foreach (var model in MasterUnitModels.Instance.List())
		{
			List<MasterSkillModel> list = model.battleSkillList;
			//スキルの所持数が全部1個っぽいので。
			if (list.Count < 2) {
				text += CustomString.Formats("スキルの数が少ない unit_id:{0}\n", model.id);
			}
			foreach (MasterSkillModel master in list)
			{
				if (master.BattleEffect == null)
				{
					text += CustomString.Formats("None master_effect unit_id:{0} skill_id:{1}\n", model.id, master.id);
				}
			}
			// Passive ids of zero or less are skipped as empty slots. Each missing passive skill
			// is reported on its own.
			foreach (int id in model.PassiveSkillIdList)
			{
				if (id <= 0)
				{
					continue;
				}
				MasterSkillModel master = MasterSkillModels.Instance.FindId(id);
				if (master == null)
				{
					text += CustomString.Formats("None passive_skill unit_id:{0} skill_id:{1}\n", model.id, id);
				}
			}
		}
		yield return null;
		text += "-----------------------------\n\n";
		text += "チェック maaster_skill\n";
		foreach (MasterSkillModel model in MasterSkillModels.Instance.List())
		{
			// An effect is reported missing only when its id is positive, so an id of 0 means no
			// effect and is not flagged.
			if (model.battleEffectId > 0 && model.BattleEffect == null)
			{
				text += CustomString.Formats("None battle_effect skill_id:{0}\n", model.id);
			}
			if (model.equipEffectId > 0 && model.EquipEffect == null)
			{
				text += CustomString.Formats("None equip_effect skill_id:{0}\n", model.id);
			}
		}

		yield return null;
		text += "-----------------------------\n\n";
		text += "チェック master_item\n";
		foreach (MasterItemModel model in MasterItemModels.Instance.List())
		{
			if (model.equipEffectId > 0 && model.EquipEffect == null)
			{
				text += CustomString.Formats("None equip_effect item_id:{0}\n", model.id);
			}
			// An item is reported when CreateAtlas returns null for it.
			if (model.CreateAtlas() == null)
			{
				text += CustomString.Formats("None image_id item_id:{0}\n", model.id);
			}
		}

		yield return null;
		text += "-----------------------------\n\n";
		text += "チェック master_dungeon_option\n";
		foreach (MasterDungeonOptionModel model in MasterDungeonOptionModels.Instance.List())
		{
			if (MasterDungeonModels.Instance.FindId(model.masterDungeonId) == null)
			{
				text += CustomString.Formats("None dungeon dungeon_id:{0}", model.masterDungeonId);
			}
			if (model.firstClearGameReward.DisplayNormalName.IsNullOrEmpty())
			{
				text += CustomString.Formats("None first_clear dungeon_id:{0}", model.masterDungeonId);
			}
			if (model.sClearGameReward.DisplayNormalName.IsNullOrEmpty())
			{
				text += CustomString.Formats("None s_clear dungeon_id:{0}", model.masterDungeonId);
			}
			// Only the first treasure reward with an empty display name is reported for each
			// dungeon option.
			foreach (GameRewardModel gameReward in model.treasureGameRewards)
			{
				if (gameReward.DisplayNormalName.IsNullOrEmpty())
				{
					text += CustomString.Formats("None treasure dungeon_id:{0}", model.masterDungeonId);
					break;
				}
			}
		}

		yield return null;
		text += "-----------------------------\n\n";
		UnityEngine.Debug.Log(text);
		GameCore.instance.ActiveClick(true);
	}
}
