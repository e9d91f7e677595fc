// Stand-in for NGUI (UISprite): a sprite widget that keeps its atlas and sprite name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = "";
    INGUIAtlas mAtlas;

    public INGUIAtlas atlas
    {
        get => mAtlas;
        set => mAtlas = value;
    }

    public string spriteName
    {
        get => mSpriteName;
        set => mSpriteName = value;
    }

    public override Material material
    {
        get => mAtlas != null ? mAtlas.spriteMaterial : null;
        set { }
    }

    public override Texture mainTexture
    {
        get
        {
            var mat = material;
            return mat != null ? mat.mainTexture : null;
        }
        set { }
    }

    /// <summary>Takes the size of the sprite in its atlas, when the atlas has it.</summary>
    public void MakePixelPerfect()
    {
        if (mAtlas == null || string.IsNullOrEmpty(mSpriteName)) return;
        UISpriteData sp = mAtlas.GetSprite(mSpriteName);
        if (sp == null) return;
        width = sp.width + sp.paddingLeft + sp.paddingRight;
        height = sp.height + sp.paddingTop + sp.paddingBottom;
    }
}
