/*
 * Builds and refreshes one friend entry in a friend list: Create instantiates the friend button
 * prefab under a parent, binds it to a UserFriendModel through Init, then fills it with UpdateUI.
 * UpdateUI shows the friend's unit as a doll, writes name, title, last-login time and rank into
 * the view, and makes the doll's frame open that unit's detail screen. Init must run before
 * UpdateUI, since every unit and date lookup reads the stored friend.
 */
using UnityEngine;

public class FriendButtonAction : MonoBehaviour
{
    [SerializeField]
    protected BaseHelperButtonView baseView;

    public GameObject actBtn;
    public UILabel actBtnLabel;

    private UserFriendModel userfriend;

    private GameObject dollObj;

    public static GameObject Create(GameObject parent, UserFriendModel friend)
    {
        var go = GameView.CreateObject("UI/Friend/ButtonFriend", parent);
        var act = go.AddComponentSafe<FriendButtonAction>();

        // A prefab without the serialized reference falls back to the view on the same object;
        // UpdateUI uses baseView.playerName without a null check.
        if (act.baseView == null)
        {
            act.baseView = go.GetComponent<BaseHelperButtonView>();
        }

        act.Init(friend);
        act.UpdateUI();
        return go;
    }

    public UserFriendModel data
    {
        get { return userfriend; }
    }

    public void Init(UserFriendModel friend)
    {
        userfriend = friend;

        if (actBtn != null)
        {
            actBtn.SetActive(false);
        }
    }

    private GameUnitModel GameUnit
    {
        get { return userfriend.gameUnit; }
    }

    private string DateDisplay
    {
        get
        {
            var last_login_date = XDate.GetTimeAgoString(userfriend.lastLoginDate);
            return last_login_date;
        }
    }

    public void UpdateUI()
    {
        // The doll is created only on the first refresh; later refreshes reload it with the
        // current unit, so repeated calls do not stack dolls.
        if (dollObj == null)
        {
            dollObj = GameUnitDollAction.Create(baseView.unitPos, GameUnit);
        } else
        {
            dollObj.GetComponent<GameUnitDollAction>().Load(GameUnit);
        }

        baseView.playerName.text = userfriend.name;

        if (baseView.degreeName != null)
        {
            baseView.degreeName.text = userfriend.TitleName;
        }

        if (baseView.date != null)
        {
            baseView.date.gameObject.SetActive(true);
            baseView.date.text = DateDisplay;
        }

        baseView.SetUnitStatus(GameUnit);

        baseView.SetFirnd(GameUnit);

        baseView.FriendPointShow(false);

        if (baseView.st3Label != null)
        {
            // The rank goes in place of {0} inside color markup, so rank 12 gives "[ffff00]12[-]".
            baseView.st3Label.text = "[ffff00]{0}[-]".Formats(userfriend.rank);
        }

        var unit_frame = dollObj.GetComponent<BaseUnitFrame>();
        if (unit_frame != null)
        {
            // The handler reads GameUnit when clicked, so it opens whichever unit the friend holds
            // at that time.
            GameView.UpdateButtonAction(unit_frame.ButtonObj, () => { ActionFrame(GameUnit); }, 1);
        }
    }

    public void UpdateConfirm()
    {
        UpdateUI();
    }

    public void ActionFrame(GameUnitModel param)
    {
        if (param != null)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(param, null, 0));
        }
    }
}
