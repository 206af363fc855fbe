using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Marks a property that is shown as data (a column) next to Name, for example in map tables.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataAttribute : Attribute {}
}
