/*
 * Fills a shared bottom panel from one of three screen actions. Each SetDetailUI overload returns
 * at once on null, writes whichever labels are assigned and rebinds the OK button to that action,
 * so the last call decides what the button does. The compose overloads always bind ActionOK and
 * turn the held gold red when the cost exceeds it. The evolution overload instead checks its
 * conditions in order and binds ActionEvol only when all of them pass.
 */
using UnityEngine;
/// <summary>
/// バッグの下に表示される共通の情報
/// </summary>
public class BottomDetailWindow : MonoBehaviour {

    [SerializeField]
    GameObject buttonOk;
    [SerializeField]
    UILabel evolutionLabel;
    [SerializeField]
    UILabel expLabel;
    [SerializeField]
    UILabel goldConsumeLabel;
    [SerializeField]
    UILabel goldLabel;
    [SerializeField]
    UILabel btnLabel;
    
    
    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static BottomDetailWindow Create(GameObject parent)
    {
        // The component comes from CustomGameObject.AddComponentSafe on parent; its serialized
        // fields are not assigned here, and each setter skips any that are null.
        BottomDetailWindow obj = CustomGameObject.AddComponentSafe<BottomDetailWindow>(parent);
        return obj;
    }

    /// <summary>
    /// ボタンのテキストセット
    /// </summary>
    /// <param name="text"></param>
    public void SetButtonText(string text)
    {
        if (btnLabel != null)
        {
            btnLabel.text = text;
        }
    }

    /// <summary>
    /// アクションのセット
    /// </summary>
    /// <param name="action"></param>
    public void SetDetailUI(ComposeLimitInfoNewAction action)
    {
        if(action == null)
        {
            return;
        }
        
        if (expLabel != null)
        {
            expLabel.text = action.LimitText();
        }
        
        int goldCons = action.consumeGold;
        //消費ゴールド
        if (goldConsumeLabel != null)
        {
            goldConsumeLabel.text = goldCons.ToString();
        }

        //所持金
        if (goldLabel != null)
        {
            int gold = UserModel.myUser.money;
            // Cost above held gold turns it red, e.g. cost 500 with 300 held; equal amounts, such
            // as 300 and 300, stay white.
            goldLabel.text = gold.ToString();
            //所持ゴールド不足
            if (goldCons > gold)
            {
                goldLabel.color = Color.red;
            }
            else
            {
                goldLabel.color = Color.white;
            }
        }


        GameView.UpdateButtonAction(buttonOk, new GameCore.Callback(action.ActionOK), 1);
    }

    /// <summary>
    /// アクションのセット
    /// </summary>
    /// <param name="action"></param>
    public void SetDetailUI(ComposeInfoAction action)
    {
        if (action == null)
        {
            return;
        }

        if (expLabel != null)
        {
            expLabel.text = action.getExp.ToString();
        }

        int goldCons = action.consumeGold;
        //消費ゴールド
        if (goldConsumeLabel != null)
        {
            goldConsumeLabel.text = goldCons.ToString();
        }

        //所持金
        if (goldLabel != null)
        {
            int gold = UserModel.myUser.money;
            // Same rule as the limit overload: red only when the cost is strictly greater than the
            // held gold.
            goldLabel.text = gold.ToString();
            //所持ゴールド不足
            if (goldCons > gold)
            {
                goldLabel.color = Color.red;
            }
            else
            {
                goldLabel.color = Color.white;
            }
        }


        GameView.UpdateButtonAction(buttonOk, new GameCore.Callback(action.ActionOK), 1);
    }


    /// <summary>
    /// アクションのセット
    /// </summary>
    /// <param name="action"></param>
    public void SetDetailUI(EvolutionInfoAction action)
    {
        if(action == null)
        {
            return;
        }

        if (goldConsumeLabel != null)
        {
            goldConsumeLabel.text = action.ConsumeGold.ToString();
        }
        //所持金
        if (goldLabel != null)
        {
            // Unlike the compose overloads, the held gold label's color is left unchanged here; a
            // lack of gold shows only through the button and the message below.
            goldLabel.text = UserModel.myUser.money.ToString();
        }

        // The checks run in order and the first failing one wins, so a unit below its normal level
        // cap gets the level message even if gold is also short.
        string errorStr = string.Empty;
        GameView.UpdateButtonAction(buttonOk, new GameCore.Callback(delegate { }), 1);
        //ノーマルlv限界でない場合グレーアウト
        if ( !action.selectUserUnit.IsMaxNormalLv)
        {
            // Any action bound by an earlier call is replaced above with an empty one,
            // so a button reused from the ready state does not keep ActionEvol.
            GameView.UpdateColor(buttonOk, Color.gray);
            errorStr = Localization.Get("EvolutionInfo_Textarena_Label_Level");

        }
        //下位レアモンスターで無い場合グレー
        else if( ! action.selectUserUnit.IsEvolution)
        {
            GameView.UpdateColor(buttonOk, Color.gray);
            errorStr = Localization.Get("EvolutionInfo_Textarena_Label_Material");
        }
        //所持ゴールドが足りないばぁい
        else if (!action.IsEvolutionGold())
        {
            GameView.UpdateColor(buttonOk, Color.gray);
            errorStr = Localization.Get("EvolutionInfo_Textarena_Label_Gold");

        }
        else
        {
            //最後確認されたら
            GameView.UpdateButtonAction(buttonOk, new GameCore.Callback(action.ActionEvol), 1);
            // Only this branch leaves the button bound to ActionEvol; the other branches keep the
            // empty callback bound just before the checks.
            errorStr = Localization.Get("EvolutionInfo_Textarena_Label_Evo");

        }
        //進化の条件
        if (evolutionLabel != null)
        {
            evolutionLabel.text = errorStr;
        }
    }
}
