/*
 * One selectable chat stamp icon. Create instantiates the prefab, SetIcon applies the atlas and
 * sprite and takes the id from the sprite name, and SetSelect toggles the highlight object.
 */
using UnityEngine;

public class GuildStampIconAction : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private GameObject selectObj;
    protected int _id;

    public static GuildStampIconAction Create(GameObject parent) {
        GameObject obj = GameView.CreateObject("UI/Guild/GuildChatStamp", parent);
        GuildStampIconAction action = obj.AddComponentSafe<GuildStampIconAction>();
        return action;
    }

    public int id
    {
        get { return _id; }
        set { _id = value; }
    }

    public void SetIcon(string name, INGUIAtlas atlas) {
        icon.atlas = atlas;
        GameView.UpdateAllSprite(icon.gameObject, name);
        // int.Parse throws on a non-numeric name, so stamp sprites must be named by number; for
        // example, "12" gives id 12.
        id = int.Parse(name);
    }

    public void SetSelect(bool show) {
        selectObj.SetActive(show);
    }
}
