// Stand-in for NaughtyAttributes (inspector attributes): the attributes the project's files carry,
// with no editor behind them.
using System;

namespace NaughtyAttributes
{
    /// <summary>Marks a method to be shown as a button in the inspector.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public string Text { get; }

        public ButtonAttribute(string text = null)
        {
            Text = text;
        }
    }

    /// <summary>Marks a field that is not serialized to be shown in the inspector.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ShowNonSerializedFieldAttribute : Attribute
    {
    }
}
