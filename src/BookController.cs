/*
 * Opens the book top scene with menu BGM, or a unit detail window over the main screen, and keeps
 * clicks off until each is shown.
 */
using UnityEngine;
using System.Collections;
using Transition;
using UniRx;

public class BookController : CommonController
{
    //図鑑
    public IEnumerator Top()
    {
        GameCore.instance.ActiveClick(false);

        SceneLoader.LoadScene("BookTop");

        yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

        SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
        GameCore.instance.ActiveClick(true);
    }
    //キャラクター図鑑詳細表示
    public IEnumerator Detail(MasterUnitModel masterUnit, int depth = 1000)
    {
        // depth is passed on to BookUnitWindowAction.Create and defaults to 1000.
        GameCore.instance.ActiveClick(false);

        BookUnitWindowAction.Create(GameCore.instance.Main, depth, masterUnit);

        yield return null;

        GameCore.instance.ActiveClick(true);
    }
}
