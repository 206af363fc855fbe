/*
 * Describes how one named column maps onto a property, with a key flag and an optional list of
 * candidate column names. Name carries the Domain attribute, and through IDomain, GetDomain
 * returns ColumnNames as the choice list for exactly that property.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.IO
{
    /// <summary></summary>
    [XmlNoKey]
    public class FieldDefinition : IDomain
    {
        /// <summary>
        /// Resolved once from the Name lambda, so GetDomain compares against the property's name
        /// without a string literal.
        /// </summary>
        private static readonly string columnNamePropertyName =
            StaticReflection.GetMemberName<FieldDefinition>(fd => fd.Name);

        /// <summary></summary>
        public FieldDefinition()
        {
        }

        /// <summary></summary>
        /// <param name="columnName"></param>
        /// <param name="propertyName"></param>
        /// <param name="isKey"></param>
        public FieldDefinition(string columnName, string propertyName, bool isKey = false)
        {
            Name = columnName;
            PropertyName = propertyName;
            IsKey = isKey;
            // Only this constructor creates the list; after the parameterless one, ColumnNames
            // stays null until set.
            ColumnNames = new List<string>();
        }
        
        [PropertyOrder(0, 2), Label("Possible Names"), Domain]
        /// <summary></summary>
        public string Name { get; set; }
        [XmlOmit(false)] [Browsable(false)]
        /// <summary></summary>
        public bool IsKey { get; set; }
        
        [PropertyOrder(0, 1), Label("Shapefile Name")]
        /// <summary></summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Excluded from XML and hidden from the property grid, so it holds only what is assigned
        /// at runtime.
        /// </summary>
        [XmlIgnore] [Browsable(false)]
        /// <summary></summary>
        public PropertyInfo PropertyInfo { get; set; }

        [Browsable(false), XmlIgnore]
        /// <summary></summary>
        public List<string> ColumnNames { get; set; }

        /// <summary></summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public ICollection GetDomain (string property)
        {
            // Any other property, or a null ColumnNames, yields null.
            if (property == columnNamePropertyName)
            {
                if (ColumnNames != null)
                {
                    return ColumnNames;
                }
            }

            return null;
        }
    }
}
