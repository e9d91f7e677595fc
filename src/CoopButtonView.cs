/*
 * Holds inspector references for a co-op list button's labels, HP base, buttons, mark objects,
 * unit parent and reward sprite. It contains no logic, so other components fill and toggle these
 * objects.
 */
using UnityEngine;

public class CoopButtonView : MonoBehaviour
{
    public UILabel mvpDetailLabel = null;
    public GameObject hpBaseObj = null;
    public UILabel detail3Label = null;
    public UILabel nameLabel = null;
    public UILabel titleLabel = null;
    public UILabel detail2Label = null;
    public UILabel entryLabel = null;
    public UILabel rewardDetailLabel = null;
    public UILabel numCombatLabel = null;
    public UILabel detailLabel = null;
    public GameObject buttonObj = null;
    public GameObject detailButtonObj = null;
    public GameObject friendMarkObj = null;
    public GameObject guildMarkObj = null; 
    public GameObject mineMarkObj = null; 
    public GameObject unitParentObj = null;
    public UILabel detailButtonLabel = null;
    public UISprite rewardSprite = null;

}
