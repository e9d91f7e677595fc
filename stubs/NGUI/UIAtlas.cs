// Stand-in for NGUI (UIAtlas, INGUIAtlas): a texture atlas, its material and the list of sprites in it.
using System.Collections.Generic;
using UnityEngine;

public interface INGUIAtlas
{
    Material spriteMaterial { get; }
    List<UISpriteData> spriteList { get; }
    UISpriteData GetSprite(string name);
}

public class UIAtlas : MonoBehaviour, INGUIAtlas
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public Material spriteMaterial
    {
        get => material;
        set => material = value;
    }

    public List<UISpriteData> spriteList => mSprites;

    /// <summary>The sprite of that name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (var sp in mSprites)
            if (sp != null && sp.name == name) return sp;
        return null;
    }
}
