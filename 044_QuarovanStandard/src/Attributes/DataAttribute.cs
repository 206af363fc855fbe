using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Marks a property as data of its object, shown and exported with it (e.g. as a column of a map
    /// layer's attribute table).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataAttribute : Attribute
    {
    }
}
