/*
 * Drives the arena battle intro screen. UpdateUI fills the name and title labels for both sides,
 * places a doll for each unit at its slot, and shows the first unit of each side as a full-size
 * sprite with a matching shadow. Play starts the intro tween and clears the end flag, AnimEnd sets
 * the flag, and IsAnimEnd lets a caller poll for completion. Names and units are read from
 * BaseGameBattle, so it has to be populated before UpdateUI runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class ArenaBattleStartAction  : CommonUIAction
{
    [SerializeField]
    private View view;
    /// <summary>
    /// Starts false, is cleared by Play when a tween exists, and is set by AnimEnd.
    /// </summary>
    private bool isEnd;

    [Serializable]
    public class View
    {
        public UILabel enemyName;
        public UILabel enemyDegreeName;
        public UILabel playerName;
        public UILabel playerDegreeName;
        public GameObject[] enemyUnitPos;
        public GameObject[] playerUnitPos;
        public UISprite enemyUnit;
        public UISprite enemyUnitShadow;
        public UISprite playerUnit;
        public UISprite playerUnitShadow;
        public UIPlayTween startAnim;
    }

    protected override void Awake()
    {
        // Turns off the game manager's mission-clear flag as soon as this screen wakes.
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
    }

    public void UpdateUI()
    {
        UpdateBg();

        if (view.playerName != null)
        {
            view.playerName.text = UserModel.myUser.displayName;
        }

        if (view.playerDegreeName != null)
        {
            view.playerDegreeName.text = UserModel.myUser.UserStatus.TitleName;
        }
        if (view.enemyName != null)
        {
            view.enemyName.text = BaseGameBattle.enemyDisplayName;
        }
        if (view.enemyDegreeName != null)
        {
            view.enemyDegreeName.text = BaseGameBattle.enemyTitleName;
        }
        //味方全キャラ立ち絵作成
        List<GameBattleUnit> playerUnitList = BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper();
        int i = 0;
        // Units map to slots by position, so playerUnitPos needs at least as many entries as there
        // are players and helpers. A null slot skips its unit but still uses up that index.
        foreach (GameBattleUnit unit in playerUnitList)
        {
            GameObject obj = view.playerUnitPos[i];
            if (obj != null)
            {
                GameBattleUnitDollAction.Create(obj, unit);
            }
            ++i;
        }
        //敵キャラ立ち絵作成
        List<GameBattleUnit> enemyUnitList = BaseGameBattle.UnitManager.GetUnitByEnemies();
        i = 0;
        // Same positional slot rule as the player side, checked against enemyUnitPos.
        foreach (GameBattleUnit unit in enemyUnitList)
        {
            GameObject obj = view.enemyUnitPos[i];
            if (obj != null)
            {
                GameBattleUnitDollAction.Create(obj, unit);
            }
            ++i;
        }
        //リーダーの画像表示
        playerUnitList = BaseGameBattle.UnitManager.GetUnitByPlayersAndHelper();
        if (playerUnitList != null && !CustomList.IsEmpty(playerUnitList))
        {
            // Index 0 of the player-and-helper list is treated as the leader shown in the large
            // sprite.
            GameBattleUnit battleUnit = playerUnitList[0];
            if (battleUnit != null)
            {
                if (view.playerUnit != null)
                {
                    view.playerUnit.atlas = battleUnit.uiAtlasFull;
                    view.playerUnit.spriteName = battleUnit.uiUnitFullSpriteKey;
                    // MakePixelPerfect resizes the sprite to the new image's native size, because
                    // the artwork differs from unit to unit.
                    view.playerUnit.MakePixelPerfect();
                }
                if (view.playerUnitShadow != null)
                {
                    view.playerUnitShadow.atlas = battleUnit.uiAtlasFull;
                    view.playerUnitShadow.spriteName = battleUnit.uiUnitFullSpriteKey;
                    view.playerUnitShadow.MakePixelPerfect();
                }
            }
        }
        //敵キャラ最初の人の画像を表示
        enemyUnitList = BaseGameBattle.UnitManager.GetUnitByEnemies();
        if (enemyUnitList != null && !CustomList.IsEmpty(enemyUnitList))
        {
            // The first enemy in the list is shown in the large sprite, mirroring the player
            // leader.
            GameBattleUnit battleUnit = enemyUnitList[0];
            if (battleUnit != null)
            {
                if (view.enemyUnit != null)
                {
                    view.enemyUnit.atlas = battleUnit.uiAtlasFull;
                    view.enemyUnit.spriteName = battleUnit.uiUnitFullSpriteKey;
                    view.enemyUnit.MakePixelPerfect();
                }
                if (view.enemyUnitShadow != null)
                {
                    view.enemyUnitShadow.atlas = battleUnit.uiAtlasFull;
                    view.enemyUnitShadow.spriteName = battleUnit.uiUnitFullSpriteKey;
                    view.enemyUnitShadow.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    public void Play()
    {
        // If no tween is assigned, the flag is left as it was, so IsAnimEnd keeps returning its
        // previous value.
        if (view.startAnim != null)
        {
            view.startAnim.Play(true);
            isEnd = false;
        }
    }

    /// <summary>
    /// アニメーション終了
    /// </summary>
    public void AnimEnd()
    {
        isEnd = true;
    }

    /// <summary>
    /// アニメーションが終了したかを返します
    /// </summary>
    /// <returns>bool</returns>
    public bool IsAnimEnd()
    {
        return isEnd; 
    }
    /// <summary>
    /// 背景の設定
    /// </summary>
    private void UpdateBg()
    {
        if (BgSprite != null)
        {
            // The background is only set when BgSprite exists, using the arena battle atlas key.
            BgSprite.atlas = GameCore.instance.CreateUIAtlas(GameUIDefine.BgArenaBattleAtlasKey, false);
            BgSprite.spriteName = GameUIDefine.BgSpriteKey();
        }
    }
}
