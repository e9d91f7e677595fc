/*
 * Plays the animation of a dropped item, unit or gold icon flying to a collection point. Each
 * static Drop method loads a prefab, reads its BattleDropAction component, sets the drop type and
 * owning unit, and places the drop at the source object's position. It then shifts the drop
 * sideways when other kinds drop at the same time, stores the target and callback, and starts the
 * first tweens. The coroutines do all their work before their single yield. A later StartPlayLate
 * plays the flight and fade. EndPoint plays a sound, destroys the drop and passes the unit to the
 * callback.
 */
using UnityEngine;
using System.Collections;

public class BattleDropAction : MonoBehaviour
{
    GameBattleUnit battleUnit;
    static GameObject Create(GameObject parent)
    {
        return GameView.CreateObject("UI/Battle/Drop/ItemDrop", parent);
    }

    static GameObject CreateForUnit(GameObject parent)
    {
        return GameView.CreateObject("UI/Battle/Drop/UnitDrop", parent);
    }

    static GameObject CreateForGold(GameObject parent)
    {
        return GameView.CreateObject("UI/Battle/Drop/GoldDrop", parent);
    }




    /// <summary>
    /// Drop kind compared with BaseGameBattle.DropType in EndPoint; the Drop methods set it to 1, 2
    /// or 3.
    /// </summary>
    public int type = 1;

    System.Action<GameBattleUnit> callbackEnd;

    public static IEnumerator DropForItem(GameObject gameObject, bool isUnit, bool isGold, GameObject getUnit, System.Action<GameBattleUnit> callback, GameObject parent = null, GameBattleUnit unit = null)
    {
        GameObject drop = Create(parent);

        // The component is read from the prefab rather than added, so each drop prefab must
        // already carry it.
        var act = drop.GetComponent<BattleDropAction>();
        act.type = 1;
        act.battleUnit = unit;

        if(gameObject != null)
        {
            // The source's world position is converted into the drop's local space and used as its
            // local position.
            drop.transform.localPosition = drop.transform.InverseTransformPoint(
            gameObject.transform.position);
        }
        
        if(isUnit)
        {
            // Offsets spread drops that appear together: for example, an item and a unit dropping
            // together move the item by +24 and the unit by -24 on the first axis.
            CustomGameObject.AddPosition(drop, 24f, 0, 0);
        }

        if(isGold)
        {
            CustomGameObject.AddPosition(drop, 48f, 0, 0);
        }

        act.Set(getUnit);
        act.callbackEnd = callback;

        act.Play();

        yield return null;
    }

    public static IEnumerator DropForUnit(GameObject gameObject, bool isItem, bool isGold, GameObject getUnit, System.Action<GameBattleUnit> callback, GameObject parent = null, GameBattleUnit unit = null)
    {
        GameObject drop = CreateForUnit(parent);

        var act = drop.GetComponent<BattleDropAction>();
        act.type = 2;
        act.battleUnit = unit;

        // Unlike the item and gold versions, the source object is used here without a null check,
        // so it must be given.
        drop.transform.localPosition = drop.transform.InverseTransformPoint(
            gameObject.transform.position);

        if(isItem)
        {
            CustomGameObject.AddPosition(drop, -24f, 0, 0);
        }
        
        if(isGold)
        {
            CustomGameObject.AddPosition(drop, -48f, 0, 0);
        }

        act.Set(getUnit);
        act.callbackEnd = callback;
        act.Play();

        yield return null;
    }


    public static IEnumerator DropForGold(GameObject gameObject, bool isItem, bool isUnit, GameObject getUnit, System.Action<GameBattleUnit> callback, GameObject parent = null, GameBattleUnit unit = null)
    {
        GameObject drop = CreateForGold(parent);

        var act = drop.GetComponent<BattleDropAction>();
        act.type = 3;
        act.battleUnit = unit;

        if(gameObject != null)
        {
            drop.transform.localPosition = drop.transform.InverseTransformPoint(
            gameObject.transform.position);
        }

        if(isItem)
        {
            CustomGameObject.AddPosition(drop, -24f, 0, 0);
        }
        
        if(isUnit)
        {
            CustomGameObject.AddPosition(drop, 24f, 0, 0);
        }

        act.Set(getUnit);
        act.callbackEnd = callback;
        act.Play();

        yield return null;
    }

