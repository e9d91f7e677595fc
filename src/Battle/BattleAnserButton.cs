/*
 * Drives one answer choice in a quiz battle: it shows the answer text, records whether it is
 * correct, and decides whether it can still be pressed. Initilaze must run first, since it sets
 * the answer word and clears the translation flag that SetTranslatedWord relies on. If
 * GameBattle.AnswerSubProcess reports the question as already handled, the button is left
 * disabled. Otherwise a click action is registered that calls the serialized UnityEvent.
 * SetTranslatedWord then adds a translation once per Initilaze, either in its own label or
 * appended under the answer text.
 */
using UnityEngine;
using Battle;

namespace Battle
{
    /// <summary>
    /// バトルの回答ボタン
    /// </summary>
    public class BattleAnserButton : MonoBehaviour
    {
        /// <summary>
        /// Scene references set in the inspector; every field is null-checked before use except
        /// nameLabel in the fallback branch of SetTranslatedWord.
        /// </summary>
        [System.Serializable]
        public class View
        {
            /// <summary>
            /// 名称を表示するためのラベル
            /// </summary>
            public UILabel nameLabel;

            /// <summary>
            /// ボタン
            /// </summary>
            public GameObject button;

            /// <summary>
            /// 翻訳
            /// </summary>
            public UILabel translation;

            /// <summary>
            /// 翻訳開始スクリプト
            /// </summary>
            public UIPlayTween tweenTranslayion;
        }

        /// <summary>
        /// UIデータ
        /// </summary>
        [SerializeField]
        View view = null;

        /// <summary>
        /// ボタンイベント
        /// </summary>
        [SerializeField]
        UnityEngine.Events.UnityEvent buttonEvent = null;
        /// <summary>
        /// The click handler reads this field when the click happens, so assigning a new event
        /// after Initilaze still changes what a click does.
        /// </summary>
        public UnityEngine.Events.UnityEvent ButtonEvent { get { return buttonEvent; } set { buttonEvent = value; } }

        /// <summary>
        /// ボタンオブジェクト
        /// </summary>
        UIButton _button = null;
        /// <summary>
        /// Looks up the UIButton on view.button on first access and caches it; the lookup runs
        /// again only while the cached value is null.
        /// </summary>
        public UIButton getButton
        {
            get
            {
                if (_button == null)
                {
                    _button = view.button.GetComponent<UIButton>();
                }
                return _button;
            }
        }

        /// <summary>
        /// 正解かどうか
        /// </summary>
        bool isRight = false;
        public bool IsRight
        {
            get { return isRight; }
        }

        /// <summary>
        /// 順番
        /// </summary>
        [SerializeField]
        int index = 0;
        public int Index { get { return index; } }

        /// <summary>
        /// 答え
        /// </summary>
        public string answerWord = string.Empty;

        /// <summary>
        /// 翻訳したかどうかのフラグ
        /// </summary>
        bool isTranslated = false;

        /// <summary>
        /// Resets the button for a new question. It stores the correctness and order, writes the
        /// answer to the name label, and clears the translation flag so the next SetTranslatedWord
        /// call can show a translation again.
        /// </summary>
        public void Initilaze(string questionName, bool isRight, int index)
        {
            this.isRight = isRight;
            this.index = index;
            answerWord = questionName;
            isTranslated = false;
            if (view.nameLabel != null)
            {
                view.nameLabel.text = questionName;
            }

            if (view.button != null)
            {
                // When AnswerSubProcess returns true the button is only closed and no click action
                // is added; when it returns false the button is enabled and wired.
                if (GameBattle.AnswerSubProcess(isRight, true))
                {
                    //もし回答済みの場合閉じる
                    var b = getButton;
                    if (b != null)
                    {
                        // The button is set enabled and then disabled, so it always ends up
                        // disabled whatever state it had before.
                        b.isEnabled = true;
                        b.isEnabled = false;
                    }
                }
                else
                {
                    //回答処理追加
                    var b = getButton;
                    if (b != null)
                    {
                        b.isEnabled = true;
                    }

                    // The lambda calls buttonEvent rather than a copy of it, so the event is read
                    // at click time.
                    GameView.UpdateButtonAction(view.button, () =>
                    {
                        if (buttonEvent != null)
                        {
                            buttonEvent.Invoke();
                        }

                    }, 1);
                }
            }
        }


        /// <summary>
        /// 翻訳文字のセット
        /// </summary>
        /// <param name="qData"></param>
        public void SetTranslatedWord(QuestionDataModel qData)
        {
            // A null question leaves the flag unset, so a later call with real data can still
            // translate.
            if (qData == null)
            {
                return;
            }

            //既に翻訳済みだったら表示しない
            if (isTranslated)
            {
                return;
            }

            // The translation is looked up for the stored answer word, not for the text currently
            // in the label.
            var str = qData.Translate(answerWord);

            if (!CustomString.IsNullOrEmpty(str))
            {
                if (view.translation != null)
                {
                    view.translation.text = str;

                    if (view.tweenTranslayion != null)
                    {
                        view.tweenTranslayion.Play(true);
                    }
                }
                else
                {
                    // Without a dedicated translation label the text is appended to the name
                    // label, e.g. "apple" with translation "ringo" becomes "apple\n[ringo]".
                    view.nameLabel.text = CustomString.Formats("{0}\n[{1}]", view.nameLabel.text, str);
                }
            }

            //翻訳済みフラグをON
            isTranslated = true;

        }

    }
}
