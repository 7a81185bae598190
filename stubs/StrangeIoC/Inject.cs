// Stand-in (replacement) for StrangeIoC: the [Inject] / [Inject(name)] attribute (global namespace) and the implicitBind namespace.
using System;

[AttributeUsage(AttributeTargets.Property)]
public class Inject : Attribute
{
    public readonly object name;
    public Inject() { }
    public Inject(object name) { this.name = name; }
}

namespace strange.extensions.implicitBind
{
    internal static class Placeholder { }
}
