// Stand-in for NGUI (UIDragScrollView): marks an object whose drags scroll the view it is in;
// headless nothing is dragged.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
