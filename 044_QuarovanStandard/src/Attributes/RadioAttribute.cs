using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Shows a yes/no property as a radio button instead of a check box.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RadioAttribute : Attribute
    {
    }
}
