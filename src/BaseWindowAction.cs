/*
 * Holds inspector-assigned references to a window's panel, frame, buttons, labels and scale tween
 * as public fields, with no behavior of its own.
 */
using UnityEngine;

public class BaseWindowAction : MonoBehaviour
{
    /// <summary>
    /// MainPanel
    /// </summary>
    public GameObject _mainPanel;
    /// <summary>
    /// ウィンドウそのもの
    /// </summary>
    public GameObject _window;
    /// <summary>
    /// ボタン全部
    /// </summary>
    public GameObject _buttons;
    public GameObject _buttonOk;
    public GameObject _buttonNg;
    public UILabel _buttonOkLabel;
    public UILabel _buttonNgLabel;
    public UILabel _detailLabel;
    public UILabel _titleLabel;
    public UILabel _bottomLabel;
    public TweenScale _twScale;
}
