using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Groups rows in a grid by this property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class GroupAttribute : Attribute
    {
        public GroupAttribute(int groupIndex = 0)
        {
            GroupIndex = groupIndex;
        }

        public int GroupIndex { get; }
    }
}
