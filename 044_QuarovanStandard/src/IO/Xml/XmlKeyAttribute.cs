using System;

namespace Quarovan.Standard.IO.Xml
{
    /// <summary>
    /// Marks a property as being a key field in an Xml file.
    /// If the value is blank the end user will be able to "name" the value
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlKeyAttribute : Attribute
    {
        /// <summary>
        /// Set the XmlKey Attribute as a none automatically generated value field
        /// </summary>
        public XmlKeyAttribute()
        {
            // With no argument the key is not generated, so a blank value is left for the user to
            // name.
            AutoGenerate = false;
        }
        /// <summary>
        /// Initializes the XmlKeyAttribute
        /// </summary>
        /// <param name="isAutoGenerate">True when this XmlKeyValue need to be automatically generated
        /// </param>
        public XmlKeyAttribute(bool isAutoGenerate)
        {
            // Pass true when the application should fill in the key itself rather than let the
            // user name it.
            AutoGenerate = isAutoGenerate;
        }

        /// <summary>
        /// True when this XmlKeyValue is automatically generated
        /// </summary>
        public bool AutoGenerate { get; set; }
    }
}
