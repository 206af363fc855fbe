using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Orders properties in editors: first by primary rank (a rank of 0 is a fixed column), then by
    /// secondary rank.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Field, Inherited = true)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int primaryRank, int secondaryRank = 0)
        {
            PrimaryRank = primaryRank;
            SecondaryRank = secondaryRank;
        }

        public int PrimaryRank { get; }

        public int SecondaryRank { get; }
    }
}
