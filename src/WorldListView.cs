/*
 * Holds inspector references to the list screen widgets (panel, grid, scroll view, backgrounds,
 * detail windows and buttons), which the list screens read.
 */
using UnityEngine;

/// <summary>
/// 世界選択画面のView格納用
/// </summary>
public class WorldListView : MonoBehaviour {
	public GameObject _detailWindowObj;
	public UILabel _detailWindowLabel;
	public UIPanel _scrollPanel;
	public UIGrid _grid;
	public GameObject _scrollObjects;
	public UICenterOnChild _centerOnChild;
	public UIScrollView _scrollView;
	public UISprite _bgSprite;
	public UISprite _bg1Sprite;
	public GameObject _detailWindowObj2;
	public UILabel _detailWindowLabel2;
	public GameObject _helpButton;
	public GameObject _idButton;
	
	public WorldModeShow _worldModeShow;
}
