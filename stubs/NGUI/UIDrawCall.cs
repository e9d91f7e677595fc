// Stand-in for NGUI (UIDrawCall): only the render callback type that widgets hold; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public delegate void OnRenderCallback(Material mat);
}
