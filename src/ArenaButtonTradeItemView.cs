/*
 * Holds the labels, icon and objects of one arena trade item button and exposes them through
 * properties. A reference assigned in the inspector is used as is. Otherwise each label property,
 * and EndInfoObj, looks up its child by path on first access and caches what it finds.
 */
using UnityEngine;

public class ArenaButtonTradeItemView : MonoBehaviour
{
    [SerializeField]
    private UILabel _goldLabel;

    [SerializeField]
    private UISprite _goldIconSprite;

    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private UILabel _countLabel;

    [SerializeField]
    private UILabel _detailLabel;

    [SerializeField]
    private GameObject _endInfoObj;

    [SerializeField]
    private UILabel _endInfoLabel;

    /// <summary>
    /// Plain public fields with no lookup fallback, so they must be assigned in the inspector.
    /// </summary>
    public GameObject iconPos;
    public GameObject payStoneObj;

    public UILabel GoldLabel
    {
        get
        {
            if (_goldLabel == null)
            {
                // Only this label uses FindComponent. The others find the child with FindChild and
                // then read its UILabel.
                _goldLabel = CustomGameObject.FindComponent<UILabel>(gameObject, "Gold");
            }
            return _goldLabel;
        }
    }

    public UISprite GoldIconSprite
    {
        // No lookup fallback: this stays null unless assigned in the inspector.
        get { return _goldIconSprite; }
    }

    public UILabel NameLabel
    {
        get
        {
            if (_nameLabel == null)
            {
                // The result is stored in the field, so later reads skip the search. A null result
                // is searched for again on the next read.
                _nameLabel = CustomGameObject.FindChild(gameObject, "Name").GetComponent<UILabel>();
            }
            return _nameLabel;
        }
    }

    public UILabel CountLabel
    {
        get
        {
            if (_countLabel == null)
            {
                _countLabel = CustomGameObject.FindChild(gameObject, "Count").GetComponent<UILabel>();
            }
            return _countLabel;
        }
    }

    public UILabel DetailLabel
    {
        get
        {
            if (_detailLabel == null)
            {
                _detailLabel = CustomGameObject.FindChild(gameObject, "Detail").GetComponent<UILabel>();
            }
            return _detailLabel;
        }
    }

    public GameObject EndInfoObj
    {
        get
        {
            if (_endInfoObj == null)
            {
                _endInfoObj = CustomGameObject.FindChild(gameObject, "EndInfo");
            }
            return _endInfoObj;
        }
    }

    public UILabel EndInfoLabel
    {
        get
        {
            if (_endInfoLabel == null)
            {
                // The path reaches the Text child nested under EndInfo, not EndInfo itself.
                _endInfoLabel = CustomGameObject.FindChild(gameObject, "EndInfo/Text").GetComponent<UILabel>();
            }
            return _endInfoLabel;
        }
    }
}
