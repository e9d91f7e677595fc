// Stand-in for the HelpBox inspector attribute (HelpBoxAttribute): it only carries the help text
// and its kind. The kind is a value of the project's HelpBoxType (src/HelpBoxType.cs), which this
// assembly cannot name, so it is kept as an object.
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HelpBoxAttribute : Attribute
{
    public string Text { get; }
    public object Type { get; }

    public HelpBoxAttribute(string text, object type)
    {
        Text = text;
        Type = type;
    }
}
