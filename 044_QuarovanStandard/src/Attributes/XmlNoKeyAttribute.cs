using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Objects of this class are written in full wherever they occur, without a key to refer to them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public class XmlNoKeyAttribute : Attribute
    {
    }
}
