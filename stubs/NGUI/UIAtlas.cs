// Stand-in for NGUI (UIAtlas, INGUIAtlas): a texture atlas, its material and the list of sprites in it. The atlas
// of missing art (on a placeholder) is blank: a blank texture with a material, and a blank sprite of any name.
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
        get
        {
            if (material == null && gameObject.m_placeholder)
                material = new Material(Shader.Find("Unlit/Transparent Colored")) { mainTexture = new Texture2D(2, 2) { name = name } };
            return material;
        }
        set => material = value;
    }

    public List<UISpriteData> spriteList => mSprites;

    /// <summary>The sprite of that name, or null (a blank one on a placeholder).</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (var sp in mSprites)
            if (sp != null && sp.name == name) return sp;
        if (!gameObject.m_placeholder) return null;
        var tex = spriteMaterial.mainTexture;
        return new UISpriteData { name = name, width = tex.width, height = tex.height };
    }
}
