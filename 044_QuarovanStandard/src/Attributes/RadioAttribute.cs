using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Marks a boolean property of which one item in a list is true at a time (shown as a radio button).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RadioAttribute : Attribute {}
}
