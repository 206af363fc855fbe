using System;

namespace Quarovan.Standard.IO.Xml
{
    /// <summary>
    /// Simple attribute to store Xml categories..
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XmlCategoryAttribute : Attribute
    {
        /// <summary>
        /// Constructor..
        /// </summary>
        public XmlCategoryAttribute(string aCategoryName)
        {
            // Stored as given; a null or empty name is not rejected. The attribute applies only to
            // properties.
            CategoryName = aCategoryName;
        }

        /// <summary>
        /// Name of the category.
        /// </summary>
        public string CategoryName { get; set; }
    }
}
