using UnityEngine;

public class ShakePositionOnce : ShakePosition
{
    // Use this for initialization
    void Awake ()
    {
        // Runs the base Awake so objectTransform is still resolved; the flag makes StopShake
        // remove this component.
        base.Awake();

        isOnceDelete = true;
    }
}
