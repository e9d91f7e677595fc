/*
 * Builds a single-button window describing one book unit. Create instantiates the window prefab
 * and sets its panel depth. It then hooks Init and UpdateUI to the window's start event and plays
 * the window. Init stores the unit that Title, Detail and UpdateUI all read. UpdateUI fills the
 * portrait, rarity, element, skill rows and two stat blocks; the second block is computed at the
 * combined level cap and filled only for units already at top rarity.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

/// <summary>
/// BookUnitConfirm
/// </summary>
public class BookUnitWindowAction : CommonWindowAction
{
    /// <summary>表示</summary>
    [SerializeField] View view = new View();

    [Serializable]
    public class View
    {
        /// <summary>ユニット画像</summary>
		public UISprite unitFull = null;
        /// <summary>属性</summary>
		public UISprite unitElement = null;
        /// <summary>レアリティ</summary>
        public RankStars rankStars = null;
        /// <summary>スクロールパネル</summary>
		public UIPanel scrollPanel = null;
        /// <summary>ユニットステイタス</summary>
        public UnitStatusValueView[] unitStatus;
        /// <summary>
        /// Limit stat cells, filled only when the unit's rarity equals its maximum rarity.
        /// </summary>
        public UnitStatusValueView[] unitStatusLimit = null;
        public GameObject unitStatusLimitObj = null;
        /// <summary>
        /// Shown in place of the limit block for units below maximum rarity.
        /// </summary>
        public GameObject unitStatusLimitOff = null;

		/// <summary>ユニット攻撃タイプアイコン</summary>
		public UnitAttackIcon _unitAttackIcon = null;

        /// <summary>説明</summary>
        public TextView abilityText = null;

        /// <summary>アクティブスキル</summary>
        public TextView asText = null;
        /// <summary>スペシャル１</summary>
        public TextView sp1Text = null;
        /// <summary>スペシャル２</summary>
        public TextView sp2Text = null;
        /// <summary>育成説明</summary>
        public UILabel profileText = null;

    }

    [Serializable]
    public class TextView
    {
        /// <summary>名前</summary>
        public UILabel name;
        /// <summary>説明</summary>
        public UILabel detail;
        /// <summary>その他</summary>
        public UILabel other;

        /// <summary>説明</summary>
        public void Set(string text1, string text2)
        {
            if (name != null)
            {
                name.text = text1;
            }
            if (detail != null)
            {
                detail.text = text2;
            }
        }

        /// <summary>説明</summary>
        public void Set(string text1, string text2, string text3)
        {
            Set(text1, text2);
            if (other != null)
            {
                other.text = text3;
            }
        }

        /// <summary>反映</summary>
        public void Set(MasterSkillModel skill)
        {
            if (skill != null)
            {
                Set(skill.name, skill.detail);
            }
            else
            {
                // A missing skill shows a blank name and the localized NONE text in the detail
                // label.
                Set(string.Empty, Localization.Get("NONE"));
            }
        }

        /// <summary>反映</summary>
        public void Set2(MasterSkillModel skill)
        {
            if (skill != null)
            {
                // Unlike Set, this also writes the skill's turn count into the other label, or
                // clears that label when there is no skill.
                Set(skill.name, skill.detail, skill.ConsumeTurn.ToString());
            }
            else
            {
                Set(string.Empty, Localization.Get("NONE"), string.Empty);
            }
        }
    }

    //--------------------------------

    private MasterUnitModel unit;

    //--------------------------------

    public static GameObject Create(GameObject parent, int depth, MasterUnitModel unit)
	{
		var obj = GameView.CreateObject("UI/Book/BookUnitConfirm", parent);
		var act = CustomGameObject.AddComponentSafe<BookUnitWindowAction>(obj);

		GameView.SetUIPanelDepthAll(obj, depth);
		// 初期化
		act.OnStartAct.AddListener(() => {
            // Init runs only on the start event, so the unit is stored before UpdateUI and Title
            // read it.
            act.Init(unit);
			act.UpdateUI();
		});
		// 表示
		act.PlayWindow();
		return obj;
    }

    //--------------------------------

    protected override string Title 
    {
        get{ 
            // bookId and name fill format arguments 0 and 1 of the localized title.
            return CustomString.Formats(Localization.Get("BookUnitConfirm_WIndow_Title"), unit.bookId, unit.name); 
        }
    }

    protected override string Detail 
    {
        get{ 
            return unit.detail;
        }
    }

    public void Init(MasterUnitModel unit)
    {
        this.unit = unit;
        Init();
        SingleMode();
    }

    protected override string ButtonTextNG 
    {
        get{ return string.Empty;}
    }

    /// <summary>
    /// 変更
    /// </summary>
    public void UpdateUI()
    {

        // ユニット画像
        if (view.unitFull != null) {
            view.unitFull.atlas = unit.unitFullAtlas;
            view.unitFull.spriteName = unit.unitFullSpriteKey;
            view.unitFull.MakePixelPerfect ();
        }
            
        // 説明
        if (view.abilityText != null) {
            string passiveSkillDetail = string.Empty;
            // Passive skill details are joined with no separator and null entries are skipped, so
            // a unit with none shows empty text.
            foreach (var val in unit.passiveSkillList) {
                if (val == null) {
                    continue;
                }
                passiveSkillDetail += val.detail;
            }
            view.abilityText.Set (string.Empty, passiveSkillDetail);
        }
        // レア
        if (view.rankStars != null) {
            view.rankStars.SetRankStars (unit.rare, unit.rareMax);
        }

		// アイコン
		if (view._unitAttackIcon != null) {
			view._unitAttackIcon.Setting (unit.AttackType);
		}
        if (view.unitElement != null) {
            view.unitElement.spriteName = unit.elementSpriteName ();
        }

        // アクティブスキル
        MasterSkillModel skill = unit.battleSkillList.GetAt(0);
        // Skill slots by index: 0 is the active skill, and 1 and 2 are the specials, which also
        // show a turn count.
        view.asText.Set (skill);
        // スペシャル１
        skill = unit.battleSkillList.GetAt(1);
        view.sp1Text.Set2 (skill);
        // スペシャル２
        skill = unit.battleSkillList.GetAt(2);
        view.sp2Text.Set2 (skill);

        // 育成説明
        if (view.profileText != null) {
            view.profileText.text = unit.detail;
        }
        // ステータス
        view.unitStatus [0].SetInfo (unit.hp, 0);
        // Stat cell 2 shows attack for AttackType 1 and magic attack for any other type; cells 1
        // and 4 are not written here.
        if (unit.AttackType == 1) {
            view.unitStatus [2].SetInfo (unit.atk, 0);
        } else {
            view.unitStatus [2].SetInfo (unit.mat, 0);
        }
        view.unitStatus [3].SetInfo (unit.def, 0);
        view.unitStatus [5].SetInfo (unit.mdf, 0);
        view.unitStatus [6].SetInfo (unit.normalLvMax, 0);
        view.unitStatus [7].SetInfo (GameCalc.UnitTotalPower(unit.hp, unit.atk, unit.mat, unit.def, unit.mdf), 0);
        if (unit.rareMax == unit.rare) {
            // Limit stats use the sum of the normal and extended level caps, e.g. 50 and 20 give
            // level 70 for every UnitParam call below.
            int maxLv = unit.normalLvMax + unit.extendLvMax;
            // ステータス（Limit）
            view.unitStatusLimit [0].SetInfo (GameCalc.UnitParam(unit.rare, unit.hp, maxLv), 0);
            if (unit.AttackType == 1) {
                view.unitStatusLimit [2].SetInfo (GameCalc.UnitParam(unit.rare, unit.atk, maxLv), 0);
            } else {
                view.unitStatusLimit [2].SetInfo (GameCalc.UnitParam(unit.rare, unit.mat, maxLv), 0);
            }
            view.unitStatusLimit [3].SetInfo (GameCalc.UnitParam(unit.rare, unit.def, maxLv), 0);
            view.unitStatusLimit [5].SetInfo (GameCalc.UnitParam(unit.rare, unit.mdf, maxLv), 0);
            view.unitStatusLimit [6].SetInfo (maxLv, 0);
            view.unitStatusLimit [7].SetInfo (
                GameCalc.UnitTotalPower (GameCalc.UnitParam (unit.rare, unit.hp, maxLv), 
                                         GameCalc.UnitParam (unit.rare, unit.atk, maxLv), 
                                         GameCalc.UnitParam (unit.rare, unit.mat, maxLv), 
                                         GameCalc.UnitParam (unit.rare, unit.def, maxLv), 
                                         GameCalc.UnitParam (unit.rare, unit.mdf, maxLv)
                ), 0);
        } else {
            // Below maximum rarity, the limit block is hidden and its replacement object shown.
            if (view.unitStatusLimitObj != null) {
                view.unitStatusLimitObj.SetActive (false);
            }
            if (view.unitStatusLimitOff != null) {
                view.unitStatusLimitOff.SetActive (true);
            }
        }
    }

    // ---------------
    // アクション
    // ---------------

    /// <summary>
    /// Confirmがキャンセルアクション
    /// </summary>
    public override void ActionNG()
    {
        // Cancel destroys the whole window object.
        Destroy(this.gameObject);
    }
}
