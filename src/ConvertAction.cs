/*
 * A window where the user enters an ID and a password that are passed to
 * ConvertController.Execute. Init and UpdateUI run when OnStartAct fires. Pressing the button
 * starts the coroutine and destroys the window.
 */
using UnityEngine;

/// <summary>
/// コード
/// </summary>
public class ConvertAction : CommonWindowAction
{
    [SerializeField]
    private GameObject convertBtn;
    [SerializeField]
    private UIInput idInput;
    [SerializeField]
    private UIInput passInput;

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(int depth)
    {
        var obj = GameView.CreateObject("UI/Window/ConvertWindow", GameCore.instance.Main, depth);
        ConvertAction act = obj.AddComponentSafe<ConvertAction>();
        act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        act.OnStartAct.AddListener(() =>
        {
            act.Init();
            act.UpdateUI();
        });
        act.PlayWindow();
        return obj;
    }

    protected override string ButtonTextOK { get { return string.Empty; } }
    protected override string ButtonTextNG { get { return string.Empty; } }

    public void UpdateUI()
    {
        SingleMode();

        GameView.UpdateButtonAction(convertBtn, () =>
        {
            var id = idInput.value;
            var pass = passInput.value;
            // Both fields must be non-empty; otherwise the click does nothing and the window stays
            // open.
            if (CustomString.IsNullOrEmpty(id)) return;
            if (CustomString.IsNullOrEmpty(pass)) return;
            // The coroutine is started on GameCore.instance, so it keeps running after this window
            // is destroyed on the next line.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ConvertController>().Execute(id, pass));
            GameObject.Destroy(this.gameObject);
        });
    }
}
