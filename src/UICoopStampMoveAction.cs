/*
 * Shows one stamp from a co-op room action as a name label and icon that travels along a position
 * tween and destroys itself when the tween ends. Create attaches the component and sets the parent
 * before Init, because PlayTween reads the parent's child count to choose a row. Rows cycle
 * through maxLine slots, so stamps created close together land at different heights and times.
 */
using System;
using System.Linq;
using UnityEngine;

public class UICoopStampMoveAction : MonoBehaviour
{
    [SerializeField]
    private View view;

    [Serializable]
    public class View
    {
        public UILabel userName;
        public UISprite stampIcon;
        public TweenPosition twPos;
    }

    [SerializeField]
    private MoveParam moveParam;

    [Serializable]
    public class MoveParam
    {
        public float baseY;
        public Vector2 randomPosX = new Vector2(0f, 10f);
        public Vector2 randomDuration = new Vector2(-0.5f, 0.5f);
        public int maxLine = 4;
    }

    private const int MAX_LINE = 4;

    /// <summary>生成されたGameObjectの親</summary>
    private GameObject parent;

    /// <summary>生成処理</summary>
    /// <returns>The create.</returns>
    /// <param name="parent">生成するオブジェクトの親</param>
    /// <param name="userRoomAction">スタンプ情報</param>
    public static UICoopStampMoveAction Create(GameObject parent, CoopUserRoomActionModel userRoomAction)
    {
        GameObject ret = GameView.CreateObject("UI/Coop/CoopMoveStamp", parent);
        var act = ret.AddComponentSafe<UICoopStampMoveAction>();
        act.parent = parent;
        act.Init(userRoomAction);

        return act;
    }

    /// <summary>初期化</summary>
    /// <param name="userRoomAct">スタンプ情報</param>
    private void Init(CoopUserRoomActionModel userRoomAct)
    {
        if (userRoomAct != null)
        {
            if (view.userName != null)
            {
                view.userName.text = userRoomAct.userName;
            }

            if (view.stampIcon != null)
            {
                // Atlas and sprite name both come from value1; when no atlas is found the icon
                // keeps its prefab sprite.
                var atlas = MasterStampModel.StampAtlas(userRoomAct.value1);

                if (atlas != null)
                {
                    view.stampIcon.atlas = atlas;
                    view.stampIcon.spriteName = userRoomAct.value1.ToString();
                    view.stampIcon.MakePixelPerfect();
                }
            }
        }

        // 縦方向に流れるように
        // 同時刻で重なって見えないよう端から流していく

        PlayTween();
    }

    /// <summary>
    /// 縦方向に流れるように
    /// 同時刻で重なって見えないよう端から流していく
    /// 子の個数をみて、4個いったら先頭から変えるようにしたいが
    /// 生成中に下から流れないよう、演出次第
    ///
    /// それぞれ高さが違うので、基準を決めるしかない
    ///     →置くときは等間隔なので、ほぼ気にならない
    /// </summary>
    private void PlayTween()
    {
        if (view.twPos == null)
        {
            return;
        }

        var from = view.twPos.from;
        var to = view.twPos.to;

        // 子供の個数
        var childCount = parent.GetChildCount() % moveParam.maxLine;

        // maxLine must not be 0, since the child count is taken modulo it; e.g. 6 children with
        // maxLine 4 give row 2, and a 60-pixel icon at Y scale 1 gives 120, minus a random 0 to
        // 10, plus baseY.
        var posY = childCount * (view.stampIcon.height * view.stampIcon.gameObject.GetScale().y);
        posY -= UnityEngine.Random.Range(moveParam.randomPosX.x, moveParam.randomPosX.y);
        from.y = posY + moveParam.baseY;
        to.y = posY + moveParam.baseY;

        view.twPos.from = from;
        view.twPos.to = to;

        // The duration shifts by a random amount within randomDuration, -0.5 to 0.5 seconds by
        // default, so stamps drift apart in time.
        view.twPos.duration += UnityEngine.Random.Range(moveParam.randomDuration.x, moveParam.randomDuration.y);

        // Restarting from the beginning makes the tween play from the newly set from position.
        view.twPos.ResetToBeginning();
        view.twPos.PlayForward();
        view.twPos.AddOnFinished(() =>
        {
            Destroy(gameObject);
        });
    }
}
