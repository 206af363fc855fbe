using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Tells how much a change of this class or property affects results.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method, Inherited = true)]
    public class ImpactAttribute : Attribute
    {
        public ImpactAttribute(Impact impact)
        {
            Impact = impact;
        }

        public Impact Impact { get; }
    }
}
