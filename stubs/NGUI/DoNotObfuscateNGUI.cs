// Stand-in for NGUI (DoNotObfuscateNGUI): the marker attribute NGUI puts on its own types.
using System;

[AttributeUsage(AttributeTargets.All)]
public class DoNotObfuscateNGUI : Attribute { }
