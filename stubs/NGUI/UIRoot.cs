// Stand-in for NGUI (UIRoot): the top of a UI hierarchy, with its virtual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    [SerializeField] int manualHeight = 1280;

    public int activeHeight => manualHeight;
}
