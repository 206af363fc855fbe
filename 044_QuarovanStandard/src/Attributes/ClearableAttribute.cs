using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// The user may clear the value of this property (set it to null or NaN).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public class ClearableAttribute : Attribute
    {
    }
}
