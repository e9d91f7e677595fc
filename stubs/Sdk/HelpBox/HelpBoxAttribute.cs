// Stand-in for the HelpBox inspector attribute (HelpBoxAttribute): it only carries the help text
// and its kind. HelpBoxType, the kind, is the file src/HelpBoxType.cs, compiled here with it.
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HelpBoxAttribute : Attribute
{
    public string Text { get; }
    public HelpBoxType Type { get; }

    public HelpBoxAttribute(string text, HelpBoxType type = HelpBoxType.None)
    {
        Text = text;
        Type = type;
    }
}
