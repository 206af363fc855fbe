using System;

namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Marks a property with the kind of unit its value is expressed in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class UnitAttribute : Attribute
    {
        public UnitAttribute(UnitType unitType)
        {
            UnitType = unitType;
        }

        public UnitType UnitType { get; }
    }

    /// <summary>
    /// Marks a validation method (returning validation results) or a property whose value is validated in turn
    /// by <see cref="Validator"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public class ValidateAttribute : Attribute
    {
    }

    /// <summary>
    /// Names under which a type or member was stored in older files.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class XmlOldNameAttribute : Attribute
    {
        public XmlOldNameAttribute(params string[] oldNames)
        {
            OldNames = oldNames;
        }

        public string[] OldNames { get; }
    }

    /// <summary>
    /// Position of a member when written to xml.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlOrderAttribute : Attribute
    {
        public XmlOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }

    /// <summary>
    /// Key of the translated text of an enumeration value or member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class TranslationAttribute : Attribute
    {
        public TranslationAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