    #region ItemDrop

    /// <summary>
    /// The target object is only stored here; Play uses it as the flight destination.
    /// </summary>
    public void Set(GameObject GetObject)
    {
        this.GetObject = GetObject;
    }

    /// <summary>
    /// Makes the icon visible and points the EndDrop position tweens at the target, with no delay,
    /// without playing them. Only the Bayon and Move position tweens and all rotation tweens start
    /// now.
    /// </summary>
    public void Play()
    {
        CustomGameObject.FindChild(gameObject, "Icon").GetComponent<UISprite>().alpha = 1;
        TweenPosition[] tweenList = CustomGameObject.FindChild(gameObject, "Icon").GetComponentsInChildren<TweenPosition>();
        TweenRotation[] tweenList2 = CustomGameObject.FindChild(gameObject, "Icon").GetComponentsInChildren<TweenRotation>();

        foreach (var tweeners in tweenList)
        {
            if (tweeners.tweenGroup == (int)BaseGameBattle.DropUI.EndDrop)
            {
                if (GetObject != null)
                {
                    tweeners.to = gameObject.transform.InverseTransformPoint(
                        GetObject.transform.position);
                    tweeners.delay = 0;
                }
            }
            else if (tweeners.tweenGroup == (int)BaseGameBattle.DropUI.Bayon || tweeners.tweenGroup == (int)BaseGameBattle.DropUI.Move)
            {
                tweeners.PlayForward();
            }
        }
        foreach (var tweeners in tweenList2)
        {
            tweeners.PlayForward();
        }
    }

    public void PlayLate()
    {
        // Second phase: plays the EndDrop tweens set up in Play along with the Bayon and Move
        // ones, and all alpha tweens.
        TweenPosition[] tweenList = CustomGameObject.FindChild(gameObject, "Icon").GetComponentsInChildren<TweenPosition>();
        TweenAlpha[] tweenList2 = CustomGameObject.FindChild(gameObject, "Icon").GetComponentsInChildren<TweenAlpha>();

        foreach (var tweeners in tweenList)
        {
            if (tweeners.tweenGroup == (int)BaseGameBattle.DropUI.EndDrop)
            {
                tweeners.PlayForward();
            }
            else if (tweeners.tweenGroup == (int)BaseGameBattle.DropUI.Bayon || tweeners.tweenGroup == (int)BaseGameBattle.DropUI.Move)
            {
                tweeners.PlayForward();
            }
        }

        foreach (var tweeners in tweenList2)
        {
            tweeners.PlayForward();
        }
    }

    public void StartPlayLate()
    {
        // Runs on GameCore and waits 0.1 seconds of scaled time before PlayLate.
        GameCore.instance.StartCoroutine(StartItemEndProcess());
    }

    IEnumerator StartItemEndProcess()
    {
        yield return new WaitForSeconds(0.1f);

        PlayLate();
    }

    GameObject GetObject;

    public void EndPoint()
    {
        // Item, Unit and KoUnit types play the drop sound; any other type, including gold, plays
        // the gold sound.
        if(type == (int)BaseGameBattle.DropType.Item || type == (int)BaseGameBattle.DropType.Unit || type == (int)BaseGameBattle.DropType.KoUnit)
        {
            SoundManager.Instance.PlaySE(SoundSE.Drop);
        }
        else
        {
            SoundManager.Instance.PlaySE(SoundSE.DropGold);
        }

        // Unity destroys the object at the end of the frame, so the callback below still runs and
        // receives the unit.
        DestroyObject(gameObject);

        if(callbackEnd != null)
        {
            callbackEnd(battleUnit);
        }
    }

    #endregion

}
