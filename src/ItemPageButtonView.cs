/*
 * Holds the scene references that ItemPageButtonAction reads to fill in an item button.
 */
using UnityEngine;

public class ItemPageButtonView : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel countLabel;
    public GameObject button;
    public UILabel plusLabel;
    public GameObject iconPos;
}
