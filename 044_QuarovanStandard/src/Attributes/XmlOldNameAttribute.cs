using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Names a type, member or enum field had in older files, so those files still load.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class XmlOldNameAttribute : Attribute
    {
        public XmlOldNameAttribute(params string[] oldNames)
        {
            OldNames = oldNames ?? new string[0];
        }

        public string[] OldNames { get; }
    }
}
