using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Position of a property when an object is written to XML; properties without it have order 0.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public class XmlOrderAttribute : Attribute
    {
        public XmlOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
