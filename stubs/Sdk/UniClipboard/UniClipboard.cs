// Stand-in for the UniClipboard plug-in (UniClipboard): the device clipboard, here a text it keeps.
public static class UniClipboard
{
    static string text = string.Empty;

    public static void SetText(string value)
    {
        text = value;
    }

    public static string GetText()
    {
        return text;
    }
}
