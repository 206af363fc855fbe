using System;

namespace Quarovan.Standard.ModelFramework
{
    /// <summary>
    /// The property's value is shown as an expandable object (its own properties as sub-rows) in
    /// property editors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class ExpandableObjectAttribute : Attribute
    {
    }
}
