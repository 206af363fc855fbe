using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Gives the name a class is written under in XML, instead of its full type name. The class
    /// factory finds the class by this name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XmlObjectType : Attribute
    {
        public XmlObjectType()
        {
        }

        public XmlObjectType(string objectType)
        {
            ObjectType = objectType;
        }

        public string ObjectType { get; set; }

        /// <summary>
        /// Same as ObjectType.
        /// </summary>
        public string XmlName
        {
            get { return ObjectType; }
            set { ObjectType = value; }
        }
    }
}
