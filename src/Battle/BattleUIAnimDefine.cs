using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Animation step numbers shared by the battle UI. The values are not contiguous (6-8 and 28
    /// are unused), so code that maps from a value must not assume a dense range.
    /// </summary>
    public class BattleUIAnimDefine
    {
        public const int Reset = 0; //表示なし
        /// <summary>
        /// Steps 12-23 come in groups of four, one per answer slot. Slot n of a group sits at the
        /// group's first value plus n minus one.
        /// </summary>
        public const int Open = 1; //オープン
        public const int UnitElementSet = 2; //属性を入れる
        public const int AnswerOpen = 3; //答えの場合
        public const int AnswerRight = 4; //答えの場合
        public const int AnswerWrong = 5; //答えの場合
        public const int QuestionHeader = 9; //答え開始前共通
        public const int AllHidden = 10; //答え出す前に全部消す
        public const int AllShow = 11; //答え開く
        public const int AnswerSelect1 = 12; //選択した
        public const int AnswerSelect2 = 13; //選択した
        public const int AnswerSelect3 = 14; //選択した
        public const int AnswerSelect4 = 15; //選択した
        public const int AnswerSelectRight1 = 16; //選択した
        public const int AnswerSelectRight2 = 17; //選択した
        public const int AnswerSelectRight3 = 18; //選択した
        public const int AnswerSelectRight4 = 19; //選択した
        public const int AnswerSelectWrong1 = 20; //選択した
        public const int AnswerSelectWrong2 = 21; //選択した
        public const int AnswerSelectWrong3 = 22; //選択した
        public const int AnswerSelectWrong4 = 23; //選択した
        /// <summary>
        /// Genre picks use the same four-slot layout, 24 to 27.
        /// </summary>
        public const int GenreSelect1 = 24; //ジャンルを生成される
        public const int GenreSelect2 = 25;
        public const int GenreSelect3 = 26;
        public const int GenreSelect4 = 27;
        public const int TimeLimit = 29; //時間切れ
        public const int AnswerSkill = 30; //スキル演出開始
        /// <summary>
        /// The answer ratings 31-35 run from best to worst, in the same order as the rating codes
        /// that PlayAnswerAnim takes.
        /// </summary>
        public const int AnswerExcellent = 31;//AnswerExcellent 評価　優秀
        public const int AnswerNice = 32;//AnswerNice 評価　良い
        public const int AnswerGood = 33;//AnswerGood 評価　普通
        public const int AnswerOk = 34;//AnswerOk 評価　惜しい
        public const int AnswerMiss = 35;//AnswerMiss 評価　ダメ
        public const int Translated1 = 36; //動かす
        public const int Translated2 = 37; //動かす
        public const int Translated3 = 38; //動かす
        public const int Translated4 = 39; //動かす

        /// <summary>
        /// Player panel boosts are 40-43 and enemy boosts are 44-47. Each enemy value is the player
        /// value plus 4, in the same ATK, DEF, HP, SP order.
        /// </summary>
        public const int PanelBoostATK = 40; //PBスキルが発動
        public const int PanelBoostDEF = 41; //PBスキルが発動
        public const int PanelBoostHP = 42; //PBスキルが発動
        public const int PanelBoostSP = 43; //PBスキルが発動

        public const int EnemyPanelBoostATK = 44; //PBスキルが発動
        public const int EnemyPanelBoostDEF = 45; //PBスキルが発動
        public const int EnemyPanelBoostHP = 46; //PBスキルが発動
        public const int EnemyPanelBoostSP = 47; //PBスキルが発動
    }
}
