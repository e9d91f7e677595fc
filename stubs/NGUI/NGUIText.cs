// Stand-in for NGUI (NGUIText): text alignment values and the removal of NGUI's inline symbols.
using System.Text.RegularExpressions;

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    // NGUI's inline markup: [rrggbb], [rrggbbaa], [-], [b] [i] [u] [s] [c] [sub] [sup] and their
    // closings, [url=...] and [/url].
    static readonly Regex Symbols = new Regex(
        @"\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|-|/?(?:b|i|u|s|c|sub|sup|url)|url=[^\]]*)\]",
        RegexOptions.CultureInvariant);

    /// <summary>The text without NGUI's colour and style symbols.</summary>
    public static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        return Symbols.Replace(text, "");
    }
}
