/*
 * Attaches one default type name to an interface; the name is given at construction and is
 * read-only afterwards.
 */
using System;

namespace Quarovan.Standard.Attributes
{
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class XmlDefaultType : Attribute
    {
        public XmlDefaultType(string defaultType)
        {
            DefaultType = defaultType;
        }

        public string DefaultType { get; }
    }
}
