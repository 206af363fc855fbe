using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// The member's values come from a domain (a list of allowed values the owner provides).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, Inherited = true)]
    public class DomainAttribute : Attribute
    {
    }
}
