using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Gives a member or enum field the text key of its label; the key is translated when shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
