// Stand-in for NGUI (UILabel): a text widget that keeps its text and style values.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] int mMaxLineCount = 0;
    [SerializeField] int mSpacingX = 0;
    [SerializeField] bool mEncoding = true;
    [SerializeField] FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Color mGradientTop = Color.white;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text
    {
        get => mText;
        // Only stores the text, with null kept as an empty string. NGUI's label would also mark
        // itself changed so its glyphs are laid out and drawn again.
        set => mText = value ?? "";
    }

    /// <summary>The text as shown: with its colour and style symbols taken out when the label
    /// reads them (supportEncoding).</summary>
    public string printedText => mEncoding ? NGUIText.StripSymbols(mText) : mText;

    public bool supportEncoding
    {
        get => mEncoding;
        set => mEncoding = value;
    }

    public int spacingX
    {
        get => mSpacingX;
        set => mSpacingX = value;
    }

    public int fontSize
    {
        get => mFontSize;
        // Stores any size as given. NGUI clamps the font size to 0..256 and rebuilds the text.
        set => mFontSize = value;
    }

    /// <summary>At most this many lines (0: no limit).</summary>
    public int maxLineCount
    {
        get => mMaxLineCount;
        set => mMaxLineCount = value;
    }

    public FontStyle fontStyle
    {
        get => mFontStyle;
        set => mFontStyle = value;
    }

    public Overflow overflowMethod
    {
        get => mOverflow;
        set => mOverflow = value;
    }

    public NGUIText.Alignment alignment
    {
        get => mAlignment;
        set => mAlignment = value;
    }

    public Color effectColor
    {
        get => mEffectColor;
        set => mEffectColor = value;
    }

    public Color gradientTop
    {
        get => mGradientTop;
        set => mGradientTop = value;
    }

    public Color gradientBottom
    {
        get => mGradientBottom;
        set => mGradientBottom = value;
    }
}
