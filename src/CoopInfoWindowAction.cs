/*
 * Shows details of a coop event: the boss image and element, whether retry is allowed, answer
 * times, and two reward grids. Create defers Init(coop) and UpdateUI until OnStartAct fires. Init
 * stores the event, switches to single-button mode and runs the base Init. The reward grids are
 * filled by coroutines, one item per frame, and each item opens its reward detail when tapped. NG
 * simply destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoopInfoWindowAction : CommonWindowAction
{

    [SerializeField]
    private View view;

    private CoopMasterEventModel coopEvent;

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(GameObject parent, int depth, CoopMasterEventModel coopEvent)
    {
        var obj = GameView.CreateObject("UI/Coop/CoopInfoWindow", parent, depth);
        CoopInfoWindowAction act = obj.AddComponentSafe<CoopInfoWindowAction>();
        GameView.SetUIPanelDepthAll(obj, depth);

        act.OnStartAct.AddListener(() =>
        {
            act.Init(coopEvent);
            act.UpdateUI();
        });
        act.PlayWindow();
        return obj;
    }

    protected override string ButtonTextNG { get { return string.Empty; } }

    public void Init(CoopMasterEventModel coop)
    {
        // coopEvent must be set here before UpdateUI, because BossInfo and DungeonInfo use it
        // without a null check.
        coopEvent = coop;

        SingleMode();
        Init();
    }

    public void UpdateUI()
    {
        BossInfo();
        DungeonInfo();
    }

    /// <summary>
    /// ボス
    /// </summary>
    private void BossInfo()
    {
        var boss = coopEvent.TroopsEnemy();
        // With no enemy, only the element icon is cleared; bossSprite is left as the prefab had
        // it.
        if (boss == null)
        {
            if (view.bossElement != null)
            {
                view.bossElement.spriteName = string.Empty;
            }
            return;
        }
        // If the enemy has no masterUnit, neither sprite is changed.
        if (boss.masterUnit != null)
        {
            if (view.bossSprite != null)
            {
                view.bossSprite.atlas = boss.masterUnit.unitFullAtlas;
                view.bossSprite.spriteName = boss.masterUnit.unitFullSpriteKey;
                view.bossSprite.gameObject.SetActive(true);
                // MakePixelPerfect resizes the sprite to the native size of the sprite just
                // assigned.
                view.bossSprite.MakePixelPerfect();
            }
            if (view.bossElement != null)
            {
                view.bossElement.spriteName = boss.masterUnit.elementSpriteName();
            }
        }
    }

    /// <summary>
    /// ダンジョン情報
    /// </summary>
    private void DungeonInfo()
    {
        if (view.contenueLabel != null)
        {
            view.contenueLabel.text = (this.coopEvent.IsEnableRetry) ? Localization.Get("DungeonInfoWindow_Continue_Detail_Possible") : Localization.Get("DungeonInfoWindow_Continue_Detail_Imossible");
        }
        if (view.answerTime != null)
        {
            view.answerTime.text = coopEvent.anserTime.ToString();
        }
        if (view.ansterSkillTime != null)
        {
            view.ansterSkillTime.text = coopEvent.anserSkillTime.ToString();
        }

        // チャレンジ報酬
        var rewards1 = coopEvent.HostRewardList;
        // Both reward coroutines are started on this component, so they stop if the window's
        // object is destroyed or disabled part-way through.
        StartCoroutine(ChallengeReward(rewards1));

        // ダメージ報酬
        var rewards2 = coopEvent.DamageRewardList;
        StartCoroutine(DamageReward(rewards2));
    }

    IEnumerator DamageReward(List<GameRewardModel> reward)
    {
        // The first reward button is created one frame after the coroutine starts, not during
        // UpdateUI.
        yield return null;

        if (view.damageRewardGrid != null)
        {
            GameObject parent = view.damageRewardGrid.gameObject;
            // The count is read once, and a null list would throw here; an empty list adds
            // nothing.
            int count = reward.Count;
            for (int i = 0; i < count; i++)
            {
                var idx = i;
                var act = ButtonDropAction.Create(parent, reward[idx]);
                if (act != null)
                {
                    // tReward is a new local on each pass, so every button's handler keeps its own
                    // reward rather than the loop's final one.
                    GameRewardModel tReward = reward[i];
                    GameView.UpdateButtonAction(act.gameObject, () =>
                    {
                        if (tReward == null) return;
                        tReward.ShowRewardDetailWindow(3000);
                    });
                }
                if (view.damageRewardEndObj != null)
                {
                    // After each added item the end object is moved back to the last child, so it
                    // stays after all reward items when the grid repositions.
                    view.damageRewardEndObj.transform.SetAsLastSibling();
                }
                view.damageRewardGrid.Reposition();
                // One item is added and laid out per frame, so a list of 5 rewards takes 5 frames
                // after the first wait.
                yield return null;
            }
        }
    }

    /// <summary>
    /// Same steps as DamageReward, but fills challengeGrid from the host reward list and keeps
    /// challengeRewardEndObj last.
    /// </summary>
    IEnumerator ChallengeReward(List<GameRewardModel> reward)
    {
        yield return null;

        if (view.challengeGrid != null)
        {
            GameObject parent = view.challengeGrid.gameObject;
            int count = reward.Count;
            for (int i = 0; i < count; i++)
            {
                var idx = i;
                var act = ButtonDropAction.Create(parent, reward[idx]);
                if (act != null)
                {
                    GameRewardModel tReward = reward[i];
                    GameView.UpdateButtonAction(act.gameObject, () =>
                    {
                        if (tReward == null) return;
                        tReward.ShowRewardDetailWindow(3000);
                    });
                }
                if (view.challengeRewardEndObj != null)
                {
                    view.challengeRewardEndObj.transform.SetAsLastSibling();
                }
                view.challengeGrid.Reposition();
                yield return null;
            }
        }
    }



    /// <summary>
    /// NG destroys the window directly instead of calling the base NG action.
    /// </summary>
    public override void ActionNG()
    {
        GameObject.Destroy(this.gameObject);
    }

    [System.Serializable]
    public class View
    {
        
        /// <summary>
        /// 再戦条件
        /// </summary>
        public UILabel contenueLabel;
        
        /// <summary>
        /// チャレンジ報酬
        /// </summary>
        public UIGrid challengeGrid;
        public GameObject challengeRewardEndObj;

        /// <summary>
        /// ダメージ報酬
        /// </summary>
        public UIGrid damageRewardGrid;
        public GameObject damageRewardEndObj;

        /// <summary>
        /// ボス情報
        /// </summary>
        public UISprite bossSprite;
        public UISprite bossElement;

        public UILabel detail;

        public UILabel answerTime;
        public UILabel ansterSkillTime;
    }
}
