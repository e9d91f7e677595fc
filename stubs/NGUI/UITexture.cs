// Stand-in for NGUI (UITexture): a widget that shows one texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public override Texture mainTexture
    {
        get => mTexture;
        set => mTexture = value;
    }
}
