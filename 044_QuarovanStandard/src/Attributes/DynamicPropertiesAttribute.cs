using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Marks a collection property whose items are shown as properties of their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DynamicPropertiesAttribute : Attribute
    {
    }
}
