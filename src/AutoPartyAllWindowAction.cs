/*
 * A window that picks one stat and asks EquipController to auto-fill the currently selected party
 * by it. On OK the toggles are read into a numeric type, the coroutine is started on GameCore, and
 * the window destroys itself. When the user's tutorial point is Unit, Init also starts the
 * party-edit tutorial and hands it this window's OK button.
 */
using UnityEngine;

public class AutoPartyAllWindowAction : CommonWindowAction
{
    [SerializeField]
    private UIToggle btnAuto;

    [SerializeField]
    private UIToggle btnTotal;
    [SerializeField]
    private UIToggle btnHp;
    [SerializeField]
    private UIToggle btnAtk;
    [SerializeField]
    private UIToggle btnDef;
    [SerializeField]
    private UIToggle btnMdf;
    [SerializeField]
    private UIToggle btnMat;

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(GameObject parent, int depth)
    {
        var obj = GameView.CreateObject("UI/Window/AutoPartyAll", parent);
        AutoPartyAllWindowAction act = obj.AddComponentSafe<AutoPartyAllWindowAction>();
        GameView.SetUIPanelDepthAll(obj, depth);
        act.Init();
        act.PlayWindow();
        return obj;
    }

    /// <summary>
    /// Both button labels are empty, so the prefab's own button text is what shows.
    /// </summary>
    protected override string ButtonTextOK { get { return string.Empty; } }
    protected override string ButtonTextNG { get { return string.Empty; } }

    public override void Init()
    {
        base.Init();
        if (UserModel.myUser.tutorialPoint == TutorialType.Unit)
        {
            // The tutorial coroutine receives ButtonOK, so it is started only after base.Init has
            // run.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialPartyEdit(this.ButtonOK));
        }
    }

    public override void ActionOK()
    {
        // 9 is the result when no toggle is on or every toggle reference is missing.
        int type = 9;
        // Later checks overwrite earlier ones, so if several toggles are on the last match wins,
        // in the order Total, Mdf, Def, Mat, Atk, Hp; for example, Hp and Def both on gives 3, and
        // Total on always gives 0.
        if (btnHp != null)
        {
            if (btnHp.value) type = 1;
        }
        if (btnAtk != null)
        {
            if (btnAtk.value) type = 2;
        }
        if (btnMat != null)
        {
            if (btnMat.value) type = 5;
        }
        if (btnDef != null)
        {
            if (btnDef.value) type = 3;
        }
        if (btnMdf != null)
        {
            if (btnMdf.value) type = 4;
        }
        if (btnTotal != null)
        {
            if (btnTotal.value) type = 0;
        }
        // The party passed is whatever GetNowSelect returns at the moment OK is pressed.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().SetAutoPartyAll(UserPartyModels.Instance.GetNowSelect(), type));
        GameObject.Destroy(this.gameObject);
    }

}
