/*
 * Marks a property, at most once, as a key, with an AutoGenerate flag that is false unless the
 * constructor is given true.
 */
using System;

namespace Quarovan.Standard.IO.Xml
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    class XmlKeyAttribute: Attribute
    {
        public XmlKeyAttribute()
        {
            AutoGenerate = false;
        }

        public XmlKeyAttribute(bool isAutoGenerate)
        {
            AutoGenerate = isAutoGenerate;
        }

        public bool AutoGenerate { get; set; }
    }
}
