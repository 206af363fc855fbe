using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Validation
{
    /// <summary>
    /// Class containing all necessary information for validating a property
    /// </summary>
    public struct ValidationItem
    {
        public BindPropertyInfo PropertyInfo;
        public UnitType UnitType;
        public ValidationAttribute ValidationAttribute;

        /// <summary>
        /// Create ValidationItem from a bindpropertyinfo
        /// </summary>
        /// <param name="property">Bindpropertyinfo containing all information</param>
        public ValidationItem(BindPropertyInfo property)
        {
            // Attribute and unit type are read once here, so validation does not repeat the
            // reflection lookups for every validated object.
            PropertyInfo = property;
            ValidationAttribute = property.GetAttribute<ValidationAttribute>();
            UnitType = property.GetUnitType();
        }
    }
}
